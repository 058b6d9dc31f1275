/*
 * Plays one sound chosen by c, then fades and widens a spotlight until the object destroys itself.
 */
using UnityEngine;

public class Echo : MonoBehaviour {
	
	public float time = 1f;
	float maxMag = 1.8f;
	float magnitude = 1.8f;
	float angleSpeed = 60;
	
	public char c = 'r';
	
	public AudioClip r1;
	public AudioClip r2;
	public AudioClip r3;
	public AudioClip r4;
	public AudioClip f1;
	public AudioClip f2;
	public AudioClip f3;
	public AudioClip f4;
	public AudioClip jump;
	public AudioClip land;
	public AudioClip[] m = new AudioClip[12];
	
	Light spot;
	
	AudioSource aud;
	
	// Use this for initialization
	void Start () {
		aud = audio;
		spot = light;
		if (c == 'r') {
			// The int overload of Random.Range excludes 4, so one of the four clips is picked with
			// index 0 to 3.
			switch (Mathf.FloorToInt(Random.Range(0, 4))) {
				case 0:
					aud.clip = r1;
				break;
				case 1:
					aud.clip = r2;
				break;
				case 2:
					aud.clip = r3;
				break;
				case 3:
					aud.clip = r4;
				break;
			}
		} else if (c == 'f') {
			switch (Mathf.FloorToInt(Random.Range(0, 4))) {
				case 0:
					aud.clip = f1;
				break;
				case 1:
					aud.clip = f2;
				break;
				case 2:
					aud.clip = f3;
				break;
				case 3:
					aud.clip = f4;
				break;
			}
		} else if (c == 'j') {
			aud.clip = jump;
		} else if (c == 'l') {
			aud.clip = land;
		} else if (c < 12) {
			aud.clip = m[c];
		}
		aud.PlayOneShot(aud.clip, .5f);
	}
	
	// Update is called once per frame
	void Update () {
		// The cone widens by 60 degrees per second.
		spot.spotAngle += Time.deltaTime * angleSpeed;
		// Intensity is magnitude squared, so it starts at 3.24, and magnitude loses maxMag every
		// time seconds. With time 0.65 the light lasts 0.65 s.
		spot.intensity = magnitude * magnitude;
		magnitude -= maxMag * Time.deltaTime/time;
		if (magnitude < 0) {
			Destroy(gameObject);
		}
	}
}

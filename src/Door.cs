using UnityEngine;

public class Door : MonoBehaviour {
	
	Transform trans;
	
	public AudioClip s1;
	public AudioClip s2;
	
	AudioSource aud;
	
	bool open = false, s2Pending = true;
	float timer = 14;
	
	void Start () {
		aud = audio;
		trans = gameObject.transform;
	}
	
	void Update () {
		if (open) {
			// Rises 0.5 units per second for 14 seconds, about 7 units, then the door is
			// destroyed.
			trans.Translate(Vector3.up * Time.deltaTime * .5f);
			timer -= Time.deltaTime;
			// About one second before removal, the opening sound is paused and s2 plays once;
			// s2Pending keeps this from repeating.
			if (timer < 1 && s2Pending) {
				s2Pending = false;
				aud.Pause();
				aud.PlayOneShot(s2);
			}
			if (timer < 0)
				Destroy(gameObject);
		}
	}
	
	public void Open() {
		aud.Play();
		open = true;
	}
}

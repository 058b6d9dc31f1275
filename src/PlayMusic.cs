using UnityEngine;

public class PlayMusic : MonoBehaviour {
	
	public AudioClip[] music;
	
	AudioSource aud;
	
	float loopTime;
	float silence = 2;
	
	int lastI = -1;

	// Use this for initialization
	void Start () {
		aud = audio;
		// Each clip gets a 0.5 s slot, so the loop lasts half the clip count in seconds, followed
		// by 2 s of silence.
		loopTime = music.Length / 2f;
	}
	
	// Update is called once per frame
	void Update () {
		float t = Time.time %	 (loopTime + silence);
		if (t > silence) {
			t -= silence;
			// Slot index from time into the loop; with 8 clips the loop spans 4 s and i runs 0..7.
			int i = Mathf.FloorToInt(t / .5f);
			// lastI keeps each slot playing once, and a one-clip loop repeats only if a different
			// slot comes between.
			if (lastI != i) {
				aud.PlayOneShot(music[i]);
				lastI = i;
			}
		}
	}
}

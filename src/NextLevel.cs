using UnityEngine;

public class NextLevel : MonoBehaviour {
	
	float timeLeft = 10;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Advances to the next scene after 10 seconds in this one.
		timeLeft -= Time.deltaTime;
		if (timeLeft < 0) {
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}

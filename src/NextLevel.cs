using UnityEngine;

public class NextLevel : MonoBehaviour {
	
	float f = 10;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Advances to the next scene after 10 seconds in this one.
		f -= Time.deltaTime;
		if (f < 0) {
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}

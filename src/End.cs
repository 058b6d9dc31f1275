using UnityEngine;

public class End : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Time.time counts from game start, so this quits only if the ending scene is reached
		// after 10 seconds.
		if (Time.time > 10)
			Application.Quit();
	}
}

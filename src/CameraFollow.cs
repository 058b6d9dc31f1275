using UnityEngine;

public class CameraFollow : MonoBehaviour {
	
	Transform hero;
	Transform trans;
	
	float height = 2.5f;
	
	// Use this for initialization
	void Start () {
		
		GameObject player = GameObject.Find("/Player");
		hero = player.transform;
		
		GameObject camera = GameObject.Find("/MainCamera");
		trans = camera.transform;
		
	}
	
	// Update is called once per frame
	void Update () {
		// Pins the camera above the player at z = -100 every frame, so it trails nothing and has
		// no smoothing.
		trans.position = new Vector3(hero.position.x, hero.position.y + height, -100);	
	}
}

/*
 * Raises introLight's intensity by one per second while the light exists.
 */
using UnityEngine;

public class intro : MonoBehaviour {
	public GameObject introLight;
	
	void Start () {
		
	}
	
	void Update () {
		if(introLight) {
			introLight.light.intensity += 1 * Time.deltaTime;
		}
	}
}

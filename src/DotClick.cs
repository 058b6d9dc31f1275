/*
 * Clicking this dot spawns a soundwave and a platform at its pose, then removes the dot.
 */
using UnityEngine;

public class DotClick : MonoBehaviour {

	public GameObject soundwave;
	public GameObject platform;
	
	void OnMouseDown() {
		Instantiate(soundwave, transform.position, transform.rotation);
		Instantiate(platform, transform.position, transform.rotation);
		Destroy (gameObject);
	}

}

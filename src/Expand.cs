/*
 * Grows the object at speed units per second and destroys it after five seconds.
 */
using UnityEngine;

public class Expand : MonoBehaviour {
	
	float lifeTime = 5;
	float size;
	float echo_width = .5f;
	float speed = 8;
	
	GameObject obj;
	
	public Material echo;
	
	// Use this for initialization
	void Start () {
		obj = gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		size += speed * Time.deltaTime;
		lifeTime -= Time.deltaTime;
		// Past 1.2 times echo_width, the material switches to echo and the scale restarts from
		// zero. For example, size 1 gives scale 0.4.
		if (size > 1.2f * echo_width) {
			obj.renderer.material = echo;
			obj.transform.localScale = Vector3.one * (size - 1.2f * echo_width);
		} else {
			obj.transform.localScale = Vector3.one * size;
		}
		if (lifeTime < 0) {
			Destroy(gameObject);
		}
	}
}

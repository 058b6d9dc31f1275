/*
 * Makes a body emit an echo when it hits something and then removes the body. The echo's duration
 * scales with the velocity change of the impact.
 */
using UnityEngine;

public class EchoLocation : MonoBehaviour {
	
	public GameObject echo;
	
	Rigidbody rigid;
	
	Vector3 oldVel;
	
	// Use this for initialization
	void Start () {
		rigid = rigidbody;
		oldVel = rigid.velocity;
	}
	
	// Update is called once per frame
	void Update () {
		// The velocity is stored each frame so the collision handler can compare it with the
		// velocity after impact.
		oldVel = rigid.velocity;
	}
	
	void CreateEcho() {
		GameObject hit = (GameObject)Instantiate(echo, rigid.position - Vector3.forward * 30, Quaternion.identity);
		Echo eScript = hit.GetComponent<Echo>();
		eScript.time = (oldVel-rigid.velocity).magnitude / 5;
	}
	
	void OnCollisionEnter() {
		GameObject hit = (GameObject)Instantiate(echo, rigid.position - Vector3.forward * 30, Quaternion.identity);
		Echo eScript = hit.GetComponent<Echo>();
		// For example, a velocity change of 10 gives an echo lasting 2 s.
		eScript.time = (oldVel-rigid.velocity).magnitude / 5;
		Destroy(gameObject);
	}
}

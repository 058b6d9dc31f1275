/*
 * Watches the player's feet and vertical velocity each frame and spawns echoes for footsteps,
 * jumps and landings. nextStep is a shared cooldown, so these sounds can't fire back to back.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour {

	Rigidbody rigid;
	
	Transform foot1;
	Transform foot2;
	
	public GameObject echo;
	
	float distSqr;
	float prevDistSqr;
	float oldVel;
	
	float nextStep = -100;
	
	void Start() {
		rigid = rigidbody;
		foot1 = GameObject.Find("/Player/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh/Bip01 L Calf/Bip01 L Foot").transform;
		foot2 = GameObject.Find("/Player/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh/Bip01 R Calf/Bip01 R Foot").transform;
	}
	
	void Update() {
		Vector3 dif = foot1.position - foot2.position;
		distSqr = Vector3.Dot(dif, dif);
		Vector3 footPos;
		// The lower foot marks where the step sound is placed.
		if (foot1.position.y < foot2.position.y) {
			footPos = foot1.position;
		} else {
			footPos = foot2.position;
		}
		
		// A step is counted when the feet begin closing after being apart: the squared distance
		// fell this frame and was above 0.52 last frame.
		if (prevDistSqr > distSqr && prevDistSqr > .52f && nextStep < Time.time) {
			GameObject hit = (GameObject)Instantiate(echo, footPos - Vector3.forward * 30, Quaternion.identity);
			Echo eScript = hit.GetComponent<Echo>();
			eScript.time = .65f;
			eScript.c = 'f';
			// The echo drifts sideways with the horizontal input.
			hit.rigidbody.velocity = Vector3.right * Input.GetAxis("Horizontal") * Time.deltaTime * 7;
			nextStep = Time.time + .12f;
		}
		
		// A rise of more than 1 in vertical velocity since the last frame spawns a 'j' echo. A
		// fall of more than 1 spawns an 'l' echo that lasts 11.9 s.
		if (rigid.velocity.y - oldVel > 1 && nextStep < Time.time) {
			GameObject hit = (GameObject)Instantiate(echo, foot2.position - Vector3.forward * 30, Quaternion.identity);
			Echo eScript = hit.GetComponent<Echo>();
			eScript.time = .65f;
			eScript.c = 'j';
			nextStep = Time.time + .1f;
		} else if (rigid.velocity.y - oldVel < -1 && nextStep < Time.time) {
			GameObject hit = (GameObject)Instantiate(echo, foot2.position - Vector3.forward * 30, Quaternion.identity);
			Echo eScript = hit.GetComponent<Echo>();
			eScript.time = 11.9f;
			eScript.c = 'l';
			nextStep = Time.time + .1f;
		}
		// Both values are saved after the checks, so the next frame compares against this one.
		oldVel = rigid.velocity.y;
		
		prevDistSqr = distSqr;
	}
}

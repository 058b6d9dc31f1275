/*
 * Moves a crosshair with the mouse and throws a rock from the player's right hand toward it.
 * Holding Fire1 charges the throw's power. It runs in LateUpdate, so it reads the camera position
 * after this frame's updates.
 */
using UnityEngine;

public class Thrower : MonoBehaviour {
	
	public GameObject rock;
	public GameObject crosshair;
	GameObject cursor;
	
	Transform trans;
	
	Camera cam;

	float power = 0;
	
	Vector3 lastCamPos;
	
	float speed = 16;
	
	// Use this for initialization
	void Start () {
		trans = GameObject.Find("/Player/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand").transform;
		cam = GameObject.Find("MainCamera").camera;
		lastCamPos = cam.transform.position;
	}

	void LateUpdate () {

		//Create cursor
		if (!cursor)
			CreateCursor();
		if (cursor) {
			// clamped keeps z at 0, so the cursor always sits on the z = 0 plane.
			Vector3 clamped = new Vector3(0,0,0);
			// Adding the camera's movement since the last frame keeps the cursor still on screen
			// while the camera follows the player.
			cursor.transform.Translate(new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0) + (cam.transform.position - lastCamPos));
			// The cursor is held 0.1 inside the orthographic view, whose half width is
			// orthographicSize times aspect. For example, size 5 at aspect 1.6 limits x to within
			// 7.9 of the camera.
			if (cursor.transform.position.x > cam.transform.position.x + cam.orthographicSize * cam.aspect - .1f) {
				clamped.x = cam.transform.position.x + cam.orthographicSize * cam.aspect - .1f;
			} else if (cursor.transform.position.x < cam.transform.position.x - cam.orthographicSize * cam.aspect + .1f) {
				clamped.x = cam.transform.position.x - cam.orthographicSize * cam.aspect + .1f;
			} else {
				clamped.x = cursor.transform.position.x;
			}
			if (cursor.transform.position.y > cam.transform.position.y + cam.orthographicSize - .1f) {
				clamped.y = cam.transform.position.y + cam.orthographicSize - .1f;
			} else if (cursor.transform.position.y < cam.transform.position.y - cam.orthographicSize + .1f) {
				clamped.y = cam.transform.position.y - cam.orthographicSize + .1f;
			} else {
				clamped.y = cursor.transform.position.y;
			}
			cursor.transform.position = clamped;
		}			
		
		if (cursor && Input.GetButton("Fire1")) {
			// Power grows by one per second of holding and is capped at 1.
			if (power < 1) {
				power += Time.deltaTime;
			} else {
				power = 1;
			}
			// The gradient falls from 1 to 0.5 as power goes from 0 to 1, which darkens the cursor
			// as it charges.
			float gradient = (2-power)/2;
			cursor.renderer.material.color = new Color(gradient, gradient, gradient, 1);
		}
		
		// On release, the charged power is used once and then reset.
		if (cursor && Input.GetButtonUp("Fire1")) {	
			ThrowRock(power);
			power = 0;
		}
		
		// This is saved last, so the next frame's cursor move sees only new camera motion.
		lastCamPos = cam.transform.position;
	}
	
	void ThrowRock(float pow) {
		GameObject hit = (GameObject)Instantiate(rock, trans.position, trans.rotation);
		// VelocityChange ignores mass, so the rock gains up to 16 units per second along the aim.
		hit.rigidbody.AddForce((cursor.transform.position - trans.position).normalized * speed * pow, ForceMode.VelocityChange);
	}
	
	void CreateCursor() {
		cursor = (GameObject)Instantiate(crosshair, trans.position + Vector3.right, Quaternion.identity);
	}
}

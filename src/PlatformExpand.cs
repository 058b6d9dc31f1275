/*
 * Runs an intro sequence. It stretches victim along x, and two seconds after start it spawns four
 * soundwaves and begins brightening the logo light. Once that light passes intensity 1, the four
 * echo objects get mat, and both the light and P1 are destroyed.
 */
using UnityEngine;

public class PlatformExpand : MonoBehaviour {
	
	public Transform victim;
	public GameObject soundWave;
	public GameObject logoLight;
	public Material mat;
	public GameObject e1;
	public GameObject e2;
	public GameObject e3;
	public GameObject e4;
	public GameObject point;
	
	private bool brighten = false;
	
	void Start() {
		e1 = GameObject.Find("/echo 1");
		e2 = GameObject.Find("/echo 2");
		e3 = GameObject.Find("/echo 3");
		e4 = GameObject.Find("/echo 4");
		point = GameObject.Find("/P1");
		logoLight = GameObject.Find("/EchoLight");
		// Invoke finds these methods by name after 2 seconds, so renaming them silently stops the
		// sequence.
		Invoke("Instance", 2);
		Invoke("Illum", 2);
	}
	
	void Update() {
		victim.localScale += new Vector3(6*Time.deltaTime, 0, 0);
		// A destroyed object tests false, so these checks stop the brightening and swapping once
		// the light is gone.
		if(brighten && logoLight) {
			// At 0.7 per second, a light starting at 0 passes 1 about 1.4 s after brightening
			// begins.
			logoLight.light.intensity += .7f * Time.deltaTime;
		}
		if (logoLight && logoLight.light.intensity > 1) {
			e1.renderer.material = mat;
			e2.renderer.material = mat;
			e3.renderer.material = mat;
			e4.renderer.material = mat;
			Destroy(logoLight);
			Destroy(point);
		}
	}
	
	void Instance() {
		Instantiate(soundWave, new Vector3(-2.4f,1.95f,3), Quaternion.identity);
		Instantiate(soundWave, new Vector3(-0.75f,1.95f,3), Quaternion.identity);
		Instantiate(soundWave, new Vector3(0.75f,1.95f,3), Quaternion.identity);
		Instantiate(soundWave, new Vector3(2.45f,1.95f,3), Quaternion.identity);
	}
	
	void Illum() {
		brighten = true;
	}
}

/*
 * Rings a bell when something enters its trigger: it spawns a tone echo, reports the bell number
 * to Game, and destroys whatever entered.
 */
using UnityEngine;

public class Chime : MonoBehaviour {
	
	public GameObject echo;
	public Game overlord;
	
	public int chime = 0;
	
	public Collider lastCol;
	
	void OnTriggerEnter(Collider c) {
		if (c != lastCol) {
			lastCol = c;
			GameObject hit = (GameObject)Instantiate(echo, gameObject.transform.position - Vector3.forward * 30, Quaternion.identity);
			Echo eScript = hit.GetComponent<Echo>();
			// Chime values below 12 make Echo play clip m[chime].
			eScript.c = (char)chime;
			overlord.setAttempt(chime);
			Destroy(c.gameObject);
		}
	}
}

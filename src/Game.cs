using UnityEngine;

public class Game : MonoBehaviour {

	public GameObject bell;
	public GameObject doorPrefab;
	
	Door door;
	
	public int[] bells;
	public int[] order;
	public int[] attempts;
	
	bool complete = false;
	
	// Use this for initialization
	void Start () {
		// The door is placed 8 units right of this object and bells one unit apart from its
		// position, so more than 8 bells reach the door.
		GameObject d = (GameObject)Instantiate(doorPrefab, gameObject.transform.position + Vector3.right * 8, Quaternion.identity);
		door = d.GetComponent<Door>();
		
		// attempts has the length of order, so only the most recent order.Length rings are
		// compared. It starts at -1, which no bell rings, so bell 0 needs its own ring.
		attempts = new int[order.Length];
		for (int i = 0; i < attempts.Length; i++) {
			attempts[i] = -1;
		}
		
		for (int i = 0; i < bells.Length; i++) {
			GameObject c = (GameObject)Instantiate(bell, transform.position + Vector3.right * i, Quaternion.identity);
			Chime chime = c.GetComponent<Chime>();
			chime.chime = bells[i];
			chime.overlord = this;
		}
	}
	
	public void setAttempt(int pick) {
		// Shifts the history left and appends the new ring, e.g. order {2,0,1} opens after rings
		// ...,2,0,1.
		for (int i = 0; i < attempts.Length-1; i++) {
			attempts[i] = attempts[i+1];
		}
		attempts[attempts.Length-1] = pick;
		complete = true;
		for (int i = 0; i < attempts.Length; i++) {
			if (order[i] != attempts[i]) {
				complete = false;
				break;
			}
		}
		if (complete && door) {
			// Open runs on every matching ring while the door stands, even after it is open.
			door.Open();
		}
	}
}

/*
 * Loads the next scene in build order when anything enters this trigger.
 */
using UnityEngine;

public class EndStage : MonoBehaviour {

	void OnTriggerEnter() {
		Application.LoadLevel(Application.loadedLevel + 1);
	}
}

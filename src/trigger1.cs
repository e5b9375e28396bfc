/*
 * On the player's first entry this starts daniel's dialogue, and hasBeenTriggered stops later
 * entries from repeating it.
 */
using UnityEngine;

[System.Serializable]
public class trigger1 : MonoBehaviour {

	public Player playerScript;
	public GameObject daniel;
	public GameObject josiah;

	public bool hasBeenTriggered = false;

	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" && !hasBeenTriggered) {
			daniel.SendMessage("Talk");
			hasBeenTriggered = true;
		}

	}
}

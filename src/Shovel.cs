/*
 * A shovel that, once enabled by CanGrab, attaches to the player on Talk and notifies the player
 * and daniel. Raise then lifts it, drops it out of view and ends the game.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Shovel : MonoBehaviour {

	public GameObject textBox;
	public GameObject playerGO;
	public GameObject danielGO;
	public bool canGrab;

	public GameObject global;

	void Awake () {
		global = GameObject.FindWithTag("Global");
	}

	void Update () {
	}

	void Talk() {
		if (canGrab) {
			transform.parent = playerGO.transform;
			transform.localPosition = new Vector3(2.6f, -0.15f, 2f);
			playerGO.SendMessage("ShovelGet");
			danielGO.SendMessage("AddSection");
			// Cleared so that one CanGrab allows only one grab.
			canGrab = false;

		}
	}

	void CanGrab() {
		canGrab = true;
	}

	IEnumerator Raise() {
		transform.localPosition = new Vector3(2.6f, 1.7f, 2f);
		yield return new WaitForSeconds(1f);
		transform.localPosition = new Vector3(2.6f, -3f, 2f);
		yield return new WaitForSeconds(0.1f);
		global.SendMessage("EndGame");
	}
}

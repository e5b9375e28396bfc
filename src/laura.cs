/*
 * Talking shows one line, registers this object with the text box and sends Raise to the shovel,
 * which ends the game about 1.1 s later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class laura : MonoBehaviour {

	public GameObject textBox;
	public GameObject shovel;
	public int progressCount = 0;
	public bool canProgress = false;
	public bool textActive = false;

	// Update is called once per frame
	void Update () {

	}

	void Talk () {
		textBox.SendMessage("Display", "No no");
		textBox.SendMessage("SetNPC", this.gameObject);
		textActive = true;
		shovel.SendMessage("Raise");
	}

	void CanProgress () {
		canProgress = true;
	}


	/// <summary>
	/// The same two-step jolt as josiah's Shake, with its own x values.
	/// </summary>
	IEnumerator Shake() {
		Vector3 pos = transform.position;
		pos.x = 25;
		transform.position = pos;
		yield return new WaitForSeconds(0.2f);
		pos = transform.position;
		pos.x = 25.30851f;
		transform.position = pos;
	}

}

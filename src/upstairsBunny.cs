/*
 * Three-line dialogue: Talk shows the first line, and each space press after the text box reports
 * the line complete advances progressCount.
 */
using UnityEngine;

[System.Serializable]
public class upstairsBunny : MonoBehaviour {

	public GameObject textBox;
	public int progressCount = 0;
	public bool canProgress = false;
	public bool textActive = false;

	// Update is called once per frame
	void Update () {
		if (textActive) {
			if (Input.GetKeyDown ("space") && canProgress) {
				progressCount++;
				canProgress = false;
			}

			// From 0, two presses reach 2 and show the second line, bumped to 3. One more press
			// each shows the third at 4 and closes at 6, resetting to 0.
			if (progressCount == 2) {
				textBox.SendMessage("Display", "BUN BUNS: ...");
				progressCount++;
			} else if (progressCount == 4) {
				textBox.SendMessage("Display", "JESS: ... IT'S OKAY");
				progressCount++;
			} else if (progressCount == 6) {
				textBox.SendMessage("CloseBox");
				textActive = false;
				progressCount = 0;
			}
		}
	}

	void Talk () {
		textBox.SendMessage("Display", "JESS: IT'S OKAY BUN BUNS");
		textBox.SendMessage("SetNPC", this.gameObject);
		textActive = true;
	}

	void CanProgress () {
		canProgress = true;
	}
}

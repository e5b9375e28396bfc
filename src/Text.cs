/*
 * Dialogue box that types a line out letter by letter, draws it at the bottom of the screen and
 * tells the registered NPC when the line is complete. Display opens it and blocks player input via
 * TextBox, and CloseBox reverses both.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Text : MonoBehaviour {

	public GameObject playerGO;
	public GameObject playerTriggerGO;

	public GUISkin guiSkin;

	public GameObject activeNPC;

	public bool isActive;
	public bool canProgress;

	public string storedText = "text";
	public string dispText = "";

	public float textDelay = 0.08f;

	void Update () {
		if (isActive) {
			// Stays true every frame while the line is complete, so the NPC keeps receiving
			// CanProgress until the next Display or CloseBox.
			if (storedText == dispText) {
				canProgress = true;
			}

			if (Input.GetKey("space")) {
				// Holding space speeds typing, so a 20-letter line takes about 0.6 s instead of
				// 1.6 s.
				textDelay = 0.03f;
			} else {
				textDelay = 0.08f;
			}

			if (canProgress) {
				if (activeNPC != null) {
					activeNPC.SendMessage("CanProgress");
				}
				canProgress = false;
			}
				


		}
	}

	void OnGUI() {
		if (isActive) {
			GUI.skin = guiSkin;
			GUI.Box(new Rect(20, Screen.height - 120, Screen.width - 40, 100), dispText);
		}
	}

	void Display(string txt) {
		storedText = txt;
		dispText = "";
		StartCoroutine(TypeString(txt));

		if (!isActive) {
			playerGO.SendMessage("TextBox", true);
			playerTriggerGO.SendMessage("TextBox", true);
		}

		isActive = true;
	}

	void CloseBox() {
		isActive = false;
		playerGO.SendMessage("TextBox", false);
		playerTriggerGO.SendMessage("TextBox", false);
		canProgress = false;
		activeNPC = null;
	}

	public IEnumerator TypeString(string txt) {
		foreach (char letter in txt.ToCharArray()) {
			dispText += letter;
			yield return new WaitForSeconds (textDelay);
		}
		
	}

	void SetNPC(GameObject GO) {
		activeNPC = GO;
	}
}

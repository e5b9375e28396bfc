/*
 * Persistent controller found by the Global tag. Space on the start screen loads scene 1 once,
 * escape quits, and ToOutside, ToInside and EndGame load scenes 2, 1 and 3.
 */
using UnityEngine;

[System.Serializable]
public class global : MonoBehaviour {

	public bool isStartScreen = true;

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
		if (isStartScreen && Input.GetKeyDown("space")) {
			StartGame();
			isStartScreen = false;
		}

		if (Input.GetKeyDown("escape")) {
			Application.Quit();
		}
	}

	void StartGame() {
		Application.LoadLevel(1);
	}

	void ToOutside() {
		Application.LoadLevel(2);
	}

	void ToInside() {
		Application.LoadLevel(1);
	}

	void EndGame() {
		Application.LoadLevel(3);
	}

}

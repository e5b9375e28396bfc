using UnityEngine;

[System.Serializable]
public class Stairs : MonoBehaviour {

	public Player playerScript;

	public GameObject global;

	// Use this for initialization
	void Awake () {
		global = GameObject.FindWithTag("Global");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			// Any collider tagged Player loads the outside scene through the persistent global
			// object.
			global.SendMessage("ToOutside");


		}

	}
}

/*
 * Keeps this trigger on the player and turns space presses into interactions with the NPC- or
 * Key-tagged collider it last entered: talking, taking a key, or sending Pickup to the held item
 * to let it go. Input is ignored while the text box has set textActive through TextBox.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerTrigger : MonoBehaviour {

	public GameObject playerGO;
	public Transform playerTransform;
	public GameObject inventoryGO;
	public bool isHolding;
	public GameObject heldItem;
	public bool textActive;
	public Collider activeNPC;
	public Collider activeItem; 

	void Update () {
		if (!textActive){
			if (Input.GetKeyDown("space") && activeNPC != null)
			{
				if (heldItem != null) {
					heldItem.SendMessage("Pickup");
					heldItem = null;
				}
				
				if (activeNPC.tag == "NPC")
				{
					activeNPC.SendMessage("Talk");
				}
				else if (activeNPC.tag == "Key")
				{
					activeNPC.SendMessage("Pickup");
					heldItem = activeNPC.gameObject;
					activeNPC = null;
				}
			}
			else if (Input.GetKeyDown("space") && activeNPC == null && heldItem != null)
			{
				heldItem.SendMessage("Pickup");
				heldItem = null;
			}
		}
	}

	void LateUpdate(){
		transform.position = playerTransform.position;
	}	

	void OnTriggerEnter(Collider other) {
		if (other.tag == "NPC" || other.tag == "Key") {
			// The most recently entered NPC or Key replaces any earlier one.
			activeNPC = other;
		}
	}

	void OnTriggerExit(Collider other) {
		if (other == activeNPC) {
			activeNPC = null;
		}
		if (other == activeItem) {
			activeItem = null;
		}
	}

	public IEnumerator TextBox(bool status) {
		if (status == true) {
			textActive = true;
		} else if (status == false) {
			// The short wait keeps input blocked through the frame of the closing space press, so
			// that press is not also read as a new interaction.
			yield return new WaitForSeconds(0.05f);
			textActive = false;
		}

	}

}

/*
 * Tracks the player's x only, clamped to 0–17, so a player at x = 20 leaves the camera at 17.
 */
using UnityEngine;

[System.Serializable]
public class TheCamera : MonoBehaviour {

	public Transform playerTransform;

	// Update is called once per frame
	void Update () {

	}

	void LateUpdate() {
		Vector3 pos = transform.position;
		pos.x = playerTransform.position.x;
		transform.position = pos;
		pos = transform.position;
		pos.x = Mathf.Clamp(transform.position.x, 0, 17f);
		transform.position = pos;
	}
}

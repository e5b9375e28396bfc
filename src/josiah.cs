/*
 * Shake jolts the object sideways by setting one x, waiting 0.2 s, then setting another.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class josiah : MonoBehaviour {
	// Update is called once per frame
	void Update () {

	}


	IEnumerator Shake() {
		Vector3 pos = transform.position;
		pos.x = 26.40f;
		transform.position = pos;
		yield return new WaitForSeconds(0.2f);
		pos = transform.position;
		pos.x = 26.9119f;
		transform.position = pos;
	}
}

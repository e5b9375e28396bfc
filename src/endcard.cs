using UnityEngine;

[System.Serializable]
public class endcard : MonoBehaviour {
	public float count = 0;
	// Update is called once per frame
	void Update () {
		// After roughly five seconds the card moves to x = 13.6.
		if (count <= 5) {
			count += Time.deltaTime;
		} else {
			Vector3 pos = transform.position;
			pos.x = 13.6f;
			transform.position = pos;

		}
	}
}

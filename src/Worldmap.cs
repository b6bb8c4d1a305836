using UnityEngine;

public class Worldmap : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Spins 3 degrees per second about the y-axis, following time scale.
		transform.Rotate(Vector3.up * 3 * Time.deltaTime);
	}
}

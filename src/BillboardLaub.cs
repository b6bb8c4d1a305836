/*
 * Turns this object each frame to face the main camera.
 */
using UnityEngine;

public class BillboardLaub : MonoBehaviour {
	private Transform mainCamTransform;
	private Transform cachedTransform;

	void Start() {
		mainCamTransform = Camera.main.transform; 
		cachedTransform = transform;
		
	}

	void Update () {
		Vector3 v = mainCamTransform.position - cachedTransform.position;
		// Keeping only the height gap puts the look point level with this object, so it only turns
		// around the vertical axis.
		v.x = v.z = 0.0f;
		cachedTransform.LookAt (mainCamTransform.position - v); 
	}

}

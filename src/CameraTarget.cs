/*
 * Follows the target at a fixed offset in LateUpdate and, while the shake timer runs, jitters the
 * position by up to r per axis.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour 
{
	public Transform target;
	public Vector3 cameraOffset = new Vector3(0, 17, -17);
	public float dt, r = 1f;

	void CameraUpdate()
	{
		if (target != null)
		{
			transform.position = target.position + cameraOffset;
		}
	}

	public void StartNoise(float t)
	{
		dt = t;
	}
	void LateUpdate()
	{
		CameraUpdate ();
		if (dt > 0) 
		{
			// Unscaled time lets the shake end even with time scale at zero.
			dt -= Time.unscaledDeltaTime;
			transform.position += new Vector3(Random.Range(-r,r),Random.Range(-r,r),Random.Range(-r,r));
		}

	}
}

/*
 * Spins the object each frame by RotateDir degrees per second about each world axis; (0, 90, 0)
 * gives a quarter turn per second about Y.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Rotate : MonoBehaviour 
{
	public Vector3 RotateDir;
												
	void Start()
	{
	}

	void Update()
	{
		// Turns the rotation itself: Euler angles read back keep x within 90 degrees of 0, so adding
		// to them would stick at the pole once x passes 90.
		gameObject.transform.rotation = 
			Quaternion.Euler (RotateDir * Time.deltaTime) * gameObject.transform.rotation;
	}
}

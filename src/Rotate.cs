/*
 * Spins the object each frame by RotateDir degrees per second on each axis; (0, 90, 0) gives a
 * quarter turn per second about Y.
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
		gameObject.transform.eulerAngles = 
			new Vector3 (
				gameObject.transform.eulerAngles.x + RotateDir.x * Time.deltaTime, 
				gameObject.transform.eulerAngles.y + RotateDir.y * Time.deltaTime,
				gameObject.transform.eulerAngles.z + RotateDir.z * Time.deltaTime);
	}
}

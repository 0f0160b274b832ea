/*
 * Every frame, rotates this object to face the main camera, keeping world up.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
	void Update ()
	{
	transform.LookAt(Camera.main.transform, Vector3.up);

	}
}

/*
 * Puts the object back at its starting local position each time it is disabled.
 */
using UnityEngine;

public class Bola : MonoBehaviour {

	private Vector3 defaultPos;

	void Awake () {
		defaultPos = transform.localPosition;
	}

	void OnDisable () {
		transform.localPosition = defaultPos;
	}
}

/*
 * Patrols this object back and forth between two transforms, facing each one while moving. Start
 * stores the local position and rotation. On each later enable, OnEnable restores them and starts
 * the leg to destination1, whose coroutine starts the leg to destination2, which starts
 * destination1 again. OnDisable stops the cycle.
 */
using UnityEngine;
using System.Collections;

public class MondarMandir : MonoBehaviour {

	[SerializeField]
	private Transform destination1;
	[SerializeField]
	private Transform destination2;
	[SerializeField]
	private float speed = 0.1f;

	private Vector3 defaultPosition;
	private Quaternion defaultRotation;

	/// <summary>
	/// OnEnable runs before Start on the first enable, so this flag keeps the patrol from starting
	/// until the object is disabled and enabled again.
	/// </summary>
	private bool isFirstTime = true;

	// Use this for initialization
	void Start () {
		defaultPosition = transform.localPosition;
		defaultRotation = transform.localRotation;
		isFirstTime = false;
	}

	void OnEnable(){
		if (!isFirstTime) {
			transform.localPosition = defaultPosition;
			transform.localRotation = defaultRotation;
			StartCoroutine (coroutineGoToDestination1 ());
		}
	}

	void OnDisable(){
		StopAllCoroutines ();
	}

	IEnumerator coroutineGoToDestination1(){
		while (Vector3.Distance (transform.localPosition, destination1.localPosition) > 0.001f) {
			transform.LookAt (destination1, Vector3.up);
			// Steps follow the frame time: speed 0.1 moves 0.1 a second.
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, destination1.localPosition, speed * Time.deltaTime);
			yield return null;
		}
		// The next leg starts without snapping, so each leg can end up to 0.001 short of its
		// target.
		StartCoroutine (coroutineGoToDestination2 ());
	}

	IEnumerator coroutineGoToDestination2(){
		while (Vector3.Distance (transform.localPosition, destination2.localPosition) > 0.001f) {
			transform.LookAt (destination2, Vector3.up);
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, destination2.localPosition, speed * Time.deltaTime);
			yield return null;
		}
		StartCoroutine (coroutineGoToDestination1 ());
	}
}

/*
 * Moves this object back and forth between its starting local position and targetLoncat while a
 * parent trackable reports found. Update watches the handler's isFound flag. When it becomes true,
 * Update resets the position and starts the outbound coroutine; when it becomes false, Update
 * stops all coroutines. Each coroutine plays "idle" for 3 seconds, then "loncat" for 0.2 seconds,
 * then moves the object and starts the other coroutine, so the trip repeats until tracking is
 * lost.
 */
using UnityEngine;
using System.Collections;
using Vuforia;

public class KodokLoncat : MonoBehaviour {
	[SerializeField]
	private Transform targetLoncat;
	[SerializeField]
	private Transform tempatAsal;
	[SerializeField]
	private Animation anim;
	[SerializeField]
	private float speed = 0.07f;

	/// <summary>
	/// Set in Start from a parent component; Update reads it every frame, so a handler must exist
	/// above this object.
	/// </summary>
	private DefaultTrackableEventHandler teh;
	private Vector3 defaultLocalPosition;
	private Vector3 defaultPosition;
	private bool isShow = false;


	// Use this for initialization
	void Start () {
		findObject ();
		initialize ();
	}

	void Update(){
		// isShow makes each branch run once per change of isFound, so the trip is not restarted
		// every frame.
		if ((teh.isFound) && (!isShow)) {
			isShow = true;
			transform.localPosition = defaultLocalPosition;
			StartCoroutine (coroutineLoncatKeTarget ());
		} else if ((!teh.isFound) && (isShow)) {
			isShow = false;
			StopAllCoroutines ();
		}
	}

	void findObject(){
		teh = GetComponentInParent<DefaultTrackableEventHandler> ();
	}

	void initialize(){
		defaultLocalPosition = transform.localPosition;
		defaultPosition = transform.position;
	}

	IEnumerator coroutineLoncatKeTarget(){
		anim.Play ("idle");
		yield return new WaitForSeconds (3f);
		anim.Play ("loncat");
		yield return new WaitForSeconds (0.2f);
		// Both positions are local, so the distance holds only when targetLoncat shares this
		// object's parent.
		while (Vector3.Distance (transform.localPosition, targetLoncat.localPosition) > 0.001f) {
			transform.LookAt (targetLoncat, Vector3.up);
			// Scaled by localScale.x, per second of frame time: 0.07 × 2 gives 0.14 a second.
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, targetLoncat.localPosition, speed * transform.localScale.x * Time.deltaTime);
			yield return null;
		}
		// Snapping removes the leftover gap below 0.001 before the return trip begins.
		transform.localPosition = targetLoncat.localPosition;
		StartCoroutine (coroutinLoncatKeDefault ());

	}

	IEnumerator coroutinLoncatKeDefault(){
		anim.Play ("idle");
		yield return new WaitForSeconds (3f);
		anim.Play ("loncat");
		yield return new WaitForSeconds (0.2f);
		while (Vector3.Distance (transform.localPosition, defaultLocalPosition) > 0.001f) {
			transform.LookAt (tempatAsal, Vector3.up);
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, defaultLocalPosition, speed * transform.localScale.x * Time.deltaTime);
			yield return null;
		}
		transform.localPosition = defaultLocalPosition;
		StartCoroutine (coroutineLoncatKeTarget ());
	}

}

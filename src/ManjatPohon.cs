/*
 * On a mouse click, moves this object through an ordered array of waypoints one after another and
 * leaves it at the last one. OnDisable resets the position, waypoint index, speed and click flag,
 * so the next enable allows a fresh climb. OnEnable only starts an idle loop. The click flag keeps
 * further clicks from restarting a climb that is in progress or finished.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// OnMouseUp needs a collider on this object to receive clicks.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class ManjatPohon : MonoBehaviour {

	[SerializeField]
	private ManjatDestination[] destination;

	private Animation animatedObject;
	private Vector3 defaultPosition;
	private float manjatSpeed;
	private int indexDestination;

	private bool isManjat = false;


	void Awake(){
		findObject ();
		initialize ();
	}

	void OnEnable(){
		StopAllCoroutines ();
		StartCoroutine (coroutineIdle ());
	}

	void OnDisable(){
		isManjat = false;
		indexDestination = 0;
		transform.localPosition = defaultPosition;
		manjatSpeed = 0;
		StopAllCoroutines ();
	}

	void initialize(){
		defaultPosition = transform.localPosition;
	}

	/// <summary>
	/// Searches this object, then its children, then its parents, then its siblings; the last step
	/// reads transform.parent, so it requires a parent.
	/// </summary>
	void findObject(){
		animatedObject = GetComponent<Animation> ();
		if (animatedObject == null) {
			animatedObject = GetComponentInChildren<Animation> ();
		}
		if (animatedObject == null) {
			animatedObject = GetComponentInParent<Animation> ();
		}
		if (animatedObject == null) {
			animatedObject = transform.parent.GetComponentInChildren<Animation> ();
		}
	}

	void OnMouseUp(){
		if (!isManjat) {
			StopAllCoroutines ();
			StartCoroutine (coroutineManjat ());
			isManjat = true;
		}

	}

	IEnumerator coroutineIdle(){
		while (true) {
			yield return null;
		}
	}

	IEnumerator coroutineManjat(){
		// Index 0 is read before the loop, so an empty destination array throws here.
		manjatSpeed = destination [indexDestination].getSpeed ();
		while (indexDestination < destination.Length) {
			// Speed 1 at scale 0.5 moves 0.5 a second.
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, destination [indexDestination].transform.localPosition, manjatSpeed * transform.localScale.x * Time.deltaTime);
			if (destination [indexDestination].getLookAt ()) {
				transform.LookAt (destination [indexDestination].transform, Vector3.up);
			}

			// Local positions on both sides; the 0.0001 threshold is met once MoveTowards lands
			// exactly on the waypoint.
			if (Vector3.Distance (transform.localPosition, destination [indexDestination].transform.localPosition) < 0.0001f && indexDestination < destination.Length) {
				indexDestination ++;
				// Guards the speed read past the last waypoint; the while condition then ends the
				// coroutine.
				if (indexDestination < destination.Length) {
					manjatSpeed = destination [indexDestination].getSpeed ();
				}
			}
			yield return null;
		}

	}


}

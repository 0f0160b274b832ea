/*
 * Ducks the volume of the AudioSource on GameSingleton.instance to 0.3 while any
 * DefaultTrackableEventHandler found at Start reports isFound, and raises it back to 1 when none
 * do. The ramps run as coroutines at one volume unit per second, so a full duck takes about 0.7
 * seconds.
 */
using UnityEngine;
using System.Collections;
using Vuforia;

public class JingleManager : MonoBehaviour {

	private DefaultTrackableEventHandler[] tehs;
	private AudioSource audiosource;
	private bool isShow;

	void Start () {
		tehs = FindObjectsOfType<DefaultTrackableEventHandler> ();
		audiosource = GameSingleton.instance.GetComponent<AudioSource> ();
	}

	void Update () {
		// isShow holds the last state, so a ramp starts only on a change, and StopAllCoroutines
		// keeps the opposite ramp from fighting it.
		if (tehs.Length > 0) {
			if (isFound () && !isShow) {
				isShow = true;
				StopAllCoroutines ();
				StartCoroutine (coroutineLower ());
			} else if (!isFound () && isShow) {
				isShow = false;
				StopAllCoroutines ();
				StartCoroutine (coroutineHigher ());
			}
		}
	}

	private bool isFound () {
		bool found = false;
		for (int i = 0; i < tehs.Length; i++) {
			if (tehs [i].isFound) {
				found = true;
				break;
			}
		}
		return found;
	}

	IEnumerator coroutineLower () {
		while (audiosource.volume > 0.3f) {
			audiosource.volume -= Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator coroutineHigher () {
		while (audiosource.volume < 1f) {
			audiosource.volume += Time.deltaTime;
			yield return null;
		}
	}

}

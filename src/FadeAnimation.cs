/*
 * Pulses a CanvasGroup's alpha up and down each frame until stopped, holding at the top and bottom
 * for a set time, and then leaves the group fully opaque.
 */
using UnityEngine;
using System.Collections;

public class FadeAnimation : MonoBehaviour {

	public bool autoStart;
	public float speed = 0.1f;
	public float delay = 1f;
	private bool stop;

	void Start () {
		if (autoStart) {
			fadeInAndOut ();
		}
	}

	public void fadeInAndOut () {
		stop = false;
		StartCoroutine (coroutineFadeInOut ());
	}

	public void stopAnimation () {
		stop = true;
	}

	IEnumerator coroutineFadeInOut () {
		bool isMax = false;
		float del = 0f;
		while (!stop) {
			// isMax picks the direction, and del counts time spent at the limit, flipping
			// direction once it exceeds delay; speed 0.1 gives a 10 second fade followed by a 1
			// second hold.
			if (!isMax) {
				GetComponent<CanvasGroup> ().alpha += speed * Time.deltaTime;
				if (GetComponent<CanvasGroup> ().alpha >= 1f) {
					del += Time.deltaTime;
				}
				if (del > delay) {
					del = 0f;
					isMax = true;
				}
			} else {
				GetComponent<CanvasGroup> ().alpha -= speed * Time.deltaTime;
				if (GetComponent<CanvasGroup> ().alpha <= 0f) {
					del += Time.deltaTime;
				}
				if (del > delay) {
					del = 0f;
					isMax = false;
				}
			}
			yield return null;
		}
		// stopAnimation only sets the flag, so this reset runs on the frame after it.
		gameObject.GetComponent<CanvasGroup> ().alpha = 1f;
	}

}

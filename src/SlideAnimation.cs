/*
 * Moves a UI element on or off screen from one of the four sides given by Posisi, relative to a
 * stored default anchored position. slideIn jumps the element off screen on the chosen side, then
 * moves it past the default by bounciness and back. slideOut first moves it bounciness away from
 * the exit side, then off screen, and then deactivates its GameObject. Each call stops any running
 * slide first, and isPlaying stays true until the coroutine finishes. setDefaultPosition must be
 * called before sliding.
 */
using UnityEngine;
using System.Collections;

public class SlideAnimation : MonoBehaviour {

	public float speed = 5f;
	public float bounciness;

	private Vector2 defaultPosition;
	private bool playing;

	/// <summary>
	/// Deactivation stops coroutines before they can clear playing, so both hooks clear it to keep
	/// isPlaying from staying true.
	/// </summary>
	void OnEnable () {
		playing = false;
	}

	void OnDisable () {
		playing = false;
	}

	public void setDefaultPosition (Vector2 defaultPos) {
		defaultPosition = defaultPos;
	}

	public void slideIn (Posisi posisi) {
		// Stopping first keeps an earlier slideOut from finishing later and deactivating the
		// element that is now sliding in.
		StopAllCoroutines ();
		playing = true;

		float x = 0f, y = 0f;
		Vector2 temp = defaultPosition;

		switch (posisi) {
		case Posisi.ATAS:
			// The off-screen offset is one screen size plus the element's scaled size. For ATAS
			// with a 1920 high screen, a 300 high element and scale 1, the element starts 2220
			// above its default. temp sits bounciness past the default in the direction of travel.
			y = Screen.height + (GetComponent<RectTransform>().sizeDelta.y * transform.localScale.y);
			temp.y = defaultPosition.y - bounciness;
			break;
		case Posisi.BAWAH:
			y = -Screen.height - (GetComponent<RectTransform> ().sizeDelta.y * transform.localScale.y);
			temp.y = defaultPosition.y + bounciness;
			break;
		case Posisi.KIRI:
			x = -Screen.width - (GetComponent<RectTransform> ().sizeDelta.x * transform.localScale.x);
			temp.x = defaultPosition.x + bounciness;
			break;
		case Posisi.KANAN:
			x = Screen.width + (GetComponent<RectTransform> ().sizeDelta.x * transform.localScale.x);
			temp.x = defaultPosition.x - bounciness;
			break;
		// Any other value leaves both offsets and temp at the default, so the element stays at its
		// default position.
		default:
			break;
		}

		Vector2 nextPoint = defaultPosition + new Vector2 (x, y);
		GetComponent<RectTransform> ().anchoredPosition = nextPoint;

		StartCoroutine (coroutineSlideIn (temp));
	}

	public void slideOut (Posisi posisi) {
		StopAllCoroutines ();
		playing = true;

		float x = 0f, y = 0f;
		Vector2 temp = defaultPosition;

		switch (posisi) {
		case Posisi.ATAS:
			y = Screen.height + (GetComponent<RectTransform>().sizeDelta.y * transform.localScale.y);
			// Here temp lies on the side opposite the exit, so the element first moves bounciness
			// away before leaving.
			temp.y = defaultPosition.y - bounciness;
			break;
		case Posisi.BAWAH:
			y = -Screen.height - (GetComponent<RectTransform> ().sizeDelta.y * transform.localScale.y);
			temp.y = defaultPosition.y + bounciness;
			break;
		case Posisi.KIRI:
			x = -Screen.width - (GetComponent<RectTransform> ().sizeDelta.x * transform.localScale.x);
			temp.x = defaultPosition.x + bounciness;
			break;
		case Posisi.KANAN:
			x = Screen.width + (GetComponent<RectTransform> ().sizeDelta.x * transform.localScale.x);
			temp.x = defaultPosition.x - bounciness;
			break;
		default:
			break;
		}

		// StartCoroutine cannot run on an inactive object, so an already hidden element is left
		// where it is and is not playing.
		if (isActiveAndEnabled) {
			StartCoroutine (coroutineSlideOut (new Vector2(defaultPosition.x + x, defaultPosition.y + y), temp));
		} else {
			playing = false;
		}
	}

	public bool isPlaying () {
		return playing;
	}

	public void stopAnimation () {
		StopAllCoroutines ();
		GetComponent<RectTransform> ().anchoredPosition = defaultPosition;
		playing = false;
	}

	IEnumerator coroutineSlideIn (Vector2 bouncePos) {
		// A bounciness of zero or less skips the overshoot step.
		if (bounciness > 0) {
			while (Vector2.Distance (GetComponent<RectTransform> ().anchoredPosition, bouncePos) > 0.1f) {
				GetComponent<RectTransform> ().anchoredPosition = Vector2.MoveTowards (GetComponent<RectTransform> ().anchoredPosition, bouncePos, speed * 100f * Time.deltaTime);
				yield return null;
			}
		}
		// Both coroutines move at speed × 100 units per second and snap once they are within 0.1
		// units.
		while (Vector2.Distance (GetComponent<RectTransform> ().anchoredPosition, defaultPosition) > 0.1f) {
			GetComponent<RectTransform> ().anchoredPosition = Vector2.MoveTowards (GetComponent<RectTransform> ().anchoredPosition, defaultPosition, speed * 100f * Time.deltaTime);
			yield return null;
		}
		GetComponent<RectTransform> ().anchoredPosition = defaultPosition;
		playing = false;
	}

	IEnumerator coroutineSlideOut (Vector2 newPos, Vector2 bouncePos) {
		if (bounciness > 0) {
			while (Vector2.Distance (GetComponent<RectTransform> ().anchoredPosition, bouncePos) > 0.1f) {
				GetComponent<RectTransform> ().anchoredPosition = Vector2.MoveTowards (GetComponent<RectTransform> ().anchoredPosition, bouncePos, speed * 100f * Time.deltaTime);
				yield return null;
			}
		}
		while (Vector2.Distance (GetComponent<RectTransform> ().anchoredPosition, newPos) > 0.1f) {
			GetComponent<RectTransform> ().anchoredPosition = Vector2.MoveTowards (GetComponent<RectTransform> ().anchoredPosition, newPos, speed * 100f * Time.deltaTime);
			yield return null;
		}
		GetComponent<RectTransform> ().anchoredPosition = newPos;
		playing = false; 
		gameObject.SetActive (false);
	}

}

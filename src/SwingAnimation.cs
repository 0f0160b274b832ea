/*
 * Loops a UI element's anchored position, scale or rotation back and forth around stored defaults,
 * chosen by SwingDirection, starting after delaySecond each time the component is enabled. The
 * loop holds still on any frame where the CanvasAnimation on the same object reports isPlaying. It
 * ends on the frame after stopAnimation and writes the default back. The defaults come only from
 * the setter methods and are zero until those are called.
 */
using UnityEngine;
using System.Collections;

public class SwingAnimation : MonoBehaviour {

	public float speed = 0.1f;
	public float distance = 10f;
	public SwingDirection direction;
	public float delaySecond;

	private Vector2 defaultPosition;
	private Vector2 defaultScale;
	private Vector3 defaultRotation;
	private bool stop;

	void OnEnable () {
		startSwing (direction);
	}

	void OnDisable () {
		// Position, scale and rotation are restored on disable, because a coroutine stopped by
		// deactivation never reaches its reset line.
		GetComponent<RectTransform> ().anchoredPosition = defaultPosition;
		GetComponent<RectTransform> ().localScale = defaultScale;
		GetComponent<RectTransform> ().eulerAngles = defaultRotation;
	}

	public void setDefaultPosition (Vector2 position) {
		defaultPosition = position;
	}

	public void setDefaultScale (Vector2 scale) {
		defaultScale = scale;
	}

	public void setDefaultRotation (Vector3 rotation) {
		defaultRotation = rotation;
	}

	public void startSwing (SwingDirection swingDir) {
		// A fresh start clears the stop flag, and every swing first heads to the minus extreme.
		stop = false;

		Vector2 dist = Vector2.zero;

		switch (swingDir) {
		case SwingDirection.HORIZONTAL:
			dist.x = distance;
			StartCoroutine (coroutineStartSwing (dist));
			break;
		case SwingDirection.VERTICAL:
			dist.y = distance;
			StartCoroutine (coroutineStartSwing (dist));
			break;
		case SwingDirection.TO_SCREEN:
			// For TO_SCREEN, distance is divided by 100 in the scale coroutine, so a distance of
			// 10 gives a scale swing of ±0.1 on both axes.
			dist.x = distance;
			dist.y = distance;
			StartCoroutine (coroutineStartSwingScale (dist));
			break;
		case SwingDirection.ROTATION:
			StartCoroutine (coroutineStartSwingRotation ());
			break;
		// Any other value starts no coroutine.
		default:
			break;
		}
	}

	public void stopAnimation () {
		stop = true;
	}

	/// <summary>
	/// Moves at speed × 1000 units per second between default − dist and default + dist, switching
	/// target once within 0.1 units. With speed 0.1 and distance 10, each 20 unit leg takes 0.2
	/// seconds. After the first leg the element only travels between the two extremes.
	/// </summary>
	IEnumerator coroutineStartSwing (Vector2 dist) {
		Vector2 swing1 = defaultPosition - dist;
		Vector2 swing2 = defaultPosition + dist;

		bool isSwing1 = false;
		yield return new WaitForSeconds (delaySecond);

		while (!stop) {
			// While CanvasAnimation is playing, neither branch runs, so the position is left alone
			// and the swing resumes from wherever the element stands.
			if (!isSwing1 && !GetComponent<CanvasAnimation>().isPlaying()) {
				if (Vector2.Distance (GetComponent<RectTransform>().anchoredPosition, swing1) > 0.1f) {
					GetComponent<RectTransform>().anchoredPosition = Vector2.MoveTowards (GetComponent<RectTransform >().anchoredPosition, swing1, speed * 1000f * Time.deltaTime);
				} else {
					isSwing1 = true;
				}
			} else if (isSwing1 && !GetComponent<CanvasAnimation>().isPlaying()) {
				if (Vector2.Distance (GetComponent<RectTransform>().anchoredPosition, swing2) > 0.1f) {
					GetComponent<RectTransform>().anchoredPosition = Vector2.MoveTowards (GetComponent<RectTransform >().anchoredPosition, swing2, speed * 1000f * Time.deltaTime);
				} else {
					isSwing1 = false;
				}
			}
			yield return null;
		}
		GetComponent<RectTransform> ().anchoredPosition = defaultPosition;
	}

	/// <summary>
	/// Scale steps at speed × 10 per second and switches target within 0.0001; with speed 0.1 and a
	/// ±0.1 swing, each 0.2 leg takes 0.2 seconds.
	/// </summary>
	IEnumerator coroutineStartSwingScale (Vector2 dist) {
		Vector2 swing1 = defaultScale - (dist/100f);
		Vector2 swing2 = defaultScale + (dist/100f);

		bool isSwing1 = false;
		yield return new WaitForSeconds (delaySecond);

		while (!stop) {
			if (!isSwing1 && !GetComponent<CanvasAnimation>().isPlaying()) {
				if (Vector2.Distance (GetComponent<RectTransform>().localScale, swing1) > 0.0001f) {
					GetComponent<RectTransform>().localScale = Vector2.MoveTowards (GetComponent<RectTransform>().localScale, swing1, speed * 10f * Time.deltaTime);
				} else {
					isSwing1 = true;
				}
			} else if (isSwing1 && !GetComponent<CanvasAnimation>().isPlaying()) {
				if (Vector2.Distance (GetComponent<RectTransform>().localScale, swing2) > 0.0001f) {
					GetComponent<RectTransform>().localScale = Vector2.MoveTowards (GetComponent<RectTransform>().localScale, swing2, speed * 10f * Time.deltaTime);
				} else {
					isSwing1 = false;
				}
			}
			yield return null;
		}
		GetComponent<RectTransform> ().localScale = defaultScale;
	}

	/// <summary>
	/// Steps the angles at speed × 1000 degrees per second, and Vector3.MoveTowards moves all three
	/// axes together along one straight line.
	/// </summary>
	IEnumerator coroutineStartSwingRotation () {
		Vector3 swing1 = defaultRotation - new Vector3 (defaultRotation.x, defaultRotation.y, distance);
		Vector3 swing2 = defaultRotation + new Vector3 (defaultRotation.x, defaultRotation.y, distance);

		bool isSwing1 = false;
		Vector3 rotation = defaultRotation;
		yield return new WaitForSeconds (delaySecond);

		while (!stop) {
			if (!isSwing1 && !GetComponent<CanvasAnimation>().isPlaying()) {
				// The angles are kept in rotation, not read back: Unity's eulerAngles stay in 0..360, so a
				// negative extreme such as -10 would come back as 350 and never be reached.
				if (Vector3.Distance (rotation, swing1) > 0.1f) {
					GetComponent<RectTransform>().eulerAngles = rotation = Vector3.MoveTowards (rotation, swing1, speed * 1000f * Time.deltaTime);
				} else {
					isSwing1 = true;
				}
			} else if (isSwing1 && !GetComponent<CanvasAnimation>().isPlaying()) {
				if (Vector3.Distance (rotation, swing2) > 0.1f) {
					GetComponent<RectTransform>().eulerAngles = rotation = Vector3.MoveTowards (rotation, swing2, speed * 1000f * Time.deltaTime);
				} else {
					isSwing1 = false;
				}
			}
			yield return null;
		}
		GetComponent<RectTransform> ().eulerAngles = defaultRotation;
	}

}

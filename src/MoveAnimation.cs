/*
 * Slides a UI element's anchored position from where it stands to its stored default position, or
 * to that position plus an offset, at speed × 100 units per second. isPlaying reports whether a
 * move is still running. setDefaultPosition must be called first; until then the default is the
 * zero vector.
 */
using UnityEngine;
using System.Collections;

public class MoveAnimation : MonoBehaviour {

	public Vector2 distance;
	public float speed = 5f;

	private Vector2 defaultPosition;
	private bool playing;

	public void setDefaultPosition (Vector2 position) {
		defaultPosition = position;
	}

	public void moveToDistanceSet () {
		playing = true;
		Vector2 where = defaultPosition + distance;
		StartCoroutine (coroutineMoveTo (where));
	}

	public void moveToDistanceSet (Vector2 dist) {
		playing = true;
		Vector2 where = defaultPosition + dist;
		StartCoroutine (coroutineMoveTo (where));
	}

	public void moveToDefaultPos () {
		playing = true;
		StartCoroutine (coroutineMoveTo (defaultPosition));
	}

	public bool isPlaying () {
		return playing;
	}

	IEnumerator coroutineMoveTo (Vector2 where) {
		// The loop stops within 0.1 units and then snaps exactly; with speed 5, an offset of (200,
		// 0) takes 0.4 seconds.
		while (Vector2.Distance (gameObject.GetComponent<RectTransform> ().anchoredPosition, where) > 0.1f) {
			gameObject.GetComponent<RectTransform> ().anchoredPosition = Vector2.MoveTowards (gameObject.GetComponent<RectTransform> ().anchoredPosition, where, speed * 100f * Time.deltaTime);
			yield return null;
		}
		gameObject.GetComponent<RectTransform>().anchoredPosition = where;
		playing = false;
	}

}

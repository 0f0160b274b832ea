/*
 * Slides the select-page panel in or out on click, and turns scanning off before the panel is
 * shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ToggleSelectPage : MonoBehaviour {

	public CanvasAnimation selectPage;

	private ToggleScan toggleScan;

	void Start () {
		toggleScan = FindObjectOfType<ToggleScan>();
		GetComponent<Button> ().onClick.AddListener (() => {
			// The panel's active state decides the direction: an inactive panel is activated and
			// slid in from KIRI.
			if (!selectPage.gameObject.activeSelf) {
				toggleScan.forceDisable ();
				selectPage.gameObject.SetActive (true);
				selectPage.slideIn (Posisi.KIRI);
				StartCoroutine (coroutineShow ());
			} else {
				selectPage.slideOut (Posisi.KIRI);
				StartCoroutine (coroutineShow ());
			}
		});
	}

	/// <summary>
	/// Keeps the button disabled and swinging until the panel's slide finishes, so a click during
	/// the slide cannot start another one.
	/// </summary>
	IEnumerator coroutineShow () {
		GetComponent<CanvasAnimation>().swing (SwingDirection.TO_SCREEN);
		GetComponent<Button> ().interactable = false;
		while (selectPage.isPlaying()) {
			yield return null;
		}
		GetComponent<CanvasAnimation> ().stopAnimation ();
		GetComponent<Button> ().interactable = true;
	}

}

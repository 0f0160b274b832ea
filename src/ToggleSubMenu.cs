/*
 * Toggles a sub menu that slides from ATAS, and swings this button's own CanvasAnimation while the
 * slide runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasAnimation))]
public class ToggleSubMenu : MonoBehaviour {

	public CanvasAnimation subMenu;

	void Start () {
		assignBtn ();
		initialize ();
	}

	void assignBtn () {
		if (GetComponent<Button> () != null) {
			GetComponent<Button> ().onClick.AddListener (toggleSubMenu);
		}
	}

	void initialize () {
		// Toggles once on Start, so a sub menu that starts inactive is shown and one that starts
		// active is hidden.
		toggleSubMenu ();
	}

	public void toggleSubMenu () {
		// Clicks made while the sub menu is still sliding are ignored.
		if (!subMenu.isPlaying ()) {
			if (!subMenu.gameObject.activeSelf) {
				showSubMenu ();
			} else {
				hideSubMenu ();
			}
			GetComponent<CanvasAnimation> ().swing (SwingDirection.TO_SCREEN);
			StartCoroutine (coroutineToggleSubMenu ());
		}
	}

	public void showSubMenu () {
		if (!subMenu.gameObject.activeSelf) {
			subMenu.gameObject.SetActive (true);
			subMenu.slideIn (Posisi.ATAS);
		}
	}

	public void hideSubMenu () {
		if (subMenu.gameObject.active) {
			subMenu.slideOut (Posisi.ATAS);
		}
	}

	/// <summary>
	/// Ends this button's swing once the slide is over.
	/// </summary>
	IEnumerator coroutineToggleSubMenu () {
		while (subMenu.isPlaying ()) {
			yield return null;
		}
		GetComponent<CanvasAnimation> ().stopAnimation ();
	}
}

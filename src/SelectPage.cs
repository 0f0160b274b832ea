/*
 * Each time it is enabled, finds the page images under Content and lights up and unlocks the pages
 * the player has reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectPage : MonoBehaviour {

	private GameObject content;
	private Image[] halaman;

	void OnEnable() {
		findObject ();
		initialize ();
	}

	void findObject () {
		content = transform.Find ("Content").gameObject;
		halaman = new Image[content.GetComponent<DynamicScrollRect>().scrollableContents.Length];
		Debug.Log (halaman.Length);
		for (int i = 0; i < halaman.Length; i++) {
			// Pages must be children named Halaman1, Halaman2 and so on, one for each
			// DynamicScrollRect entry.
			halaman [i] = content.transform.Find ("Halaman" + (i + 1)).GetComponent<Image> ();
		}
	}

	void initialize () {
		if (!PlayerPrefs.HasKey ("UnlockedHalaman")) {
			PlayerPrefs.SetInt ("UnlockedHalaman", 1);
		}

		// With UnlockedHalaman at 3, Halaman1 to Halaman3 turn white and become clickable, and the
		// other pages keep their current look.
		for (int i = 0; i < PlayerPrefs.GetInt("UnlockedHalaman"); i++) {
			halaman [i].GetComponent<Image> ().color = Color.white;
			if (halaman [i].GetComponent<Button> () != null) {
				halaman [i].GetComponent<Button> ().interactable = true;
			}
		}
	}
}

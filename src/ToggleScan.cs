/*
 * Turns AR scanning on and off by activating only the image targets the player has unlocked, and
 * swaps the button sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class ToggleScan : MonoBehaviour {

	public DefaultTrackableEventHandler[] imageTargets;
	public Sprite stopScanSprite;

	private Sprite startScanSprite;
	private bool enableImageTargets = true;
	private int unlockedHalaman;
	private Button resetBtn;

	void Start () {
		findObject ();
		assignBtn ();
		initialize ();
	}

	void findObject () {
		startScanSprite = GetComponent<Image>().sprite;
		//disamakan dengan posisi di prefab yakni dibawah parent
		resetBtn = transform.parent.Find ("ResetBtn").GetComponent<Button>();
	}

	void assignBtn () {
		if (GetComponent<Button> () != null) {
			GetComponent<Button> ().onClick.AddListener (toggleScan);
		}
	}

	void initialize () {
		if (!PlayerPrefs.HasKey ("UnlockedHalaman")) {
			PlayerPrefs.SetInt ("UnlockedHalaman", 1);
		}

		// This toggle runs 0.1 s after Start, and because enableImageTargets starts true, it turns
		// scanning off.
		Invoke ("toggleScan", 0.1f);
	}

	void toggleScan () {
		// Each toggle first fires the click handlers of the sibling ResetBtn.
		resetBtn.onClick.Invoke ();
		unlockedHalaman = PlayerPrefs.GetInt ("UnlockedHalaman");
		// Caps the count at the number of targets: for example, 5 unlocked with 3 targets enables
		// 3.
		if (unlockedHalaman > imageTargets.Length) {
			unlockedHalaman = imageTargets.Length;
		}

		enableImageTargets = !enableImageTargets;
		for (int i = 0; i < imageTargets.Length; i++) {
			imageTargets [i].gameObject.SetActive (false);
		}
		for (int i = 0; i < unlockedHalaman; i++) {
			imageTargets [i].gameObject.SetActive (enableImageTargets);
		}
		if (enableImageTargets) {
			GetComponent<Image> ().sprite = stopScanSprite;
		} else {
			GetComponent<Image> ().sprite = startScanSprite;
		}
	}

	/// <summary>
	/// The flag is preset to the opposite of the wanted state because toggleScan inverts it, so
	/// this call leaves scanning off and foceEnable leaves it on.
	/// </summary>
	public void forceDisable () {
		enableImageTargets = true;
		toggleScan ();
	}

	public void foceEnable () {
		enableImageTargets = false;
		toggleScan ();
	}
}

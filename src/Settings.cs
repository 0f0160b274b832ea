/*
 * Opens and closes a settings panel from a button. Start registers the click and hides the panel;
 * isFirstTime is still true during the first OnEnable, so that activation does not slide the panel
 * in. Clicks are ignored while the slider animates. Otherwise a click enables the panel, which
 * slides in, or slides it out and disables it once the slider object is inactive.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

	[SerializeField] private CanvasAnimation slider;
	[SerializeField] private Button settingsBtn;

	private bool isFirstTime = true;
	
	private void Start () {
		settingsBtn.onClick.AddListener(settingClick);
		isFirstTime = false;
		gameObject.SetActive(false);
	}
	
	private void OnEnable ()
	{
		if (!isFirstTime) {
			show();
		}
	}

	private void settingClick()
	{
		if (!slider.isPlaying()) {
			if (!gameObject.activeSelf) {
				gameObject.SetActive(true);
			} else {
				hide();
			}
		}
	}

	public void show(){
		slider.gameObject.SetActive(true);
		slider.slideIn(Posisi.BAWAH);
	}

	public void hide(){
		StartCoroutine(coroutineHide());
	}

	private IEnumerator coroutineHide()
	{
		slider.slideOut(Posisi.BAWAH);
		while (slider.gameObject.activeSelf) {
			yield return null;
		}
		gameObject.SetActive(false);
		
	}
}

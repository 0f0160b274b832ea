/*
 * Covers scene changes with a fade and a logo slide, reached through the static instace property
 * set in Awake. On Start it begins fully covered, slides the logo out upward, fades the background
 * away and deactivates itself. goToLoadingScreen runs the reverse, fading in and sliding the logo
 * in, then loads the LoadingScreen scene.
 */
using UnityEngine;
using System.Collections;

public class LoadingAnimation : MonoBehaviour {

	private CanvasAnimation logoLorretix;
	private CanvasGroup background;
	
	#region singleton
	
	private static LoadingAnimation _instance;
	
	public static LoadingAnimation instace {
		get { return _instance; }
	}
	
	#endregion
	
	#region unity methods
	
	private void Awake ()
	{
		_instance = this;
	}
	
	private void Start ()
	{
		findObjects();
		initialize();
	}
	
	#endregion

	private void findObjects()
	{
		logoLorretix = transform.Find("LogoRalleria").GetComponent<CanvasAnimation>();
		background = transform.Find("Background").GetComponent<CanvasGroup>();
	}

	private void initialize()
	{
		afterLoad();
	}

	private void afterLoad()
	{
		StartCoroutine(coroutineAfterLoad());
	}

	public void goToLoadingScreen()
	{
		gameObject.SetActive(true);
		StartCoroutine(coroutineGoToLoadingScreen());
	}

	private IEnumerator coroutineGoToLoadingScreen()
	{
		background.alpha = 0f;
		while (background.alpha < 1f) {
			// Alpha rises by 2 a second, so the fade takes about half a second.
			background.alpha += Time.deltaTime * 2;
			yield return null;
		}
		logoLorretix.gameObject.SetActive(true);
		logoLorretix.slideIn(Posisi.ATAS);
		while (logoLorretix.isPlaying()) {
			yield return null;
		}
		Application.LoadLevel("LoadingScreen");
	}

	private IEnumerator coroutineAfterLoad()
	{
		background.alpha = 1f;
		logoLorretix.gameObject.SetActive(true);
		logoLorretix.slideOut(Posisi.ATAS);
		while (logoLorretix.isPlaying()) {
			yield return null;
		}
		while (background.alpha > 0f) {
			background.alpha -= Time.deltaTime * 2;
			yield return null;
		}
		gameObject.SetActive(false);
	}
}

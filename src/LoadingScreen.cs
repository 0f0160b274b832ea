/*
 * Loads the scene named by GameSingleton.instance.getLevelToLoad asynchronously at low background
 * priority. Progress shows as a bar fill and a whole-number percentage; either widget may be left
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class LoadingScreen : MonoBehaviour {

	[SerializeField] private Image loadingBarSlider;
	[SerializeField] private Text loadingProgressText;

	private string levelToLoad;
	private AsyncOperation asyncOperation;

	private void Start () {
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		load();
    }
	
	private void load()
	{
		levelToLoad = GameSingleton.instance.getLevelToLoad();
		StartCoroutine(coroutineLoad());
	}

	private IEnumerator coroutineLoad()
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		asyncOperation =  Application.LoadLevelAsync(levelToLoad);
		if (loadingProgressText != null) {
			loadingProgressText.text = "0%";
		}
		while (!asyncOperation.isDone) {
			double progress = Math.Round(asyncOperation.progress * 100);
			if (loadingBarSlider != null) {
				// The fill gets 0.09 added to progress, so a progress of 0.9 shows a fill of 0.99.
				loadingBarSlider.fillAmount = asyncOperation.progress+0.09f;
			}
			if (loadingProgressText != null) {
				loadingProgressText.text = progress + "%";
			}
			yield return null;
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}

/*
 * Shows the splash animation, then loads MainMenu: it waits for the SpriteAnimator to start, then
 * to stop, then three more seconds. Awake also creates a folder under DCIM, reached by climbing
 * four levels above persistentDataPath.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {

	[SerializeField] private SpriteAnimator animator;

	private string fileName;
	
	private void Awake ()
    {
		fileName = "Pupple ＆ Friends 4D";
		makeDirectory();
    }

	private void Start ()
	{
		StartCoroutine(coroutineSplash());
	}

	private IEnumerator coroutineSplash()
    {
		while (!animator.isPlaying()) {
			yield return null;
		}

		while (animator.isPlaying()) {
			yield return null;
		}

		yield return new WaitForSeconds(3);
		Application.LoadLevel("MainMenu");
	}

	private void makeDirectory()
	{
		if (!System.IO.Directory.Exists(fileName) ) {
			System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/../../../../DCIM/" + fileName);
		}
	}
}

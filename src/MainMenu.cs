/*
 * Plays the main menu intro. Every element found by child name starts hidden. The title bounces in
 * with the 4D logo queued after it, and the character appears once the logo is done. After 2.15
 * more seconds the play, about and tutorial buttons bounce in one after another.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	CanvasAnimation title;
	CanvasAnimation fourD;
	CanvasAnimation playBtn;
	CanvasAnimation aboutBtn;
    CanvasAnimation tutorialBtn;
    Animator chara;


	private void Start ()
	{
		findObject();
		initialize();
	}

	/// <summary>
	/// Find looks these names up under this transform; if any child is renamed, the chained
	/// GetComponent call fails.
	/// </summary>
	private void findObject()
	{
		title = transform.Find("Title").GetComponent<CanvasAnimation>();
		fourD = transform.Find("4D").GetComponent<CanvasAnimation>();
		playBtn = transform.Find("PlayBtn").GetComponent<CanvasAnimation>();
		aboutBtn = transform.Find("AboutBtn").GetComponent<CanvasAnimation>();
        chara = transform.Find("Chara").GetComponent<Animator>();
        tutorialBtn = transform.Find("TutorialBtn").GetComponent<CanvasAnimation>();
	}

	private void initialize()
	{
		title.gameObject.SetActive(false);
		fourD.gameObject.SetActive(false);
		playBtn.gameObject.SetActive(false);
		aboutBtn.gameObject.SetActive(false);
        chara.gameObject.SetActive(false);
        tutorialBtn.gameObject.SetActive(false);

		StartCoroutine(coroutineBegin());
	}

	private IEnumerator coroutineBegin()
	{
        title.gameObject.SetActive(true);
        title.bounceIn(true, true);
        fourD.gameObject.SetActive(true);
        fourD.bounceIn(true, true, title);
        // Keeps waiting while the logo animates and also while it is still queued behind the
        // title.
        while (fourD.isPlaying() || fourD.isQueueing())
        {
            yield return null;
        }

        chara.gameObject.SetActive(true);

		yield return new WaitForSeconds(2.15f);

		playBtn.gameObject.SetActive(true);
		playBtn.bounceIn(true,true);
		aboutBtn.gameObject.SetActive(true);
		aboutBtn.bounceIn(true,true,playBtn);
        tutorialBtn.gameObject.SetActive(true);
        tutorialBtn.bounceIn(true, true, aboutBtn);
	}
}

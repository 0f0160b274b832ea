/*
 * Confirmation pop-up: once enabled, it plays the PopUp child's bounceIn. Yes quits the
 * application when sceneName is "Exit"; otherwise it stores sceneName in GameSingleton and loads
 * the LoadingScreen scene. No plays bounceOut and disables this object once the PopUp child is
 * inactive.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BackToScenePopUp : MonoBehaviour {

    [SerializeField]
    private string sceneName;

    private CanvasAnimation popUp;
    private Button yesBtn,noBtn;

    /// <summary>
    /// Start runs after the first OnEnable, so this flag keeps that first OnEnable from calling
    /// initialize while popUp is still unassigned.
    /// </summary>
    private bool isFirstTime = true; // ga tau deh, di buat2 sendiri pokoknya butuh, kalo ga display nya ga bener

    // Use this for initialization
    void Start () {
        findObject();
        assignBtn();
        isFirstTime = false;
        gameObject.SetActive(false);
	}

    void OnEnable()
    {
        if(!isFirstTime)
            initialize();
    }

    private void findObject()
    {
        popUp = transform.Find("PopUp").GetComponent<CanvasAnimation>();
        yesBtn = popUp.transform.Find("YesBtn").GetComponent<Button>();
        noBtn = popUp.transform.Find("NoBtn").GetComponent<Button>();
    }

    private void assignBtn()
    {
        yesBtn.onClick.AddListener(yesClick);
        noBtn.onClick.AddListener(noClick);
    }

    private void initialize()
    {
        popUp.gameObject.SetActive(true);
        popUp.GetComponent<CanvasAnimation>().bounceIn(false, true);
    }

    void yesClick()
    {
        if(sceneName == "Exit")
        {
            Application.Quit();
            return;
		}

        GameSingleton.instance.setLevelToLoad(sceneName);
        Application.LoadLevel("LoadingScreen");
      
    }

    void noClick()
    {
        popUp.GetComponent<CanvasAnimation>().bounceOut(true, true);
        StartCoroutine(coroutineClose());
    }

    IEnumerator coroutineClose()
    {
        // Polls once per frame, and this object stays active until the PopUp child is itself
        // inactive.
        while (popUp.gameObject.activeSelf) 
        {
            yield return null;
        }
        gameObject.SetActive(false);
    }
}

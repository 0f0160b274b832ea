/*
 * Drives a win popup. After setup the object disables itself; a caller then picks a content entry
 * and reactivates the object, and OnEnable plays the bounce-in. Closing bounces the popup out,
 * waits for it to become inactive, then hides all content and disables the object again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PopUpManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] content;

    private CanvasAnimation popUp;
    private Button closeBtn;

    bool isFirstTime = true;

	void Start ()
    {
        findObjects();
        assignBtn();
        initialize();
    }

    void OnEnable()
    {
        if (!isFirstTime)
            show();
    }

    void findObjects()
    {
        popUp = transform.Find("PopUp").GetComponent<CanvasAnimation>();
        closeBtn = popUp.transform.Find("CloseBtn").GetComponent<Button>();
    }

    void assignBtn()
    {
        closeBtn.onClick.AddListener(hide);
    }

    void initialize()
    {
        hideAllContent();
        isFirstTime = false;
        // Disabling the object here is what makes a later SetActive(true) fire OnEnable and show
        // the popup.
        gameObject.SetActive(false);
    }

    public void show()
    {
        popUp.gameObject.SetActive(true);
        popUp.bounceIn(true, true);
    }

    public void hide()
    {
        StartCoroutine(coroutineHide());
    }

    public void setContentToShow(int contentId)
    {
        content[contentId].gameObject.SetActive(true);
    }
	
    void hideAllContent()
    {
        for (int i = 0; i < content.Length; i++)
        {
            content[i].gameObject.SetActive(false);
        }
    }

    IEnumerator coroutineHide()
    {
        popUp.bounceOut(false, true);

        // The loop ends only once the popUp object is inactive.
        while (popUp.gameObject.activeSelf)
        {
            yield return null;
        }

        hideAllContent();
        gameObject.SetActive(false);
    }
}

/*
 * A carousel of frame buttons with next and previous controls. Each click slides the current
 * button out and the neighbouring button in, wrapping at both ends, and applies the matching
 * sprite through ApplyFrame. Clicks are ignored while the current, previous or next button is
 * still animating. Enabling the object again resets the carousel to the first button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PilihFrame : MonoBehaviour
{
    [SerializeField]
    private CanvasAnimation[] frameBtn;

    private Button nextBtn;
    private Button prevBtn;

    private int indexFrame;

    private ApplyFrame applyFrame;

    private bool isFirstTime = true;

    void Start()
    {
        findObjects();
        assignBtn();
        initialize();
        // Unity runs OnEnable before Start, so this flag keeps the first OnEnable from
        // initializing before the buttons have been found.
        isFirstTime = false;
    }

    void OnEnable()
    {
        if(!isFirstTime)
            initialize();
    }

    void findObjects()
    {
        nextBtn = transform.Find("NextBtn").GetComponent<Button>();
        prevBtn = transform.Find("PrevBtn").GetComponent<Button>();

        applyFrame = FindObjectOfType<ApplyFrame>();
    }

    void assignBtn()
    {
        nextBtn.onClick.AddListener(nextClick);
        prevBtn.onClick.AddListener(prevClick);   
    }

    void initialize()
    {
        indexFrame = 0;
        for (int i = 0; i < frameBtn.Length; i++)
        {
            frameBtn[i].gameObject.SetActive(false);
        }
        // Only the first button stays visible, so frameBtn must not be empty.
        frameBtn[0].gameObject.SetActive(true);
    }

    void nextClick()
    {
        // With three buttons at index 2, backIndex is 1 and nextIndex wraps to 0.
        int backIndex = indexFrame - 1;
        if (backIndex < 0)
            backIndex = frameBtn.Length-1;

        int nextIndex = indexFrame + 1;
        if (nextIndex >= frameBtn.Length)
            nextIndex = 0;

        if(!frameBtn[indexFrame].isPlaying() &&
           !frameBtn[backIndex].isPlaying() && 
           !frameBtn[nextIndex].isPlaying())
        {
            frameBtn[indexFrame].slideOut(Posisi.KIRI);

            frameBtn[nextIndex].gameObject.SetActive(true);
            frameBtn[nextIndex].slideIn(Posisi.KANAN);

            indexFrame = nextIndex;
            
            // The carousel index doubles as the sprite index in ApplyFrame.
            applyFrame.setFrame(indexFrame);
        }
    }

    void prevClick()
    {
        int backIndex = indexFrame + 1;
        if (backIndex >= frameBtn.Length)
            backIndex = 0;

        int nextIndex = indexFrame - 1;
        if (nextIndex < 0)
            nextIndex = frameBtn.Length - 1;

        if (!frameBtn[indexFrame].isPlaying() &&
           !frameBtn[backIndex].isPlaying() &&
           !frameBtn[nextIndex].isPlaying())
        {
            frameBtn[indexFrame].slideOut(Posisi.KANAN);

            frameBtn[nextIndex].gameObject.SetActive(true);
            frameBtn[nextIndex].slideIn(Posisi.KIRI);

            indexFrame = nextIndex;
            
            applyFrame.setFrame(indexFrame);
        }
    }
}

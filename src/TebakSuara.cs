/*
 * A guess-the-sound round. One of three clips is picked at random and the sound button plays it.
 * Pressing the matching button opens the win popup and picks a new clip, and wrong guesses do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TebakSuara : MonoBehaviour
{
    [SerializeField]
    private AudioClip audioMobil;
    [SerializeField]
    private AudioClip audioKapal;
    [SerializeField]
    private AudioClip audioPesawat;
    [SerializeField]
    private PopUpManager popUpWin;

    private Button mobilBtn;
    private Button kapalBtn;
    private Button pesawatBtn;
    private Button soundBtn;

    private AudioSource audioSource;
    private AudioClip[] clips;

    int index;

    void Start()
    {
        findObjects();
        assignBtn();
        initialize();
    }

    void findObjects()
    {
        mobilBtn = transform.Find("MobilBtn").GetComponent<Button>();
        kapalBtn = transform.Find("KapalBtn").GetComponent<Button>();
        pesawatBtn = transform.Find("PesawatBtn").GetComponent<Button>();
        soundBtn = transform.Find("SoundBtn").GetComponent<Button>();

        // The AudioSource may sit on this object or on any parent.
        audioSource = GetComponentInParent<AudioSource>();
    }

    void assignBtn()
    {
        mobilBtn.onClick.AddListener(mobilClick);
        kapalBtn.onClick.AddListener(kapalClick);
        pesawatBtn.onClick.AddListener(pesawatClick);
        soundBtn.onClick.AddListener(soundClick);
    }

    public void initialize()
    {
        // Clip positions 0, 1 and 2 must match the numbers that the three guess buttons pass.
        clips = new AudioClip[3];
        clips[0] = audioMobil;
        clips[1] = audioKapal;
        clips[2] = audioPesawat;
        randomizeSound();
    }

    void randomizeSound()
    {
        // Integer bounds make the upper end exclusive, so index is 0, 1 or 2, and a new pick may
        // repeat the last one.
        index = Random.RandomRange(0, clips.Length);
        audioSource.clip = clips[index];
    }

    void soundClick()
    {
        audioSource.Play();
    }

    void mobilClick()
    {
        checkIfGameOver(0);
    }

    void kapalClick()
    {
        checkIfGameOver(1);
    }

    void pesawatClick()
    {
        checkIfGameOver(2);
    }

    void checkIfGameOver(int _index)
    {
        if (_index == index)
        {
            popUpWin.setContentToShow(0);
            // The current sound is stopped before a new clip is chosen for the next round.
            audioSource.Stop();
            popUpWin.gameObject.SetActive(true);
            randomizeSound();
        }
    }
}

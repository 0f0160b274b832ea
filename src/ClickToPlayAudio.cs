using UnityEngine;
using System.Collections;

//if you want that when you choose menu, the audio will play for some seconds, just choose yes or no, then choose the menu, make sure the button for choosing menu is in another parents and remove the box collider from this object

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(AudioSource))]
public class ClickToPlayAudio : MonoBehaviour {

    [SerializeField]
    private AudioClip[] clips;
    [SerializeField]
    private bool enableReclick=false;

    private AudioSource audioSource;
    private AutoPlayAudio autoPlayAudio;

    private bool isClicked = false;

    // Use this for initialization
    void Start () {
        audioSource = GetComponent<AudioSource>();
        // Search order: this object, its parents, its children, then anything under its parent.
        autoPlayAudio = GetComponent<AutoPlayAudio>();
        if (autoPlayAudio == null)
            autoPlayAudio = GetComponentInParent<AutoPlayAudio>();
        if (autoPlayAudio == null)
            autoPlayAudio = GetComponentInChildren<AutoPlayAudio>();
        if (autoPlayAudio == null)
        {
            autoPlayAudio = transform.parent.GetComponentInChildren<AutoPlayAudio>();
        }
    }

    void OnDisable()
    {
        isClicked = false;
    }

    /// <summary>
    /// A tap is ignored while isClicked is set. Only enableReclick or disabling the object clears
    /// it.
    /// </summary>
    void OnMouseUp()
    {
        if (!isClicked)
        {
            isClicked = true;
            StartCoroutine(coroutinePlayClips());

        }
    }

    /// <summary>
    /// Each frame, the next clip starts only once the source is silent, so the clips play back to
    /// back. An empty array plays nothing.
    /// </summary>
    IEnumerator coroutinePlayClips()
    {
        if (autoPlayAudio != null) 
        {
            autoPlayAudio.GetComponent<AudioSource>().Stop();
        }
        isClicked = true;
        int indexClips = 0;
        while (indexClips < clips.Length)
        {
            if (!audioSource.isPlaying) 
            {
                audioSource.clip = clips[indexClips];
                audioSource.Play();
                indexClips++;
            }
            yield return null;
        }
        // The loop ends as the last clip starts, so a new tap can arrive while that clip is still
        // playing.
        if (enableReclick)
        {
            isClicked = false;
        }
    }

}

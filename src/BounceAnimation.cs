/*
 * Scales a UI RectTransform in and out with an optional overshoot, moving it frame by frame in
 * coroutines. setDefaultScale must be called first, because every start size, overshoot and
 * resting size comes from defaultScale. bounceIn starts from zero or double size, may overshoot,
 * then settles at defaultScale. bounceOut may overshoot, then heads to zero or double size and
 * deactivates the object. The playing flag, read through isPlaying, stays true from a start call
 * until the coroutine ends or stopAnimation snaps the scale back to defaultScale.
 */
using UnityEngine;
using System.Collections;

public class BounceAnimation : MonoBehaviour {

    private Vector2 defaultScale;
    private bool playing = false;

    /// <summary>
    /// Scale units per second for the overshoot phase; the settle phase runs at twice this speed.
    /// </summary>
    public float speed = 5;

    public void setDefaultScale(Vector2 _defaultScale)
    {
        defaultScale = _defaultScale;
    }

    public void bounceIn(bool membesar, bool isBouncing)
    {
        // Cancels any running bounce so that two coroutines never move the scale at once.
        StopAllCoroutines();
        playing = true;

        //ukuran mulai
        if (membesar)
            GetComponent<RectTransform>().localScale = Vector2.zero;
        else
            GetComponent<RectTransform>().localScale = defaultScale * 2;

        StartCoroutine(coroutineBounce(membesar, isBouncing));
    }

    public void bounceOut(bool membesar, bool isBouncing)
    {
        StopAllCoroutines();
        playing = true;

        //ukuran akhir setelah terlihat
        Vector2 ukuranAkhir;
        if (!membesar)
            ukuranAkhir = Vector2.zero;
        else
            ukuranAkhir = defaultScale * 2;

        StartCoroutine(coroutineBounceOut(ukuranAkhir, membesar, isBouncing));
    }

    public bool isPlaying()
    {
        return playing;
    }

    public void stopAnimation()
    {
        StopAllCoroutines();
        GetComponent<RectTransform>().localScale = defaultScale;
        playing = false;
    }

    IEnumerator coroutineBounce(bool membesar, bool isBouncing)
    {
        //bounce
        if (isBouncing)
        {
            Vector2 bounceScale;
            if(membesar)
                bounceScale = defaultScale * 2;
            else
                bounceScale = defaultScale / 2;

            // With defaultScale (1,1), speed 5 and 60 fps, growing from zero moves about 0.083 per
            // frame toward (2,2), taking about 34 frames. It then settles to (1,1) at about 0.167
            // per frame in about 9 frames.
            while(Vector2.Distance(GetComponent<RectTransform>().localScale, bounceScale) > 0.0001f )
            {
                GetComponent<RectTransform>().localScale = Vector2.MoveTowards(GetComponent<RectTransform>().localScale, bounceScale, speed * Time.deltaTime);
                yield return null;
            }
        }

        while (Vector2.Distance(GetComponent<RectTransform>().localScale, defaultScale) > 0.0001f)
        {
            GetComponent<RectTransform>().localScale = Vector2.MoveTowards(GetComponent<RectTransform>().localScale, defaultScale, speed * 2 * Time.deltaTime);
            yield return null;
        }

        //set default
        GetComponent<RectTransform>().localScale = defaultScale;
        playing = false;
    }

    IEnumerator coroutineBounceOut(Vector2 newScale, bool membesar, bool isBouncing)
    {
        //bounce
        if (isBouncing)
        {
            Vector2 bounceScale;
            if (membesar)
                bounceScale = defaultScale / 2;
            else
                bounceScale = defaultScale * 2;

            while (Vector2.Distance(GetComponent<RectTransform>().localScale, bounceScale) > 0.0001f)
            {
                GetComponent<RectTransform>().localScale = Vector2.MoveTowards(GetComponent<RectTransform>().localScale, bounceScale, speed * Time.deltaTime);
                yield return null;
            }
        }

        while (Vector2.Distance(GetComponent<RectTransform>().localScale, newScale) > 0.0001f)
        {
            GetComponent<RectTransform>().localScale = Vector2.MoveTowards(GetComponent<RectTransform>().localScale, newScale, speed * 2 * Time.deltaTime);
            yield return null;
        }

        //set default
        GetComponent<RectTransform>().localScale = newScale;
        playing = false;
        // Only the out animation hides the object, and it does so after reaching its final scale.
        gameObject.SetActive(false);
    }
}

/*
 * Plays a chain of animation-and-sound steps on an AR object, started by a click or by calling
 * playAnimation, and then shows extra objects and plays an optional end clip and sound; losing the
 * tracked target or disabling the object stops everything and returns it to Idle.
 */
using UnityEngine;
using System.Collections;
using Vuforia;

[RequireComponent(typeof(BoxCollider))]
public class TriggerAnimationAndSound : MonoBehaviour {


	[SerializeField]
	private Animation animatedObject;
	[SerializeField]
	private bool clickToTrigger = false;
	[SerializeField]
	private bool enableReclick = false;
	[SerializeField]
	private AnimationAndSound[] animationAndSound;
	[SerializeField]
	private string endAnimation;
	[SerializeField]
	private AudioClip endAudio;
	[SerializeField]
	private bool loopEndAudio = false;
	[SerializeField]
	private GameObject[] showGameObjectAfterAnimation;

	private AudioSource audioSource;
	private bool playing = false;
	private bool isShow = false;
	private bool isClicked = false;
	private DefaultTrackableEventHandler teh;

	private int index = 0;

	void Start () {
		// Sound plays through the AudioSource on the Canvas found first, not through one on this
		// object.
		audioSource = FindObjectOfType<Canvas> ().GetComponent<AudioSource> ();
		teh = GetComponentInParent<DefaultTrackableEventHandler> ();

		// If no Animation is assigned, the code searches this object, then its children, then its
		// parents.
		if (animatedObject == null) {
			animatedObject = GetComponent<Animation> ();
		}
		if (animatedObject == null) {
			animatedObject = GetComponentInChildren<Animation> ();
		}
		if (animatedObject == null) {
			animatedObject = GetComponentInParent<Animation> ();
		}

		setGameObjectToShow (false);
	}

	void Update () {
		if (teh.isFound && !isShow) {
			isShow = true;
		} else if (!teh.isFound && isShow) {
			isShow = false;
			isClicked = false;
			stopAnimation ();
			setGameObjectToShow (false);
		}
	}

	void OnDisable () {
		isShow = false;
		isClicked = false;
		stopAnimation ();
		setGameObjectToShow (false);
	}

	/// <summary>
	/// Mouse events need the BoxCollider; isClicked allows one run per tracking session unless
	/// enableReclick clears it at the end of the chain.
	/// </summary>
	void OnMouseUp () {
		if (clickToTrigger && !isClicked) {
			isClicked = true;
			playAnimation ();
		}
	}

	public void playAnimation () {
		if (!playing) {
			StartCoroutine (coroutinePlayAnimation ());
		}
	}

	public void stopAnimation () {
		// Stopping the coroutines ends the step chain before the state goes back to the first
		// step.
		StopAllCoroutines ();
		animatedObject.Play ("Idle");
		playing = false;
		if (audioSource != null) {
			audioSource.Stop ();
			audioSource.loop = false;
		}
		index = 0;
	}

	IEnumerator coroutinePlayAnimation () {
		playing = true;
		animatedObject.Play (animationAndSound [index].animationName);
		audioSource.clip = animationAndSound [index].audio;
		audioSource.Play ();

		switch (animationAndSound [index].endAfter) {
		case EndAfter.ANIMATION_FINISH:
			while (animatedObject.IsPlaying (animationAndSound [index].animationName)) {
				yield return null;
			}
			break;
		case EndAfter.AUDIO_FINISH:
		default:
			while (audioSource.isPlaying) {
				// Clearing loop on every frame lets a looping end sound from an earlier run
				// finish, so the wait can end.
				audioSource.loop = false;
				yield return null;
			}
			break;
		}

		// Each step starts the next one as a new coroutine: with 2 steps, index goes 0, then 1,
		// then 2 equals Length and the end stage runs.
		index++;
		if (index < animationAndSound.Length) {
			StartCoroutine (coroutinePlayAnimation ());
		} else {
			setGameObjectToShow (true);
			if (endAnimation != null && endAnimation!=string.Empty) {
				animatedObject.Play (endAnimation);
			}
			if (endAudio != null) {
				audioSource.loop = loopEndAudio;
				audioSource.clip = endAudio;
				audioSource.Play ();
			}
			index = 0;
			playing = false;
			if (enableReclick) {
				isClicked = false;
			}
		}
	}

	void setGameObjectToShow (bool set) {
		for (int i = 0; i < showGameObjectAfterAnimation.Length; i++) {
			if (showGameObjectAfterAnimation[i] != null) {
				showGameObjectAfterAnimation [i].gameObject.SetActive (set);
			}
		}
	}

	/// <summary>
	/// Defines one step that can be edited in the Inspector; endAfter chooses whether the step
	/// waits for its animation or for its sound, and the sound is the fallback for any other value.
	/// </summary>
	[System.Serializable]
	public class AnimationAndSound {
		public string animationName;
		public AudioClip audio;
		public EndAfter endAfter;
	}
}

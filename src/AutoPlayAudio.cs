/*
 * Plays the required AudioSource as 2D sound whenever the object is enabled and stops it when
 * disabled, logging the parent's name each time.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AutoPlayAudio : MonoBehaviour {
	private AudioSource audioSource;

	void Awake(){
		audioSource = GetComponent<AudioSource> ();
		audioSource.playOnAwake = false;
		audioSource.spatialBlend = 0;
	}

	void OnEnable(){
		audioSource.Play ();
		Debug.LogWarning (this.transform.parent.name + "Play");
	}

	void OnDisable(){
		audioSource.Stop ();
		Debug.LogWarning (this.transform.parent.name + "Stop");
	}
}

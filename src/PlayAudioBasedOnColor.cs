/*
 * Plays one of two clips each time the object is re-enabled, chosen by how much of objek's main
 * texture is strongly coloured. On every enable a copy of that texture is made and the previous
 * copy is destroyed, so the scaling done during the test acts on the copy and not on the
 * material's texture. The first enable only prepares the copy and plays nothing.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class PlayAudioBasedOnColor : MonoBehaviour {

	public float treshHold = 0.7f;
	public GameObject objek;
	public AudioClip belumDiwarnai;
	public AudioClip sudahDiwarnai;

	private AudioSource audioSource;
	private Texture2D textureToTest;
	private Texture2D textureResized;
	private float r, g, b;
	private float deltaRG, deltaRB, deltaGB;
	private bool isFirstTime = true;

	void OnEnable () {
		audioSource = GetComponent<AudioSource> ();

		textureToTest = objek.GetComponent<Renderer> ().material.mainTexture as Texture2D;
		if (textureToTest != null) {
			Destroy (textureResized);
			textureResized = Instantiate (textureToTest);
		}
		if (!isFirstTime) {
			playAudio ();
		}
		if (isFirstTime) {
			isFirstTime = false;
		}
	}

	void playAudio () {
		if (getStrength (textureResized) > treshHold) {
			audioSource.clip = sudahDiwarnai;
			audioSource.Play ();
		} else {
			audioSource.clip = belumDiwarnai;
			audioSource.Play ();
		}
		Debug.Log (getStrength (textureResized));
	}

	/// <summary>
	/// Counts pixels where any two channels differ by more than 30 on the 0 to 255 scale, and
	/// returns that count as a fraction of all pixels. A pixel of (200, 100, 100) counts and one of
	/// (200, 180, 170) does not; 8000 counted out of 10000 gives 0.8.
	/// </summary>
	float getStrength (Texture2D tex) {
		float count = 0f;
		float treshdeltaRGB = 30f;

		TextureScale.Point (tex, 128, 128);
		Color32[] c = tex.GetPixels32 ();
		int len = c.Length;
		for (int i = 0; i < len; i++) {
			deltaRG = Mathf.Abs (c [i].r - c [i].g);
			deltaRB = Mathf.Abs (c [i].r - c [i].b);
			deltaGB = Mathf.Abs (c [i].g - c [i].b);

			if (deltaRG > treshdeltaRGB || deltaRB > treshdeltaRGB || deltaGB > treshdeltaRGB) {
				count++;
			}
		}
		count /= len;
		return count;
	}

}

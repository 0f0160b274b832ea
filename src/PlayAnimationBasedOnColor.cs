/*
 * Judges how much of a renderer's texture has been coloured and plays one of two animation lists,
 * the first clip directly and the rest queued behind it.
 */
using UnityEngine;

public class PlayAnimationBasedOnColor : MonoBehaviour {

	public Renderer objek;
	public Animation animatedObjek;
	public string[] belumDiwarnai;
	public string[] sudahDiwarnai;
	public float treshHold = 0.7f;

	private Texture2D textureToTest;
	private Texture2D textureResized;
	private float r, g, b;
	private float deltaRG, deltaRB, deltaGB;

	private bool isFirstTime = true;

	/// <summary>
	/// The first enable only copies the texture; every later enable also plays animations, so
	/// nothing is judged on the initial activation.
	/// </summary>
	void OnEnable () {
		textureToTest = objek.material.mainTexture as Texture2D;
		if (textureToTest != null) {
			// The old copy is destroyed first, so each enable measures a fresh copy of the current
			// main texture.
			Destroy (textureResized);
			textureResized = Instantiate (textureToTest);
		}


		if (!isFirstTime) {
			playAnimation ();
		}
		if (isFirstTime)
		{
			isFirstTime=false;
		}
	}

	void playAnimation () {
		//playcolor sesuai dengan warna default yang belum diberi warna
		if (getStrength (textureResized) > treshHold) {
			animatedObjek.Play (sudahDiwarnai [0]);
			if (sudahDiwarnai.Length > 1) {
				for (int i = 1; i < sudahDiwarnai.Length; i++) {
					animatedObjek.CrossFadeQueued (sudahDiwarnai [i]);
				}
			}
		} else {
			animatedObjek.Play (belumDiwarnai [0]);
			if (belumDiwarnai.Length > 1) {
				for (int i = 1; i < belumDiwarnai.Length; i++) {
					animatedObjek.CrossFadeQueued (belumDiwarnai [i]);
				}
			}
		}

		Debug.Log (getStrength (textureResized));
	}

	float getStrength (Texture2D tex) {
		float value = 0f;
		float tresh = 30f;

		TextureScale.Point (tex, 128, 128);
		Color32[] pixels = tex.GetPixels32 ();


		int len = pixels.Length;
		for (int j = 0; j < len; j++) {
			// persentase pixel yang sudah diberi warna (3 warna RGB mempunyai hasil yang berbeda)
			deltaRG = Mathf.Abs (pixels [j].r - pixels [j].g);
			deltaRB = Mathf.Abs (pixels [j].r - pixels [j].b);
			deltaGB = Mathf.Abs (pixels [j].g - pixels [j].b);

			if (deltaRG > tresh || deltaRB > tresh || deltaGB > tresh) {
				value++;
			}

		}
		value = value / len;
		
		return value;
	}

}

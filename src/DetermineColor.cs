/*
 * Plays one of two sounds depending on whether the object's texture has colour. On click, it
 * averages the red, green and blue values over every pixel of objek's main texture. It then tests
 * whether any channel's average differs from the mean of the three averages by more than 3. The
 * result picks the sound, and the averages are written to the text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetermineColor : MonoBehaviour {

	public GameObject objek;
	public AudioSource belumDiwarnai, sudahDiwarnai;
	Texture2D textureToTest;
	float r, g, b;
	public Text text;

	// Use this for initialization
	void Start () {
	    textureToTest = objek.GetComponent<Renderer>().material.mainTexture as Texture2D;
	}

	void OnMouseDown(){
		// The texture is fetched again on every click, so a material or texture swapped after
		// Start is still tested.
		textureToTest = objek.GetComponent<Renderer>().material.mainTexture as Texture2D;
		cekWarna();
	}
	
	private Color32 averageColor(Texture2D tex)
	{
		// GetPixels32 requires a readable texture, and the cast above yields null when the main
		// texture is not a Texture2D.
		Color32[] colors = tex.GetPixels32();
		int total = colors.Length;
		float r = 0;
		float g = 0;
		float b = 0;
 
		#region for
		for (int i = 0; i < total; i++)
		{
			r += colors[i].r;
			g += colors[i].g;
			b += colors[i].b;
		}
		#endregion
 
		// Sums are kept as floats and truncated to bytes; for example, pixels (255,0,0) and
		// (0,0,0) average to (127,0,0).
		return new Color32((byte)(r / total), (byte)(g / total), (byte)(b / total), 0);
	}

	private void cekWarna(){
		float mean = (averageColor(textureToTest).r + averageColor(textureToTest).g + averageColor(textureToTest).b) / 3f;
		// deviation is only logged and does not affect the choice of sound.
		float deviation = (Mathf.Abs(averageColor(textureToTest).r - mean) + Mathf.Abs(averageColor(textureToTest).g - mean) + Mathf.Abs(averageColor(textureToTest).b - mean));
		// An average of (120,100,100) has a mean of 106.67, and red is 13.33 away, so
		// sudahDiwarnai plays; (100,100,101) has a largest gap of 0.67, so belumDiwarnai plays.
		if(Mathf.Abs(averageColor(textureToTest).r - mean) > 3 || Mathf.Abs(averageColor(textureToTest).g - mean) > 3 || Mathf.Abs(averageColor(textureToTest).b - mean) > 3) {
			sudahDiwarnai.Play();
		}else{
			belumDiwarnai.Play();
		}
		Debug.Log(mean);
		Debug.Log(deviation);
		Debug.Log(averageColor(textureToTest).r + ", " + averageColor(textureToTest).g + ", " + averageColor(textureToTest).b);
		text.text = averageColor(textureToTest).r + ", " + averageColor(textureToTest).g + ", " + averageColor(textureToTest).b;
	}
}

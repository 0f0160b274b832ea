/*
 * Checks whether the texture on objek has been coloured in and reacts with a sound and an
 * animation call. OnEnable copies the object's main texture into textureResized. A click, or any
 * enable after the first, passes that copy to getStrength, which returns the share of pixels that
 * are clearly coloured rather than grey. If the share is above 0.1, sudahDiwarnai plays and senang
 * is called. Otherwise belumDiwarnai plays and sedih is called.
 */
using UnityEngine;

public class DetermineColor1 : MonoBehaviour {
    public GameObject objek;

    public AudioClip belumDiwarnai;
    public AudioClip sudahDiwarnai;
	private AudioSource audioSource;

    /// <summary>
    /// Stays true only through the first OnEnable, so the check never runs on the first enable and
    /// runs on every later one.
    /// </summary>
    private bool isFirstTime = true;


    Texture2D textureToTest;
    Texture2D textureResized;

    float r;
    float g;
    float b;
    float deltaRG;
    float deltaRB;
    float deltaGB;

    private MovingAnimal moveAnimal;

	void OnEnable()
	{
		audioSource = GameObject.Find("SuaraBinatang").GetComponent<AudioSource>();
		
        textureToTest = objek.GetComponent<Renderer>().material.mainTexture as Texture2D;
        moveAnimal = GetComponent<MovingAnimal>();

        if (textureToTest != null)
        {
            // The previous copy is destroyed before a new one is made, so repeated enables do not
            // pile up copies.
            Destroy(textureResized);
            textureResized = Instantiate(textureToTest);
        }

        if (!isFirstTime)
        {
            OnMouseUp();
        }

        if (isFirstTime)
        {
            isFirstTime = false;
        }
	}

	void OnMouseUp()
	{
        // For example, 2000 coloured pixels out of 16384 gives about 0.122, which passes. A NaN
        // share fails the test and takes the else branch.
        if (getStrength(textureResized) > 0.1f)
            {
			 audioSource.clip = sudahDiwarnai;
				if (!audioSource.isPlaying) 
				{
					audioSource.Play ();
				}
                if (moveAnimal != null)
                {
                    moveAnimal.senang();
                }
			}
			else
			{
				audioSource.clip = belumDiwarnai;
				if (!audioSource.isPlaying) 
				{
					audioSource.Play ();
				}

                if (moveAnimal != null)
                {
                    moveAnimal.sedih();
                }
			}

        Debug.Log(getStrength(textureResized));
    }

    /// <summary>
    /// Resizes tex to 128x128 through TextureScale.Point and counts pixels where any two channels
    /// differ by more than 30. For example, (200,120,120) counts because R minus G is 80, while
    /// (100,110,90) does not because its largest gap is 20. The count is divided by the pixel
    /// count, giving a value from 0 to 1.
    /// </summary>
    private float getStrength(Texture2D tex)
    {
        float count = 0f;
        float tolerance = 30f;

		TextureScale.Point(tex, 128, 128);
        Color32[] colors = tex.GetPixels32();
        int pixelCount = colors.Length;

        for (int i = 0; i < pixelCount; i++)
        {
            // The byte channels are promoted to int, so the difference can be negative before
            // Mathf.Abs.
            deltaRG = Mathf.Abs(colors[i].r - colors[i].g);
            deltaRB = Mathf.Abs(colors[i].r - colors[i].b);
            deltaGB = Mathf.Abs(colors[i].g - colors[i].b);

            if (deltaRG > tolerance || deltaRB > tolerance || deltaGB > tolerance)
            {
                count++;
            }
        }
        count /= pixelCount;
        return count;
    }
}

/*
 * Keeps a sound on/off choice in PlayerPrefs under the Sound key: 1 for on, 0 for off, on by
 * default. initialize pauses or resumes AudioListener to match and sets the button image. toggle
 * flips the stored value and reapplies it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSettigs : MonoBehaviour
{
    [SerializeField]
    private Button soundSettingBtn;
    [SerializeField]
    private Sprite turnOnSoundSprite;
    [SerializeField]
    private Sprite turnOffSoundSprite;

    private void Awake()
    {
        assignBtn();
        initialize();
    }

    private void assignBtn()
    {
        if (soundSettingBtn != null)
        {
            soundSettingBtn.onClick.AddListener(toggle);
        }
    }

    private void initialize()
    {
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = true;
            if (soundSettingBtn != null)
            {
                // While muted the button shows the turn-on sprite, offering the opposite action;
                // when sound is on it shows the turn-off sprite.
                soundSettingBtn.GetComponent<Image>().sprite = turnOnSoundSprite;
            }
        }
        else
        {
            AudioListener.pause = false;
            if (soundSettingBtn != null)
            {
                soundSettingBtn.GetComponent<Image>().sprite = turnOffSoundSprite;
            }
        }
    }

    public void toggle()
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        initialize();
    }
}

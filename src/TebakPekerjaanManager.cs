/*
 * Sets up a matching round of pictures and labels. It finds the numbered picture and label
 * children, shuffles which object gets which pair, and gives the picture and label of each pair
 * the same id. It tracks which ids are placed, pictures report placement, and the win popup opens
 * once every id is placed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TebakPekerjaanManager : MonoBehaviour
{
    [System.Serializable]
    public class PekerjaanDanLabel
    {
        public Sprite spritePekerjaan;
        public Sprite spriteLabel;
    }

    [SerializeField]
    private PekerjaanDanLabel[] pekerjaanDanLabel;
    [SerializeField]
    private PopUpManager popUpWin;

    private Image[] gambar;
    private Image[] label;
    private bool[] isOnPosition;

    void Start()
    {
        findObjects();
        initialize();
    }

    void findObjects()
    {
        isOnPosition = new bool[pekerjaanDanLabel.Length];
        gambar = new Image[pekerjaanDanLabel.Length];
        label = new Image[pekerjaanDanLabel.Length];
        for (int i = 0; i < pekerjaanDanLabel.Length; i++)
        {
            // Children must be named Gambar1 to GambarN and Label1 to LabelN, where N is the
            // number of pairs.
            gambar[i] = transform.Find("Gambar" + (i+1)).GetComponent<Image>();
            label[i] = transform.Find("Label"+(i+1)).GetComponent<Image>();
        }
    }

    public void initialize()
    {
        randomize();
        setSpriteAndId();
    }

    void randomize()
    {
        Image gambarTemp;
        int random;

        // Each slot swaps with a random slot from 0 to n-1; with three pictures, i 0 drawing 2
        // puts Gambar3 first, so pair 0 lands on Gambar3.
        for (int i = 0; i < gambar.Length; i++)
        {
            gambarTemp = gambar[i];
            random = Random.RandomRange(0, pekerjaanDanLabel.Length);

            gambar[i] = gambar[random];
            gambar[random] = gambarTemp;
        }

        for (int i = 0; i < label.Length; i++)
        {
            gambarTemp = label[i];
            random = Random.RandomRange(0, label.Length);

            label[i] = label[random];
            label[random] = gambarTemp;
        }
    }

    void setSpriteAndId()
    {
        for (int i = 0; i < pekerjaanDanLabel.Length; i++)
        {
            gambar[i].sprite = pekerjaanDanLabel[i].spritePekerjaan;
            gambar[i].GetComponent<GambarTebakPekerjaan>().setId(i);

            label[i].sprite = pekerjaanDanLabel[i].spriteLabel;
            label[i].GetComponent<LabelTebakPekerjaan>().setId(i);
            // Returns the label to its start position so that a new round begins with nothing
            // placed.
            label[i].GetComponent<LabelTebakPekerjaan>().initialize();

            isOnPosition[i] = false;
        }
    }

    public void setOnPosition(int id, bool set)
    {
        isOnPosition[id] = set;
    }

    public void checkIfGameIsOver()
    {
        // Pictures call this on every physics step while matched; setting an already active popup
        // active again does not fire its OnEnable, so the bounce-in plays once per opening.
        if (isGameOver())
        {
            popUpWin.setContentToShow(0);
            popUpWin.gameObject.SetActive(true);
        }
    }

    bool isGameOver()
    {
        bool _isGameOver = true;

        for (int i = 0; i < isOnPosition.Length; i++)
        {
            if (!isOnPosition[i])
            {
                _isGameOver = false;
                break;
            }
        }

        return _isGameOver;
    }
}

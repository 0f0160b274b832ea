/*
 * Keeps one in-place flag for each puzzle piece found among its children, resets the pieces, and
 * opens the win popup once every flag is set.
 */
using UnityEngine;

public class SusunGambarManager : MonoBehaviour
{
    [SerializeField]
    private Vuforia.DefaultTrackableEventHandler marker;
    [SerializeField]
    private PopUpManager popUpWin;

    bool[] isInPosition;
    GambarSusunGambar[] gambar;

    bool isShow = true;

    void Start()
    {
        gambar = GetComponentsInChildren<GambarSusunGambar>();
        initialize();
    }

    void Update()
    {
        if (marker.isFound)
        {
            if (!isShow)
            {
                isShow = true;
            }
        }
        else
        {
            if (isShow)
            {
                isShow = false;
            }
        }
    }

    public void initialize()
    {
        // Both child lookups must find the same pieces, because gambar from Start is indexed with
        // this array's length.
        isInPosition = new bool[GetComponentsInChildren<GambarSusunGambar>().Length];
        for (int i = 0; i < isInPosition.Length; i++)
        {
            isInPosition[i] = false;
            gambar[i].randomizePosition();
        }
    }

    bool isDone()
    {
        bool _done = true;

        // Stops at the first unset slot; with no pieces the loop never runs and the puzzle counts
        // as done.
        for(int i = 0; i < isInPosition.Length; i++)
        {
            if (isInPosition[i] == false)
            {
                _done = false;
                break;
            }
        }

        return _done;
    }

    public void setInPosition(int id, bool set)
    {
        isInPosition[id] = set;
    }

    public void chekcIfGameIsOver()
    {
        if (isDone())
        {
            // Content 0 is chosen before activation because the popup's OnEnable shows the popup
            // straight away.
            popUpWin.setContentToShow(0);
            popUpWin.gameObject.SetActive(true);
        }
    }
}

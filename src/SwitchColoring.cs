/*
 * A button that flips between two sets of objects, showing either the coloring set or the
 * non-coloring set and swapping its own sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Button))]
public class SwitchColoring : MonoBehaviour
{
    [SerializeField]
    private GameObject[] coloring;
    [SerializeField]
    private GameObject[] nonColoring;
    [SerializeField]
    private Sprite coloringSprite;
    [SerializeField]
    private Sprite nonColoringSprite;

    /// <summary>
    /// Tracks which set is showing; switchColoring reads this flag and inverts it on every call.
    /// </summary>
    bool isColoring = true;

    void Start()
    {
        // isColoring starts true, so this delayed call flips into the non-coloring state about 0.1
        // seconds after start; each click then toggles back and forth.
        Invoke("switchColoring", 0.1f);
        GetComponent<Button>().onClick.AddListener(switchColoring);
    }

    public void switchColoring()
    {
        if (!isColoring)
        {
            isColoring = true;
            for (int i = 0; i < coloring.Length; i++)
            {
                coloring[i].gameObject.SetActive(true);
            }

            for (int i = 0; i < nonColoring.Length; i++)
            {
                nonColoring[i].gameObject.SetActive(false);
            }

            GetComponent<Image>().sprite = coloringSprite;
        }
        else
        {
            isColoring = false;
            for (int i = 0; i < coloring.Length; i++)
            {
                coloring[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < nonColoring.Length; i++)
            {
                nonColoring[i].gameObject.SetActive(true);
            }

            GetComponent<Image>().sprite = nonColoringSprite;
        }
    }
}

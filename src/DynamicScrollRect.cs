/*
 * Lays out the scrollableContents items in a horizontal row inside this RectTransform at Start. It
 * anchors this rect and every item to the left middle and moves all items onto the first item's
 * world position. It then shifts each later item to the right and widens this rect to cover the
 * row plus 200 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicScrollRect : MonoBehaviour {

    public RectTransform[] scrollableContents;
    public bool loadContentFromInternet;

    void Start()
    {
        findObject();
        initialize();
    }

    private void findObject()
    {
        if (loadContentFromInternet)
        {
        }
    }

    private void initialize()
    {
        setAnchorAndPivote();
        for (int a = 0; a < scrollableContents.Length; a++)
        {
            // The width is overwritten on each pass, so only the last item sets it: three items
            // 300 wide give (300+50)*3 = 1050, which becomes 1250 after the extra 200.
            GetComponent<RectTransform>().sizeDelta = new Vector2((scrollableContents[a].GetComponent<RectTransform>().sizeDelta.x + 50) * (a + 1) , GetComponent<RectTransform>().sizeDelta.y);
            if (a > 0)
                scrollableContents[a].GetComponent<RectTransform>().anchoredPosition += new Vector2((scrollableContents[a - 1].GetComponent<RectTransform>().sizeDelta.x + 50) * a, 0);
        }
        GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta + new Vector2(200, 0);
    }

    /// <summary>
    /// Can also be run from the Inspector context menu; it needs at least one item because it reads
    /// index 0.
    /// </summary>
    [ContextMenu("Set Anchor And Pivot")]
    private void setAnchorAndPivote()
    {
        Vector2 leftMiddle = new Vector2(0, 0.5f);
        GetComponent<RectTransform>().anchorMin = leftMiddle;
        GetComponent<RectTransform>().anchorMax = leftMiddle;
        GetComponent<RectTransform>().pivot = leftMiddle;
        // This is a world position; converting it to Vector2 drops z, which then becomes 0 for
        // every item.
        Vector2 points = scrollableContents[0].transform.position;

        for (int a = 0; a < scrollableContents.Length; a++)
        {
            scrollableContents[a].GetComponent<RectTransform>().anchorMin = leftMiddle;
            scrollableContents[a].GetComponent<RectTransform>().anchorMax = leftMiddle;
            scrollableContents[a].transform.position = points;
        }
    }

}

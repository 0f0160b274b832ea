/*
 * A draggable puzzle piece that tells its parent SusunGambarManager whether the piece it pairs
 * with sits upright against it. A press followed by a drag moves the piece under the pointer. A
 * second press within 0.2 seconds of a press turns the piece a quarter turn instead. Releasing the
 * piece asks the manager to check every slot, and the manager opens the win popup if all are set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

[RequireComponent (typeof(BoxCollider2D))]
[RequireComponent (typeof(Rigidbody2D))]
public class GambarSusunGambar : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler
{
    [SerializeField]
    private int id;
    /// <summary>
    /// Index of the manager's slot that this piece sets; it must be below the number of pieces,
    /// because the manager sizes its array by that count.
    /// </summary>
    [SerializeField]
    private int pairId;

    private float[] randomAngle =  new float[] { 0, 90, 180, 270 };

    private SusunGambarManager manager;
    private bool tapToRotate = false;
    private Vector3 offset;

    void Start()
    {
        manager = GetComponentInParent<SusunGambarManager>();
    }

    public void randomizePosition()
    {
        float x = 0;
        float y = 0;
        // Puts the piece at its anchor origin and gives it one of four right-angle turns;
        // Random.Range with int bounds picks an index from 0 to 3.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        transform.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, randomAngle[Random.Range(0, randomAngle.Length)]);
    }

    /// <summary>
    /// While touching the piece whose id equals pairId, this piece marks slot pairId as in place if
    /// that piece stands upright, and clears it if that piece is turned. Leaving that piece clears
    /// the same slot.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.GetComponent<GambarSusunGambar>().id == pairId)
        {
            // DeltaAngle folds the angle into -180..180, so 359.5 becomes 0.5 and counts as
            // upright, while 90 does not.
            manager.setInPosition(pairId, Mathf.Abs(Mathf.DeltaAngle(col.transform.localEulerAngles.z, 0f)) < 1f);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.GetComponent<GambarSusunGambar>().id == pairId)
        {
            if (col.transform.localRotation.z < 90f)
            {
                manager.setInPosition(pairId, false);
            }
        }
    }

    //Drag Method
    public void OnPointerDown(PointerEventData eventData)
    {
        offset = Input.mousePosition - transform.position;

        OnDrag(eventData);

        if (tapToRotate)
            rotate90();
        else
            StartCoroutine(coroutineCountDownRotate());
                
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        manager.chekcIfGameIsOver();
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition - offset;
    }

    void rotate90()
    {
        transform.localEulerAngles -= new Vector3(0, 0, 90f);
    }

    IEnumerator coroutineCountDownRotate()
    {
        float _timer = 0.2f;
        // Keeps tapToRotate set for 0.2 seconds of frame time; a press during that window rotates
        // the piece and starts no new countdown.
        while(_timer > 0)
        {
            _timer -= Time.deltaTime;
            tapToRotate = true;
            yield return null;
        }

        tapToRotate = false;
    }
}

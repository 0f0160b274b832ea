/*
 * A draggable label that remembers its start position so that a new round can put it back, and
 * that hides its id while it is held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent (typeof(BoxCollider2D))]
[RequireComponent (typeof(Rigidbody2D))]
public class LabelTebakPekerjaan : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler
{
    private int id;
    private bool isDragged;

    private Vector3 offset;
    private Vector3 defaultPos;

    void Awake()
    {
        defaultPos = transform.localPosition;
    }

    public void initialize()
    {
        transform.localPosition = defaultPos;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition - offset;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDragged = true;
        // Stores the pointer's offset from the label so that dragging keeps the grabbed point
        // under the pointer instead of snapping the label's centre to it.
        offset = Input.mousePosition - transform.position;

        OnDrag(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDragged = false;
    }

    public void setId(int _id)
    {
        id = _id;
    }

    public int getId()
    {
        if (!isDragged)
        {
            return id;
        }
        else
        {
            // 99 lies outside the ids 0 to n-1 that the manager assigns, so no picture matches a
            // held label.
            return 99;
        }
    }
}

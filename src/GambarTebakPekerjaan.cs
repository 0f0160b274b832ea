/*
 * A picture that, while a label with its id rests on it, marks that id as placed in
 * TebakPekerjaanManager and asks whether the round is won; when such a label leaves, the mark is
 * cleared.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider2D))]
public class GambarTebakPekerjaan : MonoBehaviour
{
    private int id;
    private TebakPekerjaanManager manager;

    void Start()
    {
        manager = GetComponentInParent<TebakPekerjaanManager>();
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.GetComponent<LabelTebakPekerjaan>() != null)
        {
            // A label reports 99 while it is being dragged, so a match only counts after the label
            // is released.
            if (col.GetComponent<LabelTebakPekerjaan>().getId() == id)
            {
                manager.setOnPosition(id, true);
                manager.checkIfGameIsOver();
            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.GetComponent<LabelTebakPekerjaan>() != null)
        {
            if (col.GetComponent<LabelTebakPekerjaan>().getId() == id)
            {
                manager.setOnPosition(id, false);
            }
        }
    }

    public void setId(int _id)
    {
        id = _id;
    }
    public int getId()
    {
        return id;
    }
}

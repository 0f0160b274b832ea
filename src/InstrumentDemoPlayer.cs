/*
 * Clicking this object plays its named clip through the scene's demo manager, and disabling the
 * object stops that clip.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class InstrumentDemoPlayer : MonoBehaviour
{
    [SerializeField]
    private string instrumentName;

    private InstrumentDemoManager manager;

    void Start()
    {
        manager = FindObjectOfType<InstrumentDemoManager>();
    }

    void OnMouseUp()
    {
        manager.playInstrument(instrumentName);
    }

    void OnDisable()
    {
        // Null if no manager was found or Start never ran.
        if (manager != null)
        {
            manager.stopInstrument(instrumentName);
        }
    }


}

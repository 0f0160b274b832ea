/*
 * Marks a character as busy with one instrument, where an empty name means free. Disabling the
 * character stops its instrument and frees it.
 */
using UnityEngine;

/// <summary>
/// The Rigidbody lets this collider raise trigger events when it meets instrument colliders.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class InstrumentPlayer : MonoBehaviour
{
    private InstrumentManager manager;
    private string instrumentName = string.Empty;
	void Start ()
    {
        manager = FindObjectOfType<InstrumentManager>();
	}

    void OnDisable()
    {
        if (instrumentName != string.Empty)
        {
            if (manager != null)
            {
                manager.stopInstrument(instrumentName);
            }
            instrumentName = string.Empty;
        }
    }

    public void setInstrument(string _instrumentName)
    {
        instrumentName = _instrumentName;
    }

    public string getInstrumentName()
    {
        return instrumentName;
    }
}

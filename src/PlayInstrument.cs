/*
 * Seats a free character that enters this trigger at the instrument and starts it playing. The
 * animation fades into the preparing clip, the audio waits for that clip's length, and the main
 * clip is queued behind it, so the sound and the playing motion start together. For a name Drum, a
 * 2 s DrumPreparing clip delays the audio by 2 s.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class PlayInstrument : MonoBehaviour
{
    [SerializeField]
    private string instrumentName;
    [SerializeField]
    private Transform playerPosition;

    private InstrumentManager manager;
    private ClickToMoveManager moveManager;

    void Start()
    {
        manager = FindObjectOfType<InstrumentManager>();
        moveManager = FindObjectOfType<ClickToMoveManager>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponentInChildren<Animation>() != null)
        {
            if (col.GetComponent<InstrumentPlayer>() != null)
            {
                if (col.GetComponent<InstrumentPlayer>().getInstrumentName() == string.Empty)
                {
                    moveManager.stopMoveAndRemoveCurrent();
                    if (playerPosition != null)
                    {
                        // Snaps to the seat on the ground plane and keeps only the yaw; local
                        // pitch and roll are zeroed too.
                        col.transform.position = new Vector3(playerPosition.transform.position.x, 0, playerPosition.transform.position.z);
                        col.transform.eulerAngles = new Vector3(0, playerPosition.transform.eulerAngles.y, 0);
                        col.transform.localEulerAngles = new Vector3(0, col.transform.localEulerAngles.y, 0);
                    }
                    col.GetComponentInChildren<Animation>().CrossFade(instrumentName + "Preparing");
                    manager.playInstrument(instrumentName, col.GetComponentInChildren<Animation>().GetClip(instrumentName + "Preparing").length);
                    col.GetComponentInChildren<Animation>().CrossFadeQueued(instrumentName);
                    // Marking the character busy stops later triggers from seating it again.
                    col.GetComponent<InstrumentPlayer>().setInstrument(instrumentName);
                }
            }
        }
    }
}

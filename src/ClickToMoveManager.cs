using UnityEngine;

public class ClickToMoveManager : MonoBehaviour {

	[SerializeField]
	private float speed = 1f;

	private InstrumentPlayer current;
	private Vector3 target;
	private bool moving;

	void Update () {
		if (Input.GetMouseButtonUp (0)) {
			RaycastHit hit;
			if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit)) {
				InstrumentPlayer player = hit.collider.GetComponentInParent<InstrumentPlayer> ();
				if (player != null) {
					current = player;
					moving = false;
				} else if (current != null) {
					target = new Vector3 (hit.point.x, current.transform.position.y, hit.point.z);
					moving = true;
				}
			}
		}
		if (moving && current != null) {
			if (Vector3.Distance (current.transform.position, target) > 0.001f) {
				current.transform.LookAt (target);
				current.transform.position = Vector3.MoveTowards (current.transform.position, target, speed * Time.deltaTime);
			} else {
				moving = false;
			}
		}
	}

	public void stopMoveAndRemoveCurrent () {
		moving = false;
		current = null;
	}
}

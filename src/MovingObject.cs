/*
 * Hands this object to the joystick Controller while its Vuforia target is tracked. It puts the
 * object back to its starting local position and rotation when tracking is lost or the object is
 * disabled.
 */
using UnityEngine;
using Vuforia;

public class MovingObject : MonoBehaviour {
	public float speed;
	public Controller controller;
	private DefaultTrackableEventHandler teh;
	public string animasiJalan;
	public string animasiIdle;
	private bool isShow;
	private Vector3 defaultPos;
	private Vector3 defaultEuelrAngle;

	void Start()
	{
		findObject ();
		defaultPos = transform.localPosition;
		defaultEuelrAngle = transform.localEulerAngles;
	}

	void Update(){
		if (teh != null) {
			// isShow makes each change of tracking state act only on the frame it happens.
			if (teh.isFound && !isShow) {
				controller.setMovingObject (gameObject);
				controller.setSpeed (speed);
				controller.setIdleAnimation (animasiIdle);
				controller.setMoveAnimation(animasiJalan);
				isShow = true;
			} else if (!teh.isFound && isShow) {
				transform.localPosition = defaultPos;
				transform.localEulerAngles = defaultEuelrAngle;
				isShow = false;
			}
		}
	}

	void OnDisable()
	{
		isShow = false;
		transform.localPosition = defaultPos;
		transform.localEulerAngles = defaultEuelrAngle;
	}

	/// <summary>
	/// Looks for the tracking handler on this object, then its parents, its children and finally
	/// its siblings' subtrees. The Controller is taken from the object named Canvas only when none
	/// was assigned.
	/// </summary>
	void findObject(){
		teh = GetComponent<DefaultTrackableEventHandler> ();
		if (teh == null) {
			teh = GetComponentInParent<DefaultTrackableEventHandler> ();
		}
		if (teh == null) {
			teh = GetComponentInChildren<DefaultTrackableEventHandler> ();
		}
		if (teh == null) {
			teh = transform.parent.GetComponentInChildren<DefaultTrackableEventHandler> ();
		}
		if (controller == null && GameObject.Find("Canvas").GetComponentInChildren<Controller>() != null) {
			controller = GameObject.Find ("Canvas").GetComponentInChildren<Controller> ();
		}
	}

}

/*
 * Turns presses and drags on a UI image into a virtual joystick that walks a separately assigned
 * object across its local X–Z plane. OnDrag turns the pointer into inputVector, clamped to length
 * 0.6, and moves the child knob to match. OnPointerDown also starts the per-frame move coroutine,
 * which picks a horizontal, vertical or diagonal step. OnPointerUp zeroes the input and stops it.
 * The moving object, speed and animation names arrive through the setters and must be set before a
 * press.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Controller : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler {
	private Image bgController;
	private Image analog;
	private float magnitudeLimit=0.6f;
	private float speed;
	private Vector3 inputVector;
	/// <summary>
	/// Reciprocal of magnitudeLimit, set in Start; dividing a unit vector by it (1 / 0.6 ≈ 1.667)
	/// yields length 0.6.
	/// </summary>
	private float normalizeDivider;
	/// <summary>
	/// Guards OnEnable, which runs before Start on first activation, when analog has not been
	/// looked up yet.
	/// </summary>
	private bool isFirstTime=true;
	private GameObject movingObject;
	private Animation animation;
	private string moveAnimation;
	private string idleAnimation;

	void Start(){
		findObject ();
		normalizeDivider = 1 / magnitudeLimit;
		isFirstTime = false;
	}

	void OnEnable ()
	{	
		// On later re-enables the joystick is re-centred so no stale input remains.
		if (!isFirstTime) {
			inputVector = Vector3.zero;
			analog.rectTransform.anchoredPosition = Vector3.zero;
		}
	}

	private void findObject(){
		bgController = GetComponent<Image> ();
		analog = transform.GetChild (0).GetComponent<Image> ();
	}

	public virtual void OnPointerDown(PointerEventData p)
	{
		OnDrag (p);
		StartCoroutine ("move");
		playAnimation (moveAnimation);
	}

	public virtual void OnPointerUp(PointerEventData p)
	{
		inputVector = Vector3.zero;
		analog.rectTransform.anchoredPosition = Vector3.zero;
		StopCoroutine ("move");
		playAnimation (idleAnimation);
	}

	public virtual void OnDrag(PointerEventData p)
	{
		Vector2 pos;
		// Converts the screen point into bgController's local space, measured from its pivot; if
		// the point can't be mapped, the previous input is kept.
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle (bgController.rectTransform, p.position, p.pressEventCamera, out pos)) {
			pos.x = (pos.x / bgController.rectTransform.sizeDelta.x);
			pos.y = (pos.y / bgController.rectTransform.sizeDelta.y);

			// Dividing by the size and then doubling maps a half-width offset to 1. On a 200-wide
			// pad, local x 50 gives 0.5, which is kept; local x 150 gives 1.5, which is scaled
			// back to 0.6.
			inputVector = new Vector3 (pos.x * 2, 0, pos.y * 2);
			inputVector = (inputVector.magnitude > magnitudeLimit) ? inputVector.normalized / normalizeDivider : inputVector;

			// The knob sits a third of the pad size out per unit of input, so the 0.6 limit puts
			// it 40 units out on a 200-wide pad.
			analog.rectTransform.anchoredPosition = new Vector3 (inputVector.x * bgController.rectTransform.sizeDelta.x / 3, inputVector.z * bgController.rectTransform.sizeDelta.y / 3);
		}
	}

	private void moveHorizontal(){
		if (inputVector.x > 0) {
			// RotateTowards turns at most speed*100 degrees per frame, not scaled by time, towards
			// yaw 90; the step along x is speed times localScale.x per second.
			movingObject.transform.localRotation = Quaternion.RotateTowards(movingObject.transform.localRotation , Quaternion.Euler(new Vector3(0,90,0)), speed * 100);
			movingObject.transform.localPosition = new Vector3 (movingObject.transform.localPosition.x + speed * movingObject.transform.localScale.x * Time.deltaTime, movingObject.transform.localPosition.y, movingObject.transform.localPosition.z);
		} else if (inputVector.x < 0) {
			movingObject.transform.localRotation = Quaternion.RotateTowards(movingObject.transform.localRotation , Quaternion.Euler(new Vector3(0,270,0)), speed * 100);
			movingObject.transform.localPosition = new Vector3 (movingObject.transform.localPosition.x - speed * movingObject.transform.localScale.x * Time.deltaTime, movingObject.transform.localPosition.y, movingObject.transform.localPosition.z);
		}
		Debug.LogWarning("Horizontal");
	}

	private void moveVertical(){
		if (inputVector.z > 0) {
			movingObject.transform.localRotation = Quaternion.RotateTowards(movingObject.transform.localRotation , Quaternion.Euler(new Vector3(0,0,0)), speed * 100);
			movingObject.transform.localPosition = new Vector3 (movingObject.transform.localPosition.x, movingObject.transform.localPosition.y, movingObject.transform.localPosition.z + speed * movingObject.transform.localScale.x * Time.deltaTime);
		} else if (inputVector.z < 0) {
			movingObject.transform.localRotation = Quaternion.RotateTowards(movingObject.transform.localRotation , Quaternion.Euler(new Vector3(0,180,0)), speed * 100);
			movingObject.transform.localPosition = new Vector3 (movingObject.transform.localPosition.x, movingObject.transform.localPosition.y, movingObject.transform.localPosition.z - speed * movingObject.transform.localScale.x * Time.deltaTime);
		}
		Debug.LogWarning("Vertical");
	}

	private void moveDiagonal(){
		// Each quadrant faces the yaw halfway between its axes and steps the full amount along
		// both x and z. When either component is exactly zero, no branch matches and nothing
		// moves.
		if (inputVector.x > 0 && inputVector.z > 0) {
			movingObject.transform.localRotation = Quaternion.RotateTowards(movingObject.transform.localRotation , Quaternion.Euler(new Vector3(0,45,0)), speed * 100);
			movingObject.transform.localPosition = new Vector3 (movingObject.transform.localPosition.x + speed * movingObject.transform.localScale.x * Time.deltaTime, movingObject.transform.localPosition.y,  movingObject.transform.localPosition.z + speed * movingObject.transform.localScale.x * Time.deltaTime);
		} else if (inputVector.x > 0 && inputVector.z < 0) {
			movingObject.transform.localRotation = Quaternion.RotateTowards(movingObject.transform.localRotation , Quaternion.Euler(new Vector3(0,135,0)), speed * 100);
			movingObject.transform.localPosition = new Vector3 (movingObject.transform.localPosition.x + speed * movingObject.transform.localScale.x * Time.deltaTime, movingObject.transform.localPosition.y,  movingObject.transform.localPosition.z - speed * movingObject.transform.localScale.x * Time.deltaTime);
		} else if (inputVector.x < 0 && inputVector.z > 0) {
			movingObject.transform.localRotation = Quaternion.RotateTowards(movingObject.transform.localRotation , Quaternion.Euler(new Vector3(0,315,0)), speed * 100);
			movingObject.transform.localPosition = new Vector3 (movingObject.transform.localPosition.x - speed * movingObject.transform.localScale.x * Time.deltaTime, movingObject.transform.localPosition.y,  movingObject.transform.localPosition.z + speed * movingObject.transform.localScale.x * Time.deltaTime);
		} 

		else if (inputVector.x < 0 && inputVector.z < 0) {
			movingObject.transform.localRotation = Quaternion.RotateTowards(movingObject.transform.localRotation , Quaternion.Euler(new Vector3(0,225,0)), speed * 100);
			movingObject.transform.localPosition = new Vector3 (movingObject.transform.localPosition.x - speed * movingObject.transform.localScale.x * Time.deltaTime, movingObject.transform.localPosition.y,  movingObject.transform.localPosition.z - speed * movingObject.transform.localScale.x * Time.deltaTime);
		} 
	}

	IEnumerator move(){
		while (true) {
			// A direction counts as straight only when it dominates and the other component stays
			// under 0.2. Example: (0.5, 0.1) moves horizontally, (0.1, 0.5) vertically, and (0.4,
			// 0.3) or equal components fall through to diagonal.
			if (Mathf.Abs (inputVector.x) > Mathf.Abs (inputVector.z) && Mathf.Abs (inputVector.z) < 0.2) {
				moveHorizontal ();
			} else if (Mathf.Abs (inputVector.x) < Mathf.Abs (inputVector.z) && Mathf.Abs (inputVector.x) < 0.2) {
				moveVertical ();
			} else {
				moveDiagonal ();
			}

			Debug.LogWarning ("move");
			yield return null;
		}
	}

	void playAnimation(string animationName){
		// Without an Animation on the moving object or a clip of that name, only the log runs.
		if(animation!=null && animation.GetClip (animationName) != null){
			animation.CrossFade (animationName);
		}
		else{
			
		}
		Debug.Log (animationName);
	}

	public void setMovingObject(GameObject g){
		movingObject = g;
		if (movingObject != null) {
			// Searches the object and its children; a null argument leaves the previous Animation
			// in place.
			animation = movingObject.GetComponentInChildren<Animation> ();
		}
	}

	public void setSpeed(float s){
		speed = s;
	}

	public void setMoveAnimation(string a){
		this.moveAnimation = a;
	}

	public void setIdleAnimation(string a){
		this.idleAnimation = a;
	}
}

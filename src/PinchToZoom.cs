/*
 * Scales the object with a two-finger pinch while its Vuforia target is tracked, keeping the scale
 * between its starting size and minMaxScale times that. With clickToEnable set, pinching works
 * only after the object's collider has been clicked since it was last disabled.
 */
using UnityEngine;
using Vuforia;

[RequireComponent(typeof(BoxCollider))]
public class PinchToZoom : MonoBehaviour {
	private DefaultTrackableEventHandler teh;
	[SerializeField] private int minMaxScale=3;
	[SerializeField] private bool clickToEnable=false;
	private float initialFingerDistance;
	private float currentFingerDistance;
	private bool isReady=false;
	private bool isShow;
	private bool isClicked = false;
	private Vector3 defaultScale;

	void Start(){
		defaultScale = transform.localScale;
		teh = GetComponent<DefaultTrackableEventHandler>();
		if(teh==null){
			teh=GetComponentInParent<DefaultTrackableEventHandler>();
		}
		if(teh==null){
			teh=GetComponentInChildren<DefaultTrackableEventHandler>();
		}
		if(teh==null){
			teh = this.transform.parent.GetComponentInChildren<DefaultTrackableEventHandler>();
		}
	}

	void FixedUpdate(){
		if (teh.isFound) {
			isShow = true;
			zoom ();
		}
		if (!teh.isFound && isShow) {
			isShow = false;
		}
	}

	void OnDisable(){
		isClicked = false;
	}

	void OnMouseUp()
	{
		isClicked = true;
	}

	void zoom(){
		if (Input.touchCount == 2 && !isReady) {
			isReady = true;
			// The distance is captured when a second finger lands and is dropped when the touch
			// count leaves two.
			initialFingerDistance = Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
		} else if (Input.touchCount != 2 && isReady) {
			isReady = false;
			initialFingerDistance = 0;
		}

		if (clickToEnable && !isClicked) {
			isReady = false;
		}

		if (isReady) {
			currentFingerDistance = Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
			if(currentFingerDistance!=initialFingerDistance){
				// Each axis grows by the change in finger distance over 100, so spreading from 200
				// to 260 pixels adds 0.6. Only x is checked for the clamp. The baseline then
				// moves, so the next frame applies just the further change.
				transform.localScale += new Vector3 ((currentFingerDistance - initialFingerDistance) / 100, (currentFingerDistance - initialFingerDistance) / 100, (currentFingerDistance - initialFingerDistance) / 100);
				if (transform.localScale.x > defaultScale.x * minMaxScale) {
					transform.localScale = defaultScale * minMaxScale;
				} 
				if (transform.localScale.x < defaultScale.x) {
					transform.localScale = defaultScale;
				}
				initialFingerDistance = currentFingerDistance;
			}
		}
	}
}

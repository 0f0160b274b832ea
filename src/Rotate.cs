/*
 * Rotates the object when it is dragged on its collider: about Y for horizontal drags and about X
 * for vertical ones, depending on which flags are set.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Rotate : MonoBehaviour {
	public bool rotateX;
	public bool rotateY;
	private Vector3 initialMousePos;
	private Vector3 mousePos;
	private Vector3 defaultRotation;
	float deltaX;
	float deltaY;

	void Start(){
		defaultRotation = transform.localEulerAngles;
	}

	void OnMouseDown(){
		initialMousePos = Input.mousePosition;
	}

	void OnMouseUp(){
		initialMousePos = Vector3.zero;
	}

	void OnMouseDrag(){
		mousePos = Input.mousePosition;
		// Skipped with two or more touches so a pinch does not rotate. Both branches subtract the
		// drag delta; moving right 10 pixels lowers the Y angle by 10. The start point is advanced
		// on each call.
		if (Input.touchCount < 2) {
			if (rotateY) {
				if (initialMousePos.x < mousePos.x) {
					transform.localEulerAngles -= new Vector3 (0, mousePos.x - initialMousePos.x, 0);
				}else{
					transform.localEulerAngles += new Vector3 (0, initialMousePos.x - mousePos.x, 0);
				}
			}
			if (rotateX) {
					if (initialMousePos.y < mousePos.y) {
						transform.localEulerAngles -= new Vector3 (mousePos.y - initialMousePos.y, 0, 0);
					} else {
						transform.localEulerAngles += new Vector3 (initialMousePos.y - mousePos.y, 0, 0);
					}
				
			}
		}
		initialMousePos = mousePos;
	}

}

/*
 * Shows the listed objects while the sibling tracking handler reports its target found, and hides
 * them when the target is lost.
 */
using UnityEngine;
using Vuforia;

public class HideObjectWhenNotFound : MonoBehaviour {

	[SerializeField]
	private GameObject[] objectToHide;
	private DefaultTrackableEventHandler teh;
	private bool isShow = true;

	void Start () {
		teh = GetComponent<DefaultTrackableEventHandler>();
	}

	/// <summary>
	/// isShow makes SetActive run only when the state changes, not every frame.
	/// </summary>
	void Update () {
		if (teh.isFound && !isShow) {
			isShow = true;
			setActive (isShow);
		} else if(!teh.isFound && isShow){
			isShow = false;
			setActive (isShow);
		}
	}

	void setActive (bool b) {
		for (int i = 0; i < objectToHide.Length; i++) {
			objectToHide [i].gameObject.SetActive (b);
		}
	}

}

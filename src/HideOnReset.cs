/*
 * Deactivates every object listed in hideOnResetObject when the Button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideOnReset : MonoBehaviour {
	public GameObject[] hideOnResetObject;

	void Start(){
		GetComponent<Button> ().onClick.AddListener (delegate {
			hide();
		});
	}

	void hide(){
		for (int i = 0; i < hideOnResetObject.Length; i++) {
			hideOnResetObject[i].gameObject.SetActive(false);
		}
	}
}

/*
 * Alternates the Image between two sprites in an endless Invoke loop: buka stays for
 * delaySebelumTutup, then tutup stays for delaySebelumBuka.
 */
using UnityEngine;
using UnityEngine.UI;

public class Kedip : MonoBehaviour {

	public Sprite buka;
	public Sprite tutup;

	public float delaySebelumBuka;
	public float delaySebelumTutup;

	void Start () {
		bukaMata ();
	}
	
	void tutupMata () {
		GetComponent<Image> ().sprite = tutup;
		Invoke ("bukaMata", delaySebelumBuka);
	}

	void bukaMata () {
		GetComponent<Image> ().sprite = buka;
		Invoke ("tutupMata", delaySebelumTutup);
	}

}

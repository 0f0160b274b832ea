/*
 * Scales this object in fixed steps through two buttons. The buttons slide in while its Vuforia
 * target is tracked and slide out when it is lost. Disabling the object restores its starting
 * scale.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class Zoom : MonoBehaviour {
	public Button zoomInBtn;
	public Button zoomOutBtn;

	private Transform zoomObject;
	private Vector3 defaultScale;
	private float totalZoom;
	private float currentZoom;
	private float increment;
	private bool isShow;
	private DefaultTrackableEventHandler teh;
	private bool isFirstTime=true;

	void Start () {
		findObject ();
		assignBtn ();
		// findObject must run first, since initialState reads zoomObject.
		initialState ();
	}

	void OnDisable()
	{
		isShow = false;
		currentZoom = defaultScale.x;
		if(zoomObject!=null){
			zoomObject.localScale = defaultScale;
		}	
		isFirstTime = false;
	}

	void Update () {
		if (teh != null) {
			// isShow makes each tracking change act once; both buttons need CanvasGroup and
			// CanvasAnimation components.
			if (teh.isFound && !isShow) {
				zoomInBtn.interactable = true;
				zoomOutBtn.interactable = true;
				zoomInBtn.gameObject.SetActive (true);
				zoomInBtn.GetComponent<CanvasGroup> ().alpha = 1;
				zoomInBtn.GetComponent<CanvasAnimation>().slideIn(Posisi.KIRI);
				zoomOutBtn.gameObject.SetActive (true);
				zoomOutBtn.GetComponent<CanvasGroup> ().alpha = 1;
				zoomOutBtn.GetComponent<CanvasAnimation>().slideIn(Posisi.KIRI);
				isShow = true;
			} else if (!teh.isFound && isShow) {
				zoomInBtn.interactable = false;
				zoomOutBtn.interactable = false;
				if (zoomInBtn.gameObject.activeSelf) {
					zoomInBtn.GetComponent<CanvasAnimation> ().slideOut (Posisi.KIRI);
				}
				if (zoomOutBtn.gameObject.activeSelf) {
					zoomOutBtn.GetComponent<CanvasAnimation> ().slideOut (Posisi.KIRI);
				}
				isShow = false;
			}
		}
	}

	void findObject() {
		zoomObject = transform;
		if (teh == null && GetComponentInParent<DefaultTrackableEventHandler> () != null) {
			teh = GetComponentInParent<DefaultTrackableEventHandler> ();
		}
	}

	void initialState(){
		defaultScale = zoomObject.localScale;
		currentZoom = defaultScale.x;
		// With a starting scale of 1, the ceiling is 2 and each step is 0.2.
		totalZoom = defaultScale.x*2;
		increment = (totalZoom - currentZoom) / 5;
	}

	void assignBtn(){
		zoomInBtn.GetComponent<Button> ().onClick.AddListener (delegate {
			// Clicks count only while the target is tracked; zooming in stops once currentZoom
			// reaches totalZoom.
			if(currentZoom<totalZoom && teh.isFound){
				currentZoom += increment;
				Debug.LogWarning(currentZoom);
				zoom(currentZoom);
			}
		});

		zoomOutBtn.GetComponent<Button> ().onClick.AddListener (delegate {
			// The floor is half the starting scale and is checked before stepping: from 1 the
			// steps go 0.8, 0.6, 0.4 and then stop.
			if(currentZoom>defaultScale.x/2 && teh.isFound){
				currentZoom-=increment;
				zoom(currentZoom);
			}
		});
		Debug.LogWarning ("Button Assigned");
	}

	void zoom(float x){
		// Every axis is set to the same value, so a non-uniform starting scale becomes uniform on
		// the first click.
		zoomObject.localScale = new Vector3 (x, x, x);
		Debug.LogWarning (x+" "+zoomObject.localScale);
	}


}

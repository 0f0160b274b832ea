/*
 * A button that switches every Rotate component present at Start between X-only and Y-only
 * dragging, swapping its own icon to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchRotate : MonoBehaviour {
	public Sprite xSprite;
	public Sprite ySprite;
	private bool isX;
	private Rotate[] rotate;
	void Start () {
		findObject ();
		assignBtn ();
	}

	void assignBtn(){
		GetComponent<Button> ().onClick.AddListener(delegate {
			
			// isX starts false, so the first click selects X; the icon then shows ySprite, the
			// axis the next click would pick.
			if(!isX){
				for(int i = 0 ; i < rotate.Length ; i++){
					rotate[i].rotateX = true;
					rotate[i].rotateY = false;
				}
				isX=true;
				if(ySprite!=null){
					GetComponent<Image>().sprite = ySprite;
				}
			}else{
				for(int i = 0 ; i < rotate.Length ; i++){
					rotate[i].rotateY = true;
					rotate[i].rotateX = false;
				}
				isX=false;
				if(xSprite!=null){
					GetComponent<Image>().sprite = xSprite;
				}
			}
		});
	}

	void findObject(){
		rotate = FindObjectsOfType<Rotate> ();
		Debug.LogWarning (rotate.Length);
	}
}

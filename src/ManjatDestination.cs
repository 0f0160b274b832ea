/*
 * Holds inspector-set settings for one waypoint (a speed, an animation name and a face-it flag),
 * exposed through getters.
 */
using UnityEngine;

public class ManjatDestination : MonoBehaviour {
	[SerializeField]
	private float speed;
	[SerializeField]
	private string animationName;
	[SerializeField]
	private bool lookAt;

	// Use this for initialization
	void Start () {
		
	}

	public float getSpeed(){
		return speed;
	}

	public string getAnimation(){
		return animationName;
	}

	public bool getLookAt(){
		return lookAt;
	}
}

using UnityEngine;

/// <summary>
/// This class has no behaviour yet.
/// </summary>
public class CameraMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

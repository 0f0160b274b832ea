using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/**
 * This class is made to set flash on / off on input
 */ 

public class SwitchFlash:MonoBehaviour {

	bool isTurnOn; //check if the flash status is on
	bool isFlashSupported; //check if the flash is currently supported

	// Use this for initialization
	void Start () { 
		// The value returned by turning the torch on is used as the test for flash support.
		isFlashSupported = CameraDevice.Instance.SetFlashTorchMode(true); //setting flash torc mode to on will return bool value true or false based on the status of flash support on mobile device
		if(!isFlashSupported)
		{
			GetComponent<Button>().interactable = false;
		}
		// Turns the torch straight back off so the test does not leave the flash on.
		CameraDevice.Instance.SetFlashTorchMode(false); //set flash torch mode to false to turn off any flash that's currently active on camera usage

		// isTurnOn starts false, so the first click turns the flash on.
		GetComponent<Button> ().onClick.AddListener(() => {
			if(!isTurnOn)
			{
				CameraDevice.Instance.SetFlashTorchMode(true);
				isTurnOn = true;
			}
			else
			{
				CameraDevice.Instance.SetFlashTorchMode(false); //turn flash off when the setting button used
				isTurnOn = false;
			}
		});
	}
}

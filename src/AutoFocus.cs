/*
 * Puts the device camera into continuous autofocus, and falls back to triggered autofocus when
 * SetFocusMode returns false for the continuous mode. The same attempt runs when Vuforia starts,
 * when the app resumes from pause, and on every re-enable of this component after the first.
 */
using UnityEngine;
using Vuforia;

public class AutoFocus : MonoBehaviour {

	private bool isSupportAutoFocus;
	private bool isFirsTime = true;

	void Start () {
		VuforiaBehaviour.Instance.RegisterVuforiaStartedCallback (OnVuforiaStarted);
		VuforiaBehaviour.Instance.RegisterOnPauseCallback (OnPaused);
	}

	void OnEnable () {
		// Unity calls OnEnable before Start, so the first enable runs before the callbacks are
		// registered; OnVuforiaStarted sets focus for that case.
		if (!isFirsTime) {
			isSupportAutoFocus = CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
			if (!isSupportAutoFocus) {
				CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
			}
		}
		isFirsTime = false;
	}

	// register callback
	void OnVuforiaStarted () {
		isSupportAutoFocus = CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
		if (!isSupportAutoFocus) {
			CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
		}
	}

	void OnPaused (bool paused) {
		if (!paused) { // Resumed
			isSupportAutoFocus = CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
			if (!isSupportAutoFocus) {
				CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
			}
		}

	}

}

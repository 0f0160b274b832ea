// Stand-in for Vuforia.CameraDevice: the phone camera; the host sets which focus modes it takes and whether it has a torch.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public class CameraDevice
	{
		public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

		static CameraDevice instance = new CameraDevice();

		static CameraDevice()
		{
			EngineHost.Resetting += () => instance = new CameraDevice();
		}

		public static CameraDevice Instance { get { return instance; } }

		/// <summary>
		/// All focus modes are accepted unless the host trims this list; real Vuforia support
		/// depends on the device camera.
		/// </summary>
		public List<FocusMode> SupportedFocusModes { get; set; } = new List<FocusMode>((FocusMode[])Enum.GetValues(typeof(FocusMode)));
		public bool HasTorch { get; set; } = true;
		public FocusMode CurrentFocusMode { get; private set; }
		public bool TorchOn { get; private set; }

		public bool SetFocusMode(FocusMode mode)
		{
			if (!SupportedFocusModes.Contains(mode))
				return false;
			CurrentFocusMode = mode;
			return true;
		}

		public bool SetFlashTorchMode(bool on)
		{
			if (HasTorch)
				TorchOn = on;
			return HasTorch;
		}
	}
}

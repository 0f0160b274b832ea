// Stand-in for Vuforia.VuforiaBehaviour: the AR camera; its Start starts the camera and calls the started callbacks, its OnApplicationPause the pause callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public class VuforiaBehaviour : MonoBehaviour
	{
		static VuforiaBehaviour instance;

		List<Action> startedCallbacks = new List<Action>();
		List<Action<bool>> pauseCallbacks = new List<Action<bool>>();
		bool started;

		public static VuforiaBehaviour Instance
		{
			get
			{
				if (instance == null)
					instance = FindObjectOfType<VuforiaBehaviour>();
				return instance;
			}
		}

		void Start()
		{
			started = true;
			foreach (Action callback in startedCallbacks.ToArray())
				callback();
		}

		void OnApplicationPause(bool pause)
		{
			foreach (Action<bool> callback in pauseCallbacks.ToArray())
				callback(pause);
		}

		public void RegisterVuforiaStartedCallback(Action callback)
		{
			startedCallbacks.Add(callback);
			if (started)
				callback();
		}

		public void RegisterOnPauseCallback(Action<bool> callback)
		{
			pauseCallbacks.Add(callback);
		}
	}
}

// Stand-in for Vuforia.TrackableBehaviour and ITrackableEventHandler: a page the tracker looks for; the host calls OnTrackerUpdate to say it was found or lost.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public abstract class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND, UNKNOWN, UNDEFINED, DETECTED, TRACKED, EXTENDED_TRACKED }

		List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

		public string TrackableName { get; set; }
		public Status CurrentStatus { get; private set; }

		// A new handler hears the current status at once, so content starts hidden until the page is found.
		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			handlers.Add(handler);
			handler.OnTrackableStateChanged(Status.UNKNOWN, CurrentStatus);
		}

		// The tracker's entry: handlers hear only a change of status.
		public void OnTrackerUpdate(Status newStatus)
		{
			Status previous = CurrentStatus;
			CurrentStatus = newStatus;
			if (previous == newStatus)
				return;
			foreach (ITrackableEventHandler handler in handlers.ToArray())
				handler.OnTrackableStateChanged(previous, newStatus);
		}
	}
}

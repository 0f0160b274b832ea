// Stand-in for UnityEngine.Events.UnityEvent and UnityAction: runtime listeners called in the order added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}

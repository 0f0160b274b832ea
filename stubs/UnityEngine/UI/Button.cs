// Stand-in for UnityEngine.UI.Button: onClick fires when the host clicks it (EngineHost.Click).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

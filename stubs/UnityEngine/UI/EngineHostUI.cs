// Host side of the UI stand-in: clicking buttons and sending pointer events to UI objects.
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static bool Click(Button b)
		{
			if (!b.interactable || !b.isActiveAndEnabled)
				return false;
			// Every enabled ancestor CanvasGroup is checked; Unity stops at a group with
			// ignoreParentGroups set, which this loop never reads.
			for (Transform t = b.transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable)
					return false;
			}
			b.onClick.Invoke();
			return true;
		}

		public static void PointerDown(GameObject go, Vector2 screenPos)
		{
			SendPointer<IPointerDownHandler>(go, screenPos, (h, e) => h.OnPointerDown(e));
		}

		public static void Drag(GameObject go, Vector2 screenPos)
		{
			SendPointer<IDragHandler>(go, screenPos, (h, e) => h.OnDrag(e));
		}

		public static void PointerUp(GameObject go, Vector2 screenPos)
		{
			SendPointer<IPointerUpHandler>(go, screenPos, (h, e) => h.OnPointerUp(e));
		}

		private static void SendPointer<T>(GameObject go, Vector2 screenPos, Action<T, PointerEventData> send) where T : class
		{
			Input.mousePosition = screenPos;
			PointerEventData e = new PointerEventData { position = screenPos };
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
				if (m is T h && m.isActiveAndEnabled)
					send(h, e);
		}
	}
}

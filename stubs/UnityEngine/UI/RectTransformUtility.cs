// Stand-in for UnityEngine.RectTransformUtility: screen point to a rect's local point, with no canvas scaling.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = screenPoint - new Vector2(rect.position.x, rect.position.y);
			return true;
		}
	}
}

// Stand-in for UnityEngine.Canvas: marks the root of a UI tree (no drawing or scaling).
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
	}
}

// Stand-in for UnityEngine.UI.Selectable: the interactable flag shared by Button and Slider.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}
}

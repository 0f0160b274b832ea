// Stand-in for UnityEngine.UI.Text: the string a UI label shows.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Text : MonoBehaviour
	{
		public string text = "";
	}
}

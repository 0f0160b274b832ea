// Stand-in for UnityEngine.CanvasGroup: alpha (0..1) and interactable for a UI subtree; EngineHost.Click honours interactable.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		private float m_Alpha = 1f;
		public bool interactable = true;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}
	}
}

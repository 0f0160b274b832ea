// Stand-in for UnityEngine.UI.Slider: a value kept within 0..1.
namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		private float m_Value;

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}
	}
}

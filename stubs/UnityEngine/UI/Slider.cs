// Stand-in for UnityEngine.UI.Slider (Unity uGUI): a value kept between its limits; nothing drawn.
namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		float m_Value;

		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
		}
	}
}

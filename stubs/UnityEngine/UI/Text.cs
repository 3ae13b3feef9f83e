// Stand-in for UnityEngine.UI.Text (Unity uGUI): a text kept as set; nothing drawn.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;
		public Color color { get; set; } = Color.white;
	}
}

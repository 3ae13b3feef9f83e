// Stand-in for NGUI's UIWidgetContainer: the common base of the widget-holding controls (no members).
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

// Stand-in for NGUI's UICamera: the event camera's settings. No input is processed here: a test or the
// game calls the handlers itself.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;
	public bool useMouse = true;
	public bool useTouch = true;
}

// Stand-in for NGUI's UIEventTrigger: the onPress/onRelease EventDelegate lists, run when the OnPress message
// reaches the object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	protected virtual void OnPress(bool pressed) { if (enabled) EventDelegate.Execute(pressed ? onPress : onRelease); }
}

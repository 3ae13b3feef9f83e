// Stand-in for NGUI's UIEventTrigger: EventDelegate lists run when the matching message reaches the object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();

	private void Run(List<EventDelegate> list)
	{
		if (current != null || !enabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = null;
		}
	}

	protected virtual void OnHover(bool isOver) { Run(isOver ? onHoverOver : onHoverOut); }
	protected virtual void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
	protected virtual void OnSelect(bool selected) { Run(selected ? onSelect : onDeselect); }
	protected virtual void OnClick() { Run(onClick); }
	protected virtual void OnDoubleClick() { Run(onDoubleClick); }
}

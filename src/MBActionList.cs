using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The queue of game actions: added in the order the server sent them (or put first), taken one
/// at a time.
/// </summary>
public class MBActionList
{
	readonly List<MBAction> m_listAction = new List<MBAction>();

	public void AddAction(MBAction action, bool bFirst)
	{
		if (action == null) return;
		if (bFirst) m_listAction.Insert(0, action);
		else m_listAction.Add(action);
	}

	/// <summary>Takes the next action off the queue, or null when it is empty.</summary>
	public MBAction GetNextAction()
	{
		if (m_listAction.Count == 0) return null;
		MBAction action = m_listAction[0];
		m_listAction.RemoveAt(0);
		return action;
	}

	public int Count { get { return m_listAction.Count; } }
	public void ClearAction() { m_listAction.Clear(); }
}

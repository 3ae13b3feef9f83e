using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A building standing on a land.
/// </summary>
public class MBBuilding : MonoBehaviour
{
	public Color m_color = Color.white;

	public void SetColor(Color color) { m_color = color; }
}

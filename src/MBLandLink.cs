using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The link (line) icon of a land.
/// </summary>
public class MBLandLink : MonoBehaviour
{
	public Color m_color = Color.white;

	public void SetIconColor(Color color, GameObject objLinkBoard) { m_color = color; }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The special mission icon of the game screen (speed mode).</summary>
public class MBSPMission : MonoBehaviour
{
	public bool m_bRenewal;

	public void SetIcon() { }
	public void SetMissionRenewal(bool bRenewal) { m_bRenewal = bRenewal; }
}

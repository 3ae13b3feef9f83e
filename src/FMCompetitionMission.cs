using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The competition game's missions.</summary>
public class FMCompetitionMission
{
	/// <summary>How a competition mission is met.</summary>
	public enum FM_MissonSuccessType
	{
		Visit = 0,
	}
}

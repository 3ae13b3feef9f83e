using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A gold key (chance) card: id, kind, name, its texts (one a step) and values. l_GoldKey holds the
/// cards of the current game; the server names the drawn card by id.
/// </summary>
public class MBGoldKey
{
	public static List<MBGoldKey> l_GoldKey = new List<MBGoldKey>();

	public int n_Id;
	public MB_GOLDKEY_TYPE e_Type = MB_GOLDKEY_TYPE.NULL;
	public string str_Name = string.Empty;
	public List<string> l_strText = new List<string>();
	public List<int> l_Value = new List<int>();
}

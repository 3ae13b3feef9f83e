using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A card of the simple roulette/slot: its gold face (amount, cost, the 10/30/50/100 frames)
/// or multiplier face (x2, x3, x5), set up by MBGamePlayManager.
/// </summary>
public class MBSimpleCard : MonoBehaviour
{
	public GameObject goGoldFrame_Money;
	public GameObject goCardFrame;
	public GameObject goGoldFrame;
	public GameObject goGoldFrame_10;
	public GameObject goGoldFrame_100;
	public GameObject goGoldFrame_30;
	public GameObject goGoldFrame_50;
	public GameObject goGoldFrame_Money_Str;
	public GameObject goMultyFrame;
	public GameObject goMultyFrame_X2;
	public GameObject goMultyFrame_X3;
	public GameObject goMultyFrame_X5;
	public UILabel lbGoldFrame_Amount;
	public UILabel lbGoldFrame_Cost;
	public GameObject objDot;
}

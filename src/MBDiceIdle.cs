using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The idle dice shown beside the main menu's character.</summary>
public class MBDiceIdle : MonoBehaviour
{
}

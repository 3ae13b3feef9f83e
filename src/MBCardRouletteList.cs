using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The holder of the card roulettes on the game screen.</summary>
public class MBCardRouletteList : MonoBehaviour
{
}

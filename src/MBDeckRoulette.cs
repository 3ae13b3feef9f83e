using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The deck roulette of the game screen.</summary>
public class MBDeckRoulette : MonoBehaviour
{
}

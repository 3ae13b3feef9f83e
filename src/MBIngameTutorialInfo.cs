/*
 * Holds a tutorial step index and building prices keyed by an int.
 */
using UnityEngine;
using System.Collections.Generic;



public class MBIngameTutorialInfo
{
    public int nTutorialIndex = 0;
    public Dictionary<int, double> dicLandBuildingPrice = new Dictionary<int, double>();
}

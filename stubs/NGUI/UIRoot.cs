// Stand-in for NGUI's UIRoot: the top of a UI hierarchy and its maximum virtual screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int maximumHeight = 1536;
}

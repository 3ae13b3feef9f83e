using UnityEngine;

/// <summary>
/// The tip shown on the loading background (a part of the main frame's loading screen).
/// </summary>
public class MBUILoadingTip : MonoBehaviour
{
}

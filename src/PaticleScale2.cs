using UnityEngine;

/// <summary>
/// Scale of the particle effect on its object (the building buff effect is shown a little
/// larger).
/// </summary>
public class PaticleScale2 : MonoBehaviour
{
    public float particleScale = 1f;
}

using System;
using UnityEngine;

/// <summary>
/// One part (label, card, button ...) of an in-game popup, listed by the popup.
/// </summary>
[Serializable]
public class MBPopupElement
{
    public GameObject m_GameObj;

    // Needed to make an element from serialized data.
    public MBPopupElement ()
    {
    }

    public MBPopupElement ( GameObject obj )
    {
        m_GameObj = obj;
    }
}

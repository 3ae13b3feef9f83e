using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slot-machine picker: each slot shows an icon and a level that change at random from the given
/// reels, then the slots stop one by one on their results and the completion callback runs.
/// </summary>
public class MBImgRandomPicker : MonoBehaviour
{
    public List<UISprite> m_listIcon = new List<UISprite> ();
    public List<UILabel> m_listLevel = new List<UILabel> ();

    // Time before the first slot stops, between two slot stops, and between two reel changes.
    public float m_fSpinTime = 1f;
    public float m_fStopInterval = 0.3f;
    public float m_fChangeInterval = 0.05f;

    /// <summary>
    /// Spins slotCount slots; slot i stops on iconResult[i] and levelResult[i] (empty past their
    /// end), then onComplete runs.
    /// </summary>
    public void StartAni ( int slotCount, List<string> iconReel, List<string> iconResult, List<string> levelReel, List<string> levelResult, Action onComplete )
    {
        StopAllCoroutines ();
        StartCoroutine ( CoAni ( slotCount, iconReel, iconResult, levelReel, levelResult, onComplete ) );
    }

    private IEnumerator CoAni ( int slotCount, List<string> iconReel, List<string> iconResult, List<string> levelReel, List<string> levelResult, Action onComplete )
    {
        float time = 0f;
        int stopped = 0;

        while ( stopped < slotCount )
        {
            for ( int i = stopped; i < slotCount; i++ )
                SetSlot ( i, PickRandom ( iconReel ), PickRandom ( levelReel ) );

            yield return new WaitForSeconds ( m_fChangeInterval );
            time += m_fChangeInterval;

            while ( stopped < slotCount && time >= m_fSpinTime + stopped * m_fStopInterval )
            {
                SetSlot ( stopped, ItemAt ( iconResult, stopped ), ItemAt ( levelResult, stopped ) );
                stopped++;
            }
        }

        if ( onComplete != null )
            onComplete ();
    }

    private void SetSlot ( int index, string iconName, string level )
    {
        if ( index < m_listIcon.Count && m_listIcon[index] != null )
        {
            m_listIcon[index].gameObject.SetActive ( !string.IsNullOrEmpty ( iconName ) );
            m_listIcon[index].spriteName = iconName;
        }
        if ( index < m_listLevel.Count && m_listLevel[index] != null )
        {
            m_listLevel[index].gameObject.SetActive ( !string.IsNullOrEmpty ( level ) );
            m_listLevel[index].text = level;
        }
    }

    private static string PickRandom ( List<string> reel )
    {
        if ( reel == null || reel.Count == 0 )
            return string.Empty;
        return reel[UnityEngine.Random.Range ( 0, reel.Count )];
    }

    private static string ItemAt ( List<string> list, int index )
    {
        if ( list == null || index < 0 || index >= list.Count )
            return string.Empty;
        return list[index];
    }
}

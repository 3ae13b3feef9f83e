using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one of several UI objects at a time (price type, reward icon, login/logout buttons ...).
/// The objects are the listed ones or, when none are listed, the children in order; on a blank
/// prefab the child for an index is made on first use.
/// </summary>
public class MBUISelector : MonoBehaviour
{
    public List<GameObject> m_listUI = new List<GameObject> ();

    // Index shown when the selector starts, unless one was chosen before.
    public int StartSelectIndex = 0;

    private int m_nCurrentIndex = -1;

    void Start ()
    {
        if ( m_nCurrentIndex < 0 )
            SetActiveUI ( StartSelectIndex );
    }

    /// <summary>
    /// Shows the object at index and hides the others.
    /// </summary>
    public void SetActiveUI ( int index )
    {
        if ( index < 0 )
            return;

        CollectUI ( index + 1 );
        m_nCurrentIndex = index;
        for ( int i = 0; i < m_listUI.Count; i++ )
        {
            if ( m_listUI[i] != null )
                m_listUI[i].SetActive ( i == index );
        }
    }

    public GameObject CurrentObject ()
    {
        if ( m_nCurrentIndex < 0 || m_listUI == null || m_nCurrentIndex >= m_listUI.Count )
            return null;

        return m_listUI[m_nCurrentIndex];
    }

    private void CollectUI ( int count )
    {
        if ( m_listUI == null )
            m_listUI = new List<GameObject> ();

        // Nothing listed: the children are the objects, in order.
        if ( m_listUI.Count == 0 )
        {
            for ( int i = 0; i < transform.childCount; i++ )
                m_listUI.Add ( transform.GetChild ( i ).gameObject );
        }

        while ( m_listUI.Count < count )
        {
            string name = "UI_" + m_listUI.Count;
            Transform child = transform.Find ( name );
            GameObject obj;
            if ( child != null )
            {
                obj = child.gameObject;
            }
            else
            {
                obj = new GameObject ( name );
                obj.transform.parent = transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
            }
            m_listUI.Add ( obj );
        }
    }
}

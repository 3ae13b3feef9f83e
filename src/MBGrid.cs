using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of UI elements made from templates (one template per element type) and placed one under
/// the other, m_fCellSize + m_fPadding apart (plus each element's own extra space). The element
/// templates are the listed prefabs or, when a type has none, a hidden child "Template_type" of
/// the grid (which a blank placeholder prefab makes on first use).
/// </summary>
public class MBGrid : MonoBehaviour
{
    public List<GameObject> m_listPrefab = new List<GameObject> ();
    public float m_fCellSize = 100f;
    public float m_fPadding = 0f;

    [NonSerialized] public List<GameObject> m_objElements = new List<GameObject> ();
    [NonSerialized] protected List<int> m_listElementType = new List<int> ();
    [NonSerialized] protected List<float> m_listElementSpace = new List<float> ();

    public List<GameObject> Elements
    {
        get { return m_objElements; }
    }

    /// <summary>
    /// Makes an element of the given type at index (clamped to the list) and returns it.
    /// </summary>
    public GameObject InsertObject ( int index, int type = 0, bool bResetPos = true )
    {
        return InsertElement ( index, type, 0f, bResetPos );
    }

    protected GameObject InsertElement ( int index, int type, float space, bool bResetPos )
    {
        if ( index < 0 || index > m_objElements.Count )
            index = m_objElements.Count;

        GameObject obj = CreateElement ( type );
        m_objElements.Insert ( index, obj );
        m_listElementType.Insert ( index, type );
        m_listElementSpace.Insert ( index, space );

        if ( bResetPos )
            resetPosAll ();

        OnElementChanged ( index );
        return obj;
    }

    public void RemoveObject ( int index, bool bResetPos = true )
    {
        if ( index < 0 || index >= m_objElements.Count )
            return;

        GameObject obj = m_objElements[index];
        m_objElements.RemoveAt ( index );
        m_listElementType.RemoveAt ( index );
        m_listElementSpace.RemoveAt ( index );
        if ( obj != null )
        {
            obj.SetActive ( false );
            Destroy ( obj );
        }

        if ( bResetPos )
            resetPosAll ();
    }

    public void RemoveAll ()
    {
        for ( int i = m_objElements.Count - 1; i >= 0; i-- )
            RemoveObject ( i, false );
    }

    /// <summary>
    /// Places every element again, from the top down.
    /// </summary>
    public void resetPosAll ()
    {
        float y = 0f;
        for ( int i = 0; i < m_objElements.Count; i++ )
        {
            GameObject obj = m_objElements[i];
            if ( obj == null )
                continue;

            y -= m_listElementSpace[i];
            obj.transform.localPosition = new Vector3 ( 0f, y, 0f );
            y -= m_fCellSize + m_fPadding;
        }
    }

    /// <summary>
    /// Called after the element at index was made or changed, so a derived grid can fill it.
    /// </summary>
    protected virtual void OnElementChanged ( int index )
    {
    }

    protected GameObject CreateElement ( int type )
    {
        GameObject template = GetTemplate ( type );
        GameObject obj = template != null ? Instantiate ( template ) : new GameObject ();
        obj.name = "Element_" + m_objElements.Count;
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.layer = gameObject.layer;
        obj.SetActive ( true );
        return obj;
    }

    private GameObject GetTemplate ( int type )
    {
        if ( m_listPrefab != null && type >= 0 && type < m_listPrefab.Count && m_listPrefab[type] != null )
            return m_listPrefab[type];

        Transform child = transform.Find ( "Template_" + type );
        if ( child != null )
        {
            child.gameObject.SetActive ( false );
            return child.gameObject;
        }

        // Otherwise the first listed template stands for every type.
        if ( m_listPrefab != null && m_listPrefab.Count > 0 )
            return m_listPrefab[0];

        return null;
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll list grid whose elements are filled by the screen that owns it: OnElementUpdate(index,
/// type, element) runs whenever an element is made, changed or refreshed, and
/// OnSteadyElementUpdate when the list has settled (for slow work such as loading images).
/// </summary>
public class MBGridOptimized : MBGrid
{
    public delegate void ElementUpdateDelegate ( int index, int type, GameObject obj );

    [NonSerialized] public ElementUpdateDelegate OnElementUpdate;
    [NonSerialized] public ElementUpdateDelegate OnSteadyElementUpdate;

    public UIScrollView m_scrollView;

    public UIScrollView ScrollView
    {
        get { return m_scrollView; }
    }

    /// <summary>
    /// Makes an element of the given type at index (at the end for -1), with extra space above it.
    /// </summary>
    public GameObject InsertObject ( int index = -1, int type = 0, bool bResetPos = false, float space = 0f )
    {
        return InsertElement ( index, type, space, bResetPos );
    }

    /// <summary>
    /// Sets the type and extra space of the element at index (making it if the list is shorter) and
    /// fills it again. A moveTo of 0 or more also moves it to that place in the list.
    /// </summary>
    public void SetObject ( int index, int type, int moveTo = -1, float space = 0f )
    {
        if ( index < 0 )
            return;

        if ( index >= m_objElements.Count )
        {
            InsertElement ( index, type, space, false );
            return;
        }

        if ( m_listElementType[index] != type )
        {
            GameObject old = m_objElements[index];
            m_objElements[index] = CreateElement ( type );
            m_listElementType[index] = type;
            if ( old != null )
            {
                old.SetActive ( false );
                Destroy ( old );
            }
        }
        m_listElementSpace[index] = space;

        if ( moveTo >= 0 && moveTo < m_objElements.Count && moveTo != index )
        {
            GameObject obj = m_objElements[index];
            m_objElements.RemoveAt ( index );
            m_listElementType.RemoveAt ( index );
            m_listElementSpace.RemoveAt ( index );
            m_objElements.Insert ( moveTo, obj );
            m_listElementType.Insert ( moveTo, type );
            m_listElementSpace.Insert ( moveTo, space );
            index = moveTo;
        }

        OnElementChanged ( index );
    }

    /// <summary>
    /// Fills every element again.
    /// </summary>
    public void RefreshScrollElement ()
    {
        for ( int i = 0; i < m_objElements.Count; i++ )
            UpdateElement ( OnElementUpdate, i );
        UpdateSteady ();
    }

    /// <summary>
    /// Places the elements, brings the scroll view back to its start and lets the elements do their
    /// settled-list work, then runs onFinished.
    /// </summary>
    public void SetScroll ( int index = 0, bool bAnimation = false, bool bCenter = false, float speed = 5f, Action onFinished = null )
    {
        resetPosAll ();
        if ( m_scrollView != null )
        {
            m_scrollView.ResetPosition ();
        }

        UpdateSteady ();

        if ( onFinished != null )
            onFinished ();
    }

    protected override void OnElementChanged ( int index )
    {
        m_bUnfilled |= OnElementUpdate == null;
        UpdateElement ( OnElementUpdate, index );
        UpdateElement ( OnSteadyElementUpdate, index );
    }

    // Elements made before the owner set OnElementUpdate are filled once it has (a frame later), as
    // the elements scrolled into view are.
    private bool m_bUnfilled;

    private void LateUpdate ()
    {
        if ( !m_bUnfilled || OnElementUpdate == null )
            return;
        m_bUnfilled = false;
        RefreshScrollElement ();
    }

    private void UpdateSteady ()
    {
        for ( int i = 0; i < m_objElements.Count; i++ )
            UpdateElement ( OnSteadyElementUpdate, i );
    }

    private void UpdateElement ( ElementUpdateDelegate update, int index )
    {
        if ( update == null || m_objElements[index] == null )
            return;

        update ( index, m_listElementType[index], m_objElements[index] );
    }
}

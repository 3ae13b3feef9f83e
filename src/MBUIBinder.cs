using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a prefab's UI parts by number or name, so code can reach them without knowing the
/// hierarchy: GetUI(3) is the fourth bound element. An element that was not bound (a blank prefab)
/// is taken from, or made as, a child named after it, so every index gives an object.
/// </summary>
public class MBUIBinder : MonoBehaviour
{
    [Serializable]
    public class UIElement
    {
        public string name;
        public GameObject obj;
    }

    public UIElement[] m_UIElements = new UIElement[0];

    public GameObject GetUI ( int index )
    {
        if ( index < 0 )
            return null;

        EnsureLength ( index + 1 );

        UIElement element = m_UIElements[index];
        if ( element == null )
        {
            element = new UIElement ();
            m_UIElements[index] = element;
        }
        if ( string.IsNullOrEmpty ( element.name ) )
            element.name = "UI_" + index;
        if ( element.obj == null )
            element.obj = FindOrCreateChild ( element.name );

        return element.obj;
    }

    public GameObject GetUI ( string name )
    {
        if ( string.IsNullOrEmpty ( name ) )
            return null;

        EnsureLength ( 0 );
        for ( int i = 0; i < m_UIElements.Length; i++ )
        {
            if ( m_UIElements[i] != null && m_UIElements[i].name == name )
                return GetUI ( i );
        }

        // Not bound yet: the child of that name becomes a new element.
        int index = m_UIElements.Length;
        EnsureLength ( index + 1 );
        m_UIElements[index] = new UIElement ();
        m_UIElements[index].name = name;
        return GetUI ( index );
    }

    private void EnsureLength ( int length )
    {
        if ( m_UIElements == null )
            m_UIElements = new UIElement[0];

        if ( m_UIElements.Length < length )
        {
            UIElement[] grown = new UIElement[length];
            Array.Copy ( m_UIElements, grown, m_UIElements.Length );
            m_UIElements = grown;
        }
    }

    public T GetUI<T> ( int index ) where T : Component
    {
        GameObject obj = GetUI ( index );
        return obj != null ? obj.GetComponent<T> () : null;
    }

    public T GetUI<T> ( string name ) where T : Component
    {
        GameObject obj = GetUI ( name );
        return obj != null ? obj.GetComponent<T> () : null;
    }

    public void SetActive ( int index, bool active )
    {
        GameObject obj = GetUI ( index );
        if ( obj != null )
            obj.SetActive ( active );
    }

    public void SetLabelText ( int index, string text )
    {
        UILabel label = GetUI<UILabel> ( index );
        if ( label != null )
            label.text = text;
    }

    public static void SetLabelText ( MBUIBinder binder, int index, string text )
    {
        if ( binder != null )
            binder.SetLabelText ( index, text );
    }

    /// <summary>
    /// The child of that name; on a blank (placeholder) prefab Find makes it, otherwise a new child
    /// is made.
    /// </summary>
    private GameObject FindOrCreateChild ( string name )
    {
        Transform child = transform.Find ( name );
        if ( child != null )
            return child.gameObject;

        GameObject obj = new GameObject ( name );
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.layer = gameObject.layer;
        return obj;
    }
}

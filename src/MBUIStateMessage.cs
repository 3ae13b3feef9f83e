using System;
using System.Collections.Generic;

/// <summary>
/// Message handed to a UI state when it is pushed (request) and handed back to the state below it
/// when it closes (response). It names the state and carries numbered slots of data; the popups
/// agree on the slot numbers (0 title, 1 description, 3 first button text, 6 second button text ...).
/// </summary>
public class MBUIStateMessage
{
    public string m_stateName;
    public FM_COMMON_POPUPTYPE m_popupType = FM_COMMON_POPUPTYPE.Null;

    private Dictionary<int, object> m_data;

    public MBUIStateMessage ( string stateName, Dictionary<int, object> data = null )
    {
        m_stateName = stateName;
        // A null dictionary is replaced with an empty one, so slots can always be set.
        m_data = data ?? new Dictionary<int, object> ();
    }

    public Dictionary<int, object> Data
    {
        get { return m_data; }
    }

    public void SetData ( int key, object value )
    {
        m_data[key] = value;
    }

    /// <summary>
    /// Returns the value in the slot, or defaultValue when the slot is empty or holds another type.
    /// </summary>
    public T GetData<T> ( int key, T defaultValue )
    {
        object value;
        if ( m_data.TryGetValue ( key, out value ) && value is T )
            return (T)value;

        return defaultValue;
    }
}

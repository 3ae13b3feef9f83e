using System.Text;
using UnityEngine;

/// <summary>
/// Text helpers for labels.
/// </summary>
public static class MBTextBinder
{
    /// <summary>
    /// Writes the text top to bottom: one character a line.
    /// </summary>
    public static void SetTextVertical ( UILabel label, string text )
    {
        if ( label == null )
            return;

        if ( string.IsNullOrEmpty ( text ) )
        {
            label.text = string.Empty;
            return;
        }

        StringBuilder builder = new StringBuilder ();
        for ( int i = 0; i < text.Length; i++ )
        {
            if ( text[i] == '\n' )
                continue;
            if ( builder.Length > 0 )
                builder.Append ( '\n' );
            builder.Append ( text[i] );
        }
        label.text = builder.ToString ();
    }
}

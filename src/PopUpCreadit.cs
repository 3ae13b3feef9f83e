/*
 * Puts the credits text into its label when the popup starts and closes through CloseStart when
 * its close button is pressed.
 */
using UnityEngine;

/// <summary>
/// The credits, scrolled until closed.
/// </summary>
public class PopUpCreadit : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "PopUpCreadit";

    public UILabel m_lbCredits;

    protected override void Start ()
    {
        base.Start ();
        if ( m_lbCredits != null )
            m_lbCredits.text = MBText.credits;
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}

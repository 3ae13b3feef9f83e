/*
 * Keeps a lazily created global list of buttons and looks them up by type. A button tagged
 * "Btn_DiceRoll" gets the GAME_DICE_ROLL type when added, and that is how the bundle flows find
 * their processor. InitButton empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBButtonManager
{
    private static MBButtonManager _instance = null;

    private List<MBButton> l_Button;

    public MBButtonManager()
    {
        if(null == l_Button )
        {
            l_Button = new List<MBButton>();
        }
    }

    public void InitButton()
    {
        if ( null == l_Button )
        {
            l_Button = new List<MBButton>();
        }

        l_Button.Clear();
    }
    /// <summary>
    /// The type is set only when the tag matches "Btn_DiceRoll" exactly; other buttons keep their
    /// existing type.
    /// </summary>
    public void AddButton( MBButton objButton )
    {
        string strCheckTag = objButton.tag;

        if( string.Compare ( strCheckTag, "Btn_DiceRoll" ) == 0)
        {
            objButton.e_Type = MB_BUTTON_TYPE.GAME_DICE_ROLL;
        }

        l_Button.Add(objButton);
    }
    
    /// <summary>
    /// Returns the first button of the given type, or null when none was added.
    /// </summary>
    public MBButton GetButton ( MB_BUTTON_TYPE e_SrcType )
    {
        int nCount = l_Button.Count;

        for(int i = 0; i < nCount; i++)
        {
            if(l_Button[i].e_Type == e_SrcType )
            {
                return l_Button[i];
            }
        }

        return null;
    }

    public static MBButtonManager Instance()
    {
        if ( _instance == null )
        {
            _instance = new MBButtonManager();
        }

        return _instance;
    }

    private static void LoadButtonResource(MBButton objButton, MB_BUTTON_TYPE e_Type)
    {
        switch(e_Type)
        {
            case MB_BUTTON_TYPE.BACK_BUTTON:
                {
                    break;
                }
        }
    }
}

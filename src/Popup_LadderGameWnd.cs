using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In the game: the ladder game. Each player's start position, starting fund and building value
/// (LadderUserData) and, per ladder, the position it ends on with the value change
/// (LadderResultData), as the server's ladder packet gives them.
/// </summary>
public class Popup_LadderGameWnd : MBInGamePopupUi
{
    // MBPopupManager's LADDER_GAME popup.
    public static string StateName = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_LadderGame_new";

    /// <summary>
    /// One player on the ladder.
    /// </summary>
    public class LadderUserData
    {
        public MBChessMan chessMan;
        public int nPosition;
        public int nStartFund;
        public int nBuildingValue;

        public LadderUserData ( MBChessMan chessMan, int nPosition, int nStartFund, int nBuildingValue )
        {
            this.chessMan = chessMan;
            this.nPosition = nPosition;
            this.nStartFund = nStartFund;
            this.nBuildingValue = nBuildingValue;
        }
    }

    /// <summary>
    /// Where one ladder ends and the building value change it brings.
    /// </summary>
    public class LadderResultData
    {
        public int nPosition;
        public int nBuildingValueDifference;

        public LadderResultData ( int nPosition, int nBuildingValueDifference )
        {
            this.nPosition = nPosition;
            this.nBuildingValueDifference = nBuildingValueDifference;
        }
    }

    public List<UILabel> m_listUserName = new List<UILabel> ();
    public List<UILabel> m_listResult = new List<UILabel> ();

    [System.NonSerialized] public List<LadderUserData> m_listUser = new List<LadderUserData> ();
    [System.NonSerialized] public Dictionary<int, LadderResultData> m_dicResult = new Dictionary<int, LadderResultData> ();

    /// <summary>
    /// Shows the players at their positions and the result of each ladder.
    /// </summary>
    public void SetLadderData ( List<LadderUserData> users, Dictionary<int, LadderResultData> results )
    {
        m_listUser = users != null ? users : new List<LadderUserData> ();
        m_dicResult = results != null ? results : new Dictionary<int, LadderResultData> ();
        for ( int i = 0; i < m_listUser.Count; i++ )
        {
            int pos = m_listUser[i].nPosition;
            if ( pos >= 0 && pos < m_listUserName.Count && m_listUserName[pos] != null && m_listUser[i].chessMan != null )
                m_listUserName[pos].text = m_listUser[i].chessMan.str_Name;
        }
        foreach ( KeyValuePair<int, LadderResultData> pair in m_dicResult )
        {
            int pos = pair.Value.nPosition;
            if ( pos >= 0 && pos < m_listResult.Count && m_listResult[pos] != null )
                m_listResult[pos].text = pair.Value.nBuildingValueDifference.ToString ();
        }
    }
}

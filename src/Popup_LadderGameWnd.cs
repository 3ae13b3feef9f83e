using UnityEngine;

/// <summary>
/// In the game: the ladder game. The server's ladder packet gives each player's start position,
/// starting fund and building value (LadderUserData) and, per ladder, the position it ends on with
/// the value change (LadderResultData); nothing reads them back.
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
        public LadderUserData ( MBChessMan chessMan, int nPosition, int nStartFund, int nBuildingValue )
        {
        }
    }

    /// <summary>
    /// Where one ladder ends and the building value change it brings.
    /// </summary>
    public class LadderResultData
    {
        public LadderResultData ( int nPosition, int nBuildingValueDifference )
        {
        }
    }
}

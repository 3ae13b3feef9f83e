using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Building card skill reset: the level-up dialog whose button sends the skill reset to the server.
/// </summary>
public class MBBuildingCardSkillUpPopup : MBBuildingCardLevelUpPopup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BuildingCardSkillUp";

    protected override IEnumerator Send ( MBInfoCard main, List<MBInfoCard> subs, int price )
    {
        return MBNetworkHTTP.Instance ().RequestFuncCardSkillReset ( main, MB_SHOP_TYPE_PRICE.GOLD, price, MB_CARD_SKILL_RESET_TYPE.NORMAL, new NetResponse ( OnDone ) );
    }
}

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Building card grade-up: the level-up dialog whose button sends the grade-up to the server.
/// </summary>
public class MBBuildingCardGradeUpPopup : MBBuildingCardLevelUpPopup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BuildingCardGradeUp";

    protected override IEnumerator Send ( MBInfoCard main, List<MBInfoCard> subs, int price )
    {
        return MBNetworkHTTP.Instance ().RequestFuncCardGradeUp ( main, subs, MB_SHOP_TYPE_PRICE.GOLD, price, null, new MBCardInfoNetworkResult { onDone = OnDone } );
    }
}

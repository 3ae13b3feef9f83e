using System;
using UnityEngine;

/// <summary>
/// The purchase part of a store element or of the pack-opening popup: the store item, its
/// description, the re-buy offer (price, next price and discount steps, the time it lasts) and
/// the purchase itself, whose reply goes to onResultBuy.
/// </summary>
public class MBShopInfomation : MonoBehaviour
{
	public UILabel m_labelDescription;

	[NonSerialized] public MBShopItem shopItem;

	[NonSerialized] public bool visibleBuyButton;

	[NonSerialized] public int rebuyPrice;

	[NonSerialized] public int next_price;

	[NonSerialized] public int next_pt;

	[NonSerialized] public int next_repeat_cnt;

	[NonSerialized] public int max_order_number;

	[NonSerialized] public int max_sale_pt;

	[NonSerialized] public double starttime;

	[NonSerialized] public double endtime;

	[NonSerialized] public MBPopupLayer m_RebuyEventFinishPopup;

	[NonSerialized] public Action<BuyItemResponse> onResultBuy;

	/// <summary>
	/// Writes the item's description: the format filled with the card count.
	/// </summary>
	public void SetDescription(string format, int count)
	{
		if (m_labelDescription != null)
		{
			m_labelDescription.text = string.Format(format, count);
		}
	}

	/// <summary>
	/// The buy button stays only while there is an item and, for a re-buy offer with an end time,
	/// until that time.
	/// </summary>
	public void UpdateShopInfo()
	{
		if (shopItem == null)
		{
			visibleBuyButton = false;
			return;
		}
		if (endtime > 0 && MBUtil.UnixTimeNow() >= endtime)
		{
			visibleBuyButton = false;
		}
	}

	/// <summary>
	/// Buys the item (at the re-buy price when there is one) once the player has the money; a
	/// successful reply goes to onResultBuy.
	/// </summary>
	public void BuyItem(MBOpenPackCharacterPopup popup)
	{
		if (shopItem == null)
		{
			return;
		}
		MBShopItem item = shopItem;
		bool applyRebuyDiscount = rebuyPrice > 0;
		int price = applyRebuyDiscount ? rebuyPrice : item.nPrice;
		MBUtil.CheckForBuy(item.eTypePrice, price, () =>
		{
			BuyItemResponse response = new BuyItemResponse();
			response.onDone = (NetResponse result) =>
			{
				if (result.isSuccess() && onResultBuy != null)
				{
					onResultBuy(response);
				}
			};
			MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(item, response, null, applyRebuyDiscount));
		});
	}
}

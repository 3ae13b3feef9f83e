using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One item of a store page (FuncShopInfo): what it gives (item type, count, bonus), what it costs
/// (price type, price, sale price, store product for cash items), its order on the page, buy
/// limit, and the store page it was loaded from.
/// </summary>
public class MBShopItem
{
	public int nID;

	public string sName = string.Empty;

	public MB_SHOP_TYPE_ITEM eTypeItem;

	public MB_SHOP_TYPE_PRICE eTypePrice;

	public int nPrice;

	public double dPrice;

	public int nPriceSale;

	public int nCount;

	public int nCountBonus;

	public string strDetail = string.Empty;

	public int nOrder;

	public int nBuyType;

	public int nBuyLimitCoutn;

	public int FreeId;

	public bool isRebuyDiscountItem;

	public string strProductID = string.Empty;

	public string strPackageCurrency = string.Empty;

	public double nPackagePrice;

	public List<MBRewardInfo> listMonthlyItemDetailInfo = new List<MBRewardInfo>();

	public List<MBRewardInfo> listPackageItemDetailInfo = new List<MBRewardInfo>();

	public List<MBRewardInfo> listChannelRestoreItemDetailInfo = new List<MBRewardInfo>();

	private MB_SHOP_POSITION m_eShopPos;

	/// <summary>
	/// Reads an item object: id, name, item_type, price_type, price, price_sale, count,
	/// count_bonus, detail, order (defaults to its place in the list), buy_type, buy_limit_cnt,
	/// free_id, rebuy_discount, product_id, currency, package_price, detail_info [{item_type,
	/// item_amount, detail}].
	/// </summary>
	public MBShopItem(JSONNode node, MB_SHOP_POSITION eShopPos, int nIndex)
	{
		m_eShopPos = eShopPos;
		nID = node["id"].AsInt;
		sName = node["name"].Value;
		eTypeItem = (MB_SHOP_TYPE_ITEM)node["item_type"].AsInt;
		eTypePrice = (MB_SHOP_TYPE_PRICE)node["price_type"].AsInt;
		nPrice = node["price"].AsInt;
		dPrice = node["price"].AsDouble;
		nPriceSale = (node["price_sale"] != null) ? node["price_sale"].AsInt : nPrice;
		nCount = node["count"].AsInt;
		nCountBonus = node["count_bonus"].AsInt;
		strDetail = node["detail"].Value;
		nOrder = (node["order"] != null) ? node["order"].AsInt : nIndex;
		nBuyType = node["buy_type"].AsInt;
		nBuyLimitCoutn = node["buy_limit_cnt"].AsInt;
		FreeId = node["free_id"].AsInt;
		isRebuyDiscountItem = node["rebuy_discount"].AsInt == 1;
		strProductID = node["product_id"].Value;
		strPackageCurrency = node["currency"].Value;
		nPackagePrice = node["package_price"].AsDouble;
		JSONArray details = node["detail_info"].AsArray;
		for (int i = 0; details != null && i < details.Count; i++)
		{
			MBRewardInfo reward = new MBRewardInfo();
			reward.itemType = (MB_SHOP_TYPE_ITEM)details[i]["item_type"].AsInt;
			reward.amount = details[i]["item_amount"].AsDouble;
			reward.detail = details[i]["detail"].Value;
			if (eShopPos == MB_SHOP_POSITION.MONTHLY_AMOUNT_SHOP)
			{
				listMonthlyItemDetailInfo.Add(reward);
			}
			else if (eShopPos == MB_SHOP_POSITION.NONE)
			{
				listChannelRestoreItemDetailInfo.Add(reward);
			}
			else
			{
				listPackageItemDetailInfo.Add(reward);
			}
		}
	}

	/// <summary>
	/// A free pack (bought with its free pack id).
	/// </summary>
	public bool isFreePack
	{
		get
		{
			return FreeId > 0;
		}
	}

	public bool isMonthlyItem
	{
		get
		{
			return m_eShopPos == MB_SHOP_POSITION.MONTHLY_AMOUNT_SHOP;
		}
	}

	public bool isPackageItem
	{
		get
		{
			return m_eShopPos == MB_SHOP_POSITION.PACKAGE_ITEM || m_eShopPos == MB_SHOP_POSITION.PACKAGE_ITEM_AT_SHOP;
		}
	}

	public bool isTrophyShopItem
	{
		get
		{
			return m_eShopPos == MB_SHOP_POSITION.TROPHY_SHOP;
		}
	}

	/// <summary>
	/// The store page the item is bought from: the page it was loaded from, or for items of no
	/// page the page of its kind.
	/// </summary>
	public MB_SHOP_POSITION GetShopPos()
	{
		if (m_eShopPos != MB_SHOP_POSITION.NONE)
		{
			return m_eShopPos;
		}
		if (MBUtil.IsCharacterItem(eTypeItem))
		{
			return MB_SHOP_POSITION.CHARACTER_SHOP;
		}
		if (MBUtil.IsBuildingItem(eTypeItem))
		{
			return MB_SHOP_POSITION.BUILDING_SHOP;
		}
		if (eTypeItem == MB_SHOP_TYPE_ITEM.DICE)
		{
			return MB_SHOP_POSITION.DICE_SHOP;
		}
		return MB_SHOP_POSITION.MAIN_MENU;
	}

	/// <summary>
	/// The page of the diamond re-buy sale for character and building packs.
	/// </summary>
	public MB_SHOP_POSITION GetShopPosRebuyDiscount()
	{
		if (MBUtil.IsCharacterItem(eTypeItem))
		{
			return MB_SHOP_POSITION.SALE_DIAMOND_CHARACTER_SHOP;
		}
		if (MBUtil.IsBuildingItem(eTypeItem))
		{
			return MB_SHOP_POSITION.SALE_DIAMOND_BUILDING_SHOP;
		}
		return GetShopPos();
	}

	/// <summary>
	/// The name of what the price is paid in.
	/// </summary>
	public string GetPriceTypeString()
	{
		switch (eTypePrice)
		{
		case MB_SHOP_TYPE_PRICE.GOLD:
			return MBText.reward_gold_name;
		case MB_SHOP_TYPE_PRICE.DIAMOND:
			return MBText.reward_diamond_name;
		}
		return eTypePrice.ToString();
	}
}

using System.Collections.Generic;

/// <summary>
/// Readies the store for the shop: connects it (InApp.Init) and asks it for the products that the
/// shop lists registered in MBGlobal.mDicInAppProductInfo. The store's answers are kept by
/// NativePluginManager (dicProductInfo).
/// </summary>
public class FMIAPManager
{
	private static FMIAPManager _instance;

	public static FMIAPManager Instance()
	{
		if (_instance == null)
		{
			_instance = new FMIAPManager();
		}
		return _instance;
	}

	public bool m_bProductInfoReceived = false;

	public void InitializePurchasing()
	{
		if (MBBuildSetting.IS_FREE_SHOP)
			return;

		InApp.Init();

		List<string> listProductId = new List<string>(MBGlobal.Instance().mDicInAppProductInfo.Keys);
		NativePluginManager.Instance.InAppRequestProductInfo(listProductId, () =>
		{
			m_bProductInfoReceived = true;
		});
	}
}

using System.Collections.Generic;

/// <summary>
/// Connects the phone's store (once per run) when the main menu opens; receipts of purchases that
/// were paid but not yet granted come back from it and are replayed to the game server
/// (MBNetworkHTTP.RestoreIAPItems). A free-shop build has no store.
/// </summary>
public static class InApp
{
	public static bool s_bInitRequested = false;

	public static void Init()
	{
		if (MBBuildSetting.IS_FREE_SHOP || s_bInitRequested || NativePluginManager.Instance.isInAppInit)
			return;

		s_bInitRequested = true;
		NativePluginManager.Instance.InAppInit((bSuccess) =>
		{
			s_bInitRequested = false;
			Debug.Log("### InApp.Init: store " + (bSuccess ? "connected" : "not connected"));
		}, OnRestore);
	}

	private static void OnRestore(List<IAPReceipt> listReceipts)
	{
		if (listReceipts == null || listReceipts.Count == 0)
			return;

		if (MBGlobal.Instance().m_MainFrame != null)
			MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RestoreIAPItems(listReceipts));
	}
}

using SimpleJSON;
using UnityEngine;

/// <summary>
/// Loads the game's JSON text assets from the asset bundles through the game's own loader.
/// </summary>
public static class MBCommonData
{
	/// <summary>
	/// Loads the language table, then the text table of the given language into MBText.
	/// </summary>
	public static void loadInitialAsset(MB_LANGUAGE eLanguage)
	{
		MBLanguage.LoadData(JsonParseBundle(MBResConst.textassets, "Language"));
		JSONNode uiText = JsonParseBundle(MBResConst.textassets, "UIText@" + MBLanguage.GetCode(eLanguage));
		MBText.readJson(uiText["uitext"].AsArray);
	}

	/// <summary>
	/// Parses a JSON text asset of a bundle; "{a}" in the text stands for "@". Returns null when
	/// the asset is not found.
	/// </summary>
	public static JSONNode JsonParseBundle(string bundleName, string assetName)
	{
		TextAsset textAsset = MBUtil.LoadTextAssetBundleOrPath(bundleName, assetName);
		if (textAsset == null)
		{
			return null;
		}

		JSONNode node = JSON.Parse(textAsset.text.Replace("{a}", "@"));
		Resources.UnloadAsset(textAsset);
		return node;
	}
}

using SimpleJSON;

/// <summary>
/// One item type of the design data (item_type_info): type, name and icon.
/// </summary>
public class FMItemTypeInfo
{
	public int nType;

	public string strName = string.Empty;

	public int nIconID;

	/// <summary>
	/// Reads {type, name, icon_id}; without an icon_id the type is the icon.
	/// </summary>
	public FMItemTypeInfo(JSONNode node)
	{
		nType = node["type"].AsInt;
		strName = node["name"].Value;
		nIconID = (node["icon_id"] != null) ? node["icon_id"].AsInt : nType;
	}
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the friend mission in step with the server and counts its steps that are new to the
/// player: complete, not rewarded, and not yet seen (the seen steps are kept per player in
/// PlayerPrefs).
/// </summary>
public static class MBFriendMissionManager
{
	public static bool needToSync = true;

	private static HashSet<int> s_setSeen = new HashSet<int>();

	private static string ProgressKey
	{
		get
		{
			return MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "FriendMissionProgress");
		}
	}

	/// <summary>
	/// Asks the server for the friend mission when something marked it out of date.
	/// </summary>
	public static IEnumerator CoSyncFriendMission(MonoBehaviour owner, NetResponse result)
	{
		if (!needToSync)
		{
			yield break;
		}
		needToSync = false;
		yield return owner.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFriendMission(result));
	}

	public static void LoadProgressData()
	{
		s_setSeen.Clear();
		string saved = PlayerPrefs.GetString(ProgressKey, string.Empty);
		foreach (string part in saved.Split(','))
		{
			int id;
			if (int.TryParse(part, out id))
			{
				s_setSeen.Add(id);
			}
		}
	}

	public static void ClearProgressData()
	{
		s_setSeen.Clear();
		PlayerPrefs.DeleteKey(ProgressKey);
	}

	public static int GetNewCount()
	{
		int count = 0;
		foreach (MBInfoFriendMission mission in MBUserInfo.Instance.listFriendMission)
		{
			if (mission.IsComplete && !mission.m_isRewarded && !s_setSeen.Contains(mission.m_dataId))
			{
				count++;
			}
		}
		return count;
	}
}

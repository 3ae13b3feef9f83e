/*
 * Shows one weekly ranking result: the rank number, the reward type icon and the reward amount. A
 * null result leaves the UI unchanged. Each UI reference is optional and is skipped when it is not
 * assigned.
 */
using UnityEngine;

public class MBUIWeeklyRankingResult : MonoBehaviour
{
	/// <summary>
	/// 내 순위
	/// </summary>
    public UILabel labelRanking = null;
	
	/// <summary>
    /// 주급 타입
    /// </summary>
    public GameObject objRewardIconRoot = null;

    /// <summary>
    /// 주급 양
    /// </summary>
    public UILabel labelRewardAmount = null;

    /// <summary>
    /// 정보 테이블로 UI 업데이트
    /// </summary>
    /// <param name="result"></param>
    public void UpdateInfo(MBWeeklyRankingResult result)
    {
        if (result == null) return;

        if (labelRanking != null)
        {
            labelRanking.text = result.ranking.ToString();
        }

        if (objRewardIconRoot != null)
        {
            MBUISelector iconSelector = MBUtil.GetRewardIconSelector(objRewardIconRoot);

            if (iconSelector != null)
            {
                // MBUtil maps the reward type to the selector index of the matching icon.
                iconSelector.SetActiveUI(MBUtil.GetUINumByRewardType(result.rewardType));
            }
        }

        if (labelRewardAmount != null)
        {
            // The amount is shown with an "x" in front, for example 300 becomes "x300".
            labelRewardAmount.text = string.Format("x{0}", result.rewardAmount);
        }
    }
}

using UnityEngine;

/// <summary>
/// 세계 보상 리스트 개별 요소
/// </summary>
public class MBUIWorldRankingRewardInfo : MonoBehaviour
{
    /// <summary>
    /// 보상 범위 레이블
    /// </summary>
    public UILabel labelRewardRange = null;

    /// <summary>
    /// 보상 양 레이블
    /// </summary>
    public UILabel labelRewardAmount = null;

    /// <summary>
    /// 보상 타입을 표시할 루트 객체
    /// </summary>
    public GameObject objRewardIconRoot = null;

    /// <summary>
    /// UI 업데이트
    /// </summary>
    /// <param name="index">업데이트 할 세계 랭킹 보상 테이블을 가리키는 인덱스</param>
    public void UpdateInfo(int index)
    {
        // 유효하지 않은 인덱스 참조
        if (index < 0) return;

        // 유효하지 않은 인덱스 참조
        if (index >= MBRankRewardData.s_listWorldRankRewards.Count) return;

        // 잘못된 데이터 참조
        if (MBRankRewardData.s_listWorldRankRewards[index] == null)
        {
            // A null entry hides this row instead of showing stale data.
            gameObject.SetActive(false);
            return;
        }

        // 보상 범위 업데이트
        if (labelRewardRange != null)
        {
            // The lower bound comes from the next entry, so the list runs from lower to higher
            // tiers; the last entry has no next one and uses 0.
            int preUserPercentage = ((index + 1) < MBRankRewardData.s_listWorldRankRewards.Count) ? MBRankRewardData.s_listWorldRankRewards[index + 1].userPercentage : 0;
            int curUserPercentage = MBRankRewardData.s_listWorldRankRewards[index].userPercentage;


            // The last entry is the top tier and uses its own range text.
            if (index == MBRankRewardData.s_listWorldRankRewards.Count - 1)
            {
                // 최상위 예외 처리
                labelRewardRange.text = string.Format(MBText.popup_ranking_reward_board_world_top_range_text, preUserPercentage, curUserPercentage);

            }
            else
            {

                labelRewardRange.text = string.Format(MBText.popup_ranking_reward_board_world_range_text, preUserPercentage, curUserPercentage);
            }
        }

        if (objRewardIconRoot != null)
        {
            MBUISelector iconSelector = MBUtil.GetRewardIconSelector(objRewardIconRoot);

            if (iconSelector != null)
            {
                iconSelector.SetActiveUI(MBUtil.GetUINumByRewardType(MBRankRewardData.s_listWorldRankRewards[index].reward.itemType));
            }
        }

        if (labelRewardAmount != null)
        {
            // The quantity unit for the item type is the format string, with the amount filled
            // into it.
            labelRewardAmount.text = string.Format(MBUtil.GetRewardQuantityUnit(MBRankRewardData.s_listWorldRankRewards[index].reward.itemType), MBRankRewardData.s_listWorldRankRewards[index].reward.amount);
        }
    }
}

using UnityEngine;

/// <summary>
/// 한세션당 땅에대한 아이템 활용 갯수 2개로 제한에 대한 정보..
/// </summary>
public class FMLanditemActiveInfo
{
    public int m_nLandid = 0;
    public int m_nItemid = 0;
    /// <summary>
    /// Counts uses of m_nItemid on m_nLandid; every field starts at 0.
    /// </summary>
    public int m_nActiveCnt = 0;
}

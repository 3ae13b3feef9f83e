/*
 * Holds the settings of one room level: its id, a sequence number, a min–max range, card and land
 * buff values, a safe-money amount, a forced land-purchase flag and a display name. The
 * constructor fills every field. The id, the flag and both buffs are read-only after that, while
 * the rest can be changed through setters.
 */
using UnityEngine;

public class ChannelInfo
{
    private eROOM_LEVEL m_id;
    private int m_seq;
    private double m_min;
    private double m_max;
    private int m_bdcard_buff;
    private int m_safe_money;
    private string m_name;
    private bool m_bForcebuyLand;
    private int m_land_buff;
    /// <summary>
    /// The parameter order is not the field order: cardBuff comes before landBuff, then safeMoney,
    /// bForceBuyLand and name. Callers must pass the arguments in this order, because swapping the
    /// two int buffs or safeMoney still compiles.
    /// </summary>
    public ChannelInfo(eROOM_LEVEL id, int seq, double min, double max, int cardBuff, int landBuff, int safeMoney, bool bForceBuyLand, string name)
    {
        m_id = id;
        m_seq = seq;
        m_min = min;
        // Nothing checks that min is not greater than max.
        m_max = max;
        m_bdcard_buff = cardBuff;
        m_land_buff = landBuff;
        m_safe_money = safeMoney;
        m_bForcebuyLand = bForceBuyLand;
        m_name = name;
    }

    public eROOM_LEVEL ID
    {
        get
        {
            return m_id;
        }
    }

    public int Seq
    {
        get
        {
            return m_seq;
        }
        set
        {
            m_seq = value;
        }
    }

    public double Min
    {
        get
        {
            return m_min;
        }
        set
        {
            m_min = value;
        }
    }

    public double Max
    {
        get
        {
            return m_max;
        }
        set
        {
            m_max = value;
        }
    }

    public int SafeMoney
    {
        get
        {
            return m_safe_money;
        }
        set
        {
            m_safe_money = value;
        }
    }

    public string Name
    {
        get
        {
            return m_name;
        }
        set
        {
            m_name = value;
        }
    }

    public bool GetForceBuyLand
    {
        get
        {
            return m_bForcebuyLand;
        }
    }

    public int CardBuff
    {
        get
        {
            return m_bdcard_buff;
        }
    }


    public int LandBuff
    {
        get
        {
            return m_land_buff;
        }
    }
}

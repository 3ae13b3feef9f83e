/*
 * A popup that lists every stat with a positive value. SetData has to run before Start to supply
 * the title and a value list indexed by MB_STAT. Start walks the enum, reuses or adds one grid
 * slot per shown stat, collects its MBStatData, sorts the list with WORLD_TRAVEL_SALE first and
 * the rest in enum order, and hands rows to UpdateElement. UpdateElement fills each row and pushes
 * later rows down when earlier text runs tall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Popup_Stat : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Stat";
    List<Popup_Stat.StatData> mInfoList = new List<Popup_Stat.StatData>();
    List<int> mData;
    public MBGridOptimized m_grid;
    public UILabel m_Title;
    private string m_titleTXT = string.Empty;
    /// <summary>
    /// The total extra height of the rows filled so far, used to shift each later row down.
    /// </summary>
    private float m_AddPos;
    protected override void Start()
    {
        base.Start();
        int index = 0;
        // Starting at MB_STAT.NULL is harmless because GetStat returns 0 for it, so it is skipped.
        for (MB_STAT i = MB_STAT.NULL; i < MB_STAT.MAX; ++i)
        {
            int val = GetStat(i);
            if (val <= 0)
            {
                continue;
            }
            // Existing grid elements are reused first, and new ones are inserted only past the
            // current count.
            if (index < m_grid.Elements.Count)
            {
                m_grid.SetObject(index, 0);
            }
            else
            {
                ((MBGrid)m_grid).InsertObject(index, 0);
            }
            mInfoList.Add(new StatData(i, MBStatData.GetStatData(i)));
            index++;
        }
        MBNGUIUtil.SetLabelText(m_Title, m_titleTXT);

        mInfoList.Sort(Comparer);
        
        m_grid.OnElementUpdate = UpdateElement;
    }

    /// <summary>
    /// Nulls sort last and WORLD_TRAVEL_SALE sorts first. Everything else keeps enum order.
    /// </summary>
    private int Comparer(StatData a, StatData b)
    {
        if (a == null && b == null) return 0;
        if (a == null) return 1;
        if (b == null) return -1;
        if ((object)a == (object)b) return 0;
            
        int compareResult = a.m_stat.CompareTo(b.m_stat);
        
        if (a.m_stat == MB_STAT.WORLD_TRAVEL_SALE)
            return -1;
        if (b.m_stat == MB_STAT.WORLD_TRAVEL_SALE)
            return 1;

        return compareResult; 
    }

    public void SetData(string title, List<int> data)
    {
        mData = data;
        m_titleTXT = title;
    }

    /// <summary>
    /// Returns 0 for NULL, MAX or anything outside that range, for a missing list, or for an index
    /// past the list's end. Any of these hides the stat.
    /// </summary>
    public int GetStat(MB_STAT eStat)
    {
        if (eStat <= MB_STAT.NULL || eStat >= MB_STAT.MAX)
            return 0;

        if (mData == null || (int)eStat >= mData.Count)
            return 0;

        return mData[(int)eStat];
    }

    /// <summary>
    /// Binder slot 0 holds the name label and slot 1 the info label. The result depends on rows
    /// being filled once each in index order, because m_AddPos only grows.
    /// </summary>
    public void UpdateElement(int index, int type, GameObject obj)
    {
        MBUIBinder binder = obj.GetComponent<MBUIBinder>() as MBUIBinder;
        UILabel name = binder.GetUI(0).GetComponent<UILabel>();
        UILabel info = binder.GetUI(1).GetComponent<UILabel>() as UILabel;

        Transform lineTransform = obj.transform.Find("line");

        name.text = mInfoList[index].m_data.name;
        info.text = mInfoList[index].m_data.info;

        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y - m_AddPos);
        // Only the part of the info text above 100 counts. Height 160 gives 60: the name moves
        // down 30, the divider 60, and every later row 60 more.
        float area = (info.height > 100) ? info.height - 100 : 0;
        if ((index + 1) == mInfoList.Count)
        {
            // The last row hides its divider line.
            lineTransform.gameObject.SetActive(false);
        }
        else
        {
            lineTransform.localPosition = new Vector3(lineTransform.localPosition.x, lineTransform.localPosition.y - (area));
        }
        name.transform.localPosition = new Vector3(name.transform.localPosition.x, name.transform.localPosition.y - (area / 2));
        if (info.height < 100)
        {
            // A short info label is placed at half its height minus 15, for example height 60
            // gives y 15.
            info.transform.localPosition = new Vector3(info.transform.localPosition.x, (info.height / 2) - 15);
        }
        m_AddPos += area;
    }

    public void OnClickedClose()
    {
        CloseStart();
    }

    /// <summary>
    /// Left empty, so the back key does nothing for this popup.
    /// </summary>
    public override void OnClickedBackKey()
    {
    }

    protected override void RemovePopup()
    {
        base.RemovePopup();
    }

    class StatData
    {
        public MB_STAT m_stat;
        public MBStatData m_data;
        public StatData(MB_STAT stat, MBStatData data)
        {
            this.m_stat = stat;
            this.m_data = data;
        }
    }
}

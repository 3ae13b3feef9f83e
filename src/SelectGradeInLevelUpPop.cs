/*
 * Holds a popup of four grade filters and the list of card grades the user has ticked. Open lights
 * each check mark from m_selectGrade. For each of four slots, it shows the normal button when
 * MBCharacterManager.GetAutoPickList returns any characters for equipedChar in that slot's grades,
 * otherwise the gray one. The click handlers flip a check object and add or remove the matching
 * grades, with the CB slot standing for LV_1 and LV_2 together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectGradeInLevelUpPop : MonoBehaviour
{
    /// <summary>
    /// Add is not checked for duplicates, and SELECT_GRADE returns this same list, so callers see
    /// the handlers' edits directly.
    /// </summary>
    private List<MB_CARD_GRADE> m_selectGrade = new List<MB_CARD_GRADE>();
    public List<MB_CARD_GRADE> SELECT_GRADE
    {
        get { return m_selectGrade; }
    }

    /// <summary>
    /// Sized by the inspector; Open lights these by grade and expects indexes 0 to 3.
    /// </summary>
    public GameObject[] m_gradeCheck = new GameObject[4];

    /// <summary>
    /// Unity also calls a MonoBehaviour method named Reset in the editor when the component is
    /// added or reset.
    /// </summary>
    public void Reset()
    {
        m_selectGrade.Clear();
    }

    public bool IsOpen()
    {
        // False when any parent is inactive, even if this object itself is active.
        return this.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Paired by index: Open shows exactly one of m_btOrigin[i] and m_btGray[i].
    /// </summary>
    public GameObject[] m_btOrigin = new GameObject[4];
    public GameObject[] m_btGray = new GameObject[4];

    public void Open(MBInfoCharacterData equipedChar)
    {
        List<MBInfoCharacterData> check = new List<MBInfoCharacterData>();

        // All marks are cleared first, so marks for grades removed since the last open do not
        // linger.
        for (int i = 0; i < m_gradeCheck.Length; i++)
            m_gradeCheck[i].SetActive(false);

        for (int i = 0; i < m_selectGrade.Count; i++)
        {
            // Ncommon and LV_2 share slot 0; any other grade lights slot (int)grade - 1, so a
            // grade with underlying value 3 lights slot 2.
            if (m_selectGrade[i] == MB_CARD_GRADE.Ncommon || m_selectGrade[i] == MB_CARD_GRADE.LV_2)
            {
                m_gradeCheck[0].SetActive(true);
            }
            else
            {
                m_gradeCheck[(int)m_selectGrade[i] - 1].SetActive(true);
            }
        }

        for (int i = 0; i < m_btOrigin.Length; i++)
        {
            switch (i)
            {
                case 0:
                    // Slot 0 is enabled when either LV_1 or LV_2 yields candidates; slots 1 to 3
                    // each test one grade.
                    check = MBCharacterManager.GetAutoPickList(equipedChar, new List<MB_CARD_GRADE>() { MB_CARD_GRADE.LV_1, MB_CARD_GRADE.LV_2 });
                    break;
                case 1:
                    check = MBCharacterManager.GetAutoPickList(equipedChar, new List<MB_CARD_GRADE>() { MB_CARD_GRADE.LV_3 });
                    break;
                case 2:
                    check = MBCharacterManager.GetAutoPickList(equipedChar, new List<MB_CARD_GRADE>() { MB_CARD_GRADE.LV_4 });
                    break;
                case 3:
                    check = MBCharacterManager.GetAutoPickList(equipedChar, new List<MB_CARD_GRADE>() { MB_CARD_GRADE.LV_5 });
                    break;
            }
            // Count > 0 and Count < 1 are complementary, so one button of the pair is always
            // visible.
            m_btOrigin[i].SetActive(check.Count > 0);
            m_btGray[i].SetActive(check.Count < 1);
        }
        this.gameObject.SetActive(true);
    }
    
    public void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClickGrade_S(GameObject obj)
    {
        // The state is read back through activeInHierarchy, so with an inactive parent the click
        // always counts as an untick.
        obj.SetActive(obj.activeInHierarchy ? false : true);

        if (obj.activeInHierarchy)
        {
            m_selectGrade.Add(MB_CARD_GRADE.LV_5);
        }
        else
        {
            if (m_selectGrade.Contains(MB_CARD_GRADE.LV_5))
            {
                // Remove deletes a single occurrence, so each tick is undone by exactly one
                // untick.
                m_selectGrade.Remove(MB_CARD_GRADE.LV_5);
            }
        }
    }

    public void OnClickGrade_APLUS(GameObject obj)
    {
        obj.SetActive(obj.activeInHierarchy ? false : true);

        if (obj.activeInHierarchy)
        {
            m_selectGrade.Add(MB_CARD_GRADE.LV_4);
        }
        else
        {
            if (m_selectGrade.Contains(MB_CARD_GRADE.LV_4))
            {
                m_selectGrade.Remove(MB_CARD_GRADE.LV_4);
            }
        }
    }

    public void OnClickGrade_A(GameObject obj)
    {
        obj.SetActive(obj.activeInHierarchy ? false : true);

        if (obj.activeInHierarchy)
        {
            m_selectGrade.Add(MB_CARD_GRADE.LV_3);
        }
        else
        {
            if (m_selectGrade.Contains(MB_CARD_GRADE.LV_3))
            {
                m_selectGrade.Remove(MB_CARD_GRADE.LV_3);
            }
        }
    }

    public void OnClickGrade_CB(GameObject obj)
    {
        obj.SetActive(obj.activeInHierarchy ? false : true);

        if (obj.activeInHierarchy)
        {
            // Both grades are added so this slot matches Open's slot 0 button, which checks LV_1
            // and LV_2 together.
            m_selectGrade.Add(MB_CARD_GRADE.LV_2);
            m_selectGrade.Add(MB_CARD_GRADE.LV_1);
        }
        else
        {
            if (m_selectGrade.Contains(MB_CARD_GRADE.LV_2))
            {
                m_selectGrade.Remove(MB_CARD_GRADE.LV_2);
            }

            if (m_selectGrade.Contains(MB_CARD_GRADE.LV_1))
            {
                m_selectGrade.Remove(MB_CARD_GRADE.LV_1);
            }
        }
    }
}

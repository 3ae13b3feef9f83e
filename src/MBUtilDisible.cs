/*
 * Each time the component is enabled, it schedules one delayed action for every entry in
 * m_listObj. After m_listFTime[i] seconds, the object is destroyed or deactivated according to
 * m_listOption[i]. The three lists are matched by index, so the option and time lists need at
 * least as many entries as m_listObj.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBUtilDisible : MonoBehaviour
{

    public enum optionType
    {
        VISIBLE,
        DESTORY
    }

    public List<GameObject> m_listObj;
    public List<optionType> m_listOption;
    public List<float> m_listFTime;

    void DestoryAction(int i)
    {

        // The lambda captures the parameter i of this call, so each delayed action keeps its own
        // index.
        MBGlobal.Instance().DelayFunc(m_listFTime[i], () => {
            if (m_listOption[i] == optionType.DESTORY)
            {
                DoDestroy(m_listObj[i]);
            }
            else
            {
                DoDisable(m_listObj[i]);
            }
        });
    }

    void OnEnable()
    {
        for (int i = 0; i < m_listObj.Count; ++i)
        {
            DestoryAction(i);
        }
    }

    void DoDestroy(GameObject _obj)
    {
        DestroyObject(_obj);
    }

    void DoDisable(GameObject _obj)
    {
        _obj.SetActive(false);
    }
}

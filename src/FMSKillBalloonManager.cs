/*
 * Pools and places the skill balloon effects that appear beside a player's info panel. MakeBalloon
 * stores the request in shared fields and maps the player's panel order to one of four screen
 * corners. It then gets that corner's base position and either reuses an idle pooled balloon of
 * the matching left or right prefab through RecycleObj or loads a new one through MakeObj. Each
 * balloon gets a completion callback that marks its pool entry idle and hides it so later requests
 * can reuse it. AllDestoryObj destroys every pooled object and empties the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class FMSKillBalloonManager : Singleton<FMSKillBalloonManager>
{
    //스킬 결과 액션
    private System.Action m_CompleteAction;  
    //Skill Balloon List
    private List<FMSkillBalloonClass> m_listBalloon;

    public enum BalloonPos
    {
        Null = -1,
        LeftTop = 0,
        LeftBottom = 1,
        RightTop = 2,
        RightBottom = 3,
        Max,
    }

    public enum BalloonShowType
    {
        Null,
        Character,
        Building,
    }

    public enum BalloonSkillType
    {
        Null,
        Bankrupt,       //파산
        MyBuildingUp,   //내건물 업그레이드
        AllyBuildingUp, //타유저건물 업그레이드
        Max,
    }
    public enum DirectionPos
    {
        Null,
        Left,       //왼쪽
        Right,       //오른쪽
    }

    /// <summary>
    /// FMSkillBalloonClass
    /// </summary>
    public class FMSkillBalloonClass
    {
        public GameObject m_objBalloon;        //Balloob Prefab
        public bool m_bUse;                     //prefab사용여부
        public BalloonPos eBalloonPos;          //위치
        public DirectionPos eDirection;         //방향

        public FMSkillBalloonClass()
        {
            m_objBalloon = null;
            m_bUse = false;
            eBalloonPos = BalloonPos.Null;
            eDirection = DirectionPos.Null;
        }
    }

    /// <summary>
    /// Creates the empty pool when the singleton is constructed.
    /// </summary>
    private FMSKillBalloonManager()
    {
        if (m_listBalloon == null)
        {
            m_listBalloon = new List<FMSkillBalloonClass>();
        }
        else
        {
            m_listBalloon.Clear();
        }
    }

    /// <summary>
    /// Maps the panel order to a corner: order 0 to LeftTop, 1 to RightBottom, 2 to RightTop and 3
    /// to LeftBottom. Any other order falls back to LeftTop.
    /// </summary>
    public BalloonPos GetPos(MBChessMan chessman)
    {
        BalloonPos ePos = BalloonPos.LeftTop;
        switch (chessman.e_UserInfoOrder)
        {
            case MB_CHESSMAN_USERINFO.ORDER_0:
                ePos = BalloonPos.LeftTop;
                break;
            case MB_CHESSMAN_USERINFO.ORDER_1:
                ePos = BalloonPos.RightBottom;
                break;
            case MB_CHESSMAN_USERINFO.ORDER_2:
                ePos = BalloonPos.RightTop;
                break;
            case MB_CHESSMAN_USERINFO.ORDER_3:
                ePos = BalloonPos.LeftBottom;
                break;
        }
        return ePos;
    }

    /// <summary>
    /// Besides returning the corner's base position, this moves every balloon already showing in
    /// that corner by 160 on y. Top corners move by -160 and bottom corners by +160, so a new
    /// balloon placed at the base position does not cover them. Each call moves them again.
    /// </summary>
    public Vector3 GetPosition(BalloonPos _ePos)
    {
        Vector3 vPos = Vector3.zero;
        for (int i = 0; i < m_listBalloon.Count; i++)
        {
            var class_Balloon = m_listBalloon[i];
            if(class_Balloon != null && class_Balloon.m_objBalloon != null && class_Balloon.m_bUse == true
                && class_Balloon.eBalloonPos == _ePos)
            {
                Vector3 _vPos = class_Balloon.m_objBalloon.transform.localPosition;
                float ftemp = 0;
                if(_ePos == BalloonPos.LeftTop || _ePos == BalloonPos.RightTop)
                {
                    ftemp = -160f;
                }
                else
                {
                    ftemp = 160f;
                }
                class_Balloon.m_objBalloon.transform.localPosition = new Vector3(_vPos.x, _vPos.y+ftemp, _vPos.z);
            }
        }

        switch (_ePos)
        {
            case BalloonPos.LeftTop:
                // Base positions: left corners at x -456, right corners at x 452, top at y 288 and
                // bottom at y -288.
                vPos = new Vector3(-456f, +288, 0);
                break;

            case BalloonPos.LeftBottom:
                vPos = new Vector3(-456f, -288, 0);
                break;

            case BalloonPos.RightTop:
                vPos = new Vector3(452, 288, 0);
                break;

            case BalloonPos.RightBottom:
                vPos = new Vector3(452, -288, 0);
                break;
        }
        return vPos;
    }

    private MBChessMan m_chessman;
    private BalloonShowType m_eShowType;
    private BalloonSkillType m_eSkillType;
    private int m_nSkillIdx;
    private bool m_bExpire;
    private FMSkillBalloon m_skillScript;
    
    /// <summary>
    /// The show type, skill type, skill index and expire flag go into shared fields, which MakeObj
    /// and RecycleObj read while building the balloon. The skillExp value is passed straight
    /// through.
    /// </summary>
    public void MakeBalloon(MBChessMan chessman, BalloonShowType eShowType, BalloonSkillType eSkillType, int nBuildingSkill, bool bExpire = false, int skillExp = 0)
    {
        string OrderName = MBGameUserInfoManager.Instance().GetUserInfoStringSubfix(chessman.e_UserInfoOrder);

        m_chessman = chessman;
        m_eShowType = eShowType;
        m_eSkillType = eSkillType;
        m_nSkillIdx = nBuildingSkill;
        m_bExpire = bExpire;

        //방향
        BalloonPos ePos = BalloonPos.LeftTop;
        ePos = GetPos(chessman);

        //기본 설정위치
        Vector3 vPos = GetPosition(ePos);
        bool bMakeFlag = true;
        int nTempIdx = 0;
        // Looks for the first idle entry whose prefab side matches the corner. Left entries serve
        // LeftTop and LeftBottom. Any entry not marked Left is treated as right-side and serves
        // RightTop and RightBottom. When nothing matches, bMakeFlag stays true and a new balloon
        // is loaded.
        for (int i = 0; i < m_listBalloon.Count; ++i)
        {
            FMSkillBalloonClass class_Balloon = m_listBalloon[i];
            if (class_Balloon != null && class_Balloon.m_objBalloon != null && class_Balloon.m_bUse == false)
            {
                if (class_Balloon.eDirection == DirectionPos.Left)
                {
                    if (BalloonPos.LeftBottom == ePos || BalloonPos.LeftTop == ePos)
                    {
                        bMakeFlag = false;
                        nTempIdx = i;
                        break;
                    }
                }
                else
                {
                    if (BalloonPos.RightBottom == ePos||
                        BalloonPos.RightTop == ePos)
                    {
                        bMakeFlag = false;
                        nTempIdx = i;
                        break;
                    }
                }
            }
        }

        Debug.Log(string.Format("#### 유저스킬 이팩트, MakePrefab:{0}", bMakeFlag));
        if (bMakeFlag)
        {
            MakeObj(ePos, vPos, eShowType, m_nSkillIdx, skillExp);
        }
        else
        {
            RecycleObj(nTempIdx, ePos, vPos, eShowType, m_nSkillIdx, skillExp);
        }
    }

    /// <summary>
    /// Loads the left or right balloon prefab by corner, initialises it from the shared fields and
    /// hands it the corner's UI parent, the position and a completion callback. The entry joins the
    /// pool only when the prefab loads. bPosChange is always false here.
    /// </summary>
    public void MakeObj(BalloonPos ePos, Vector3 vPos, BalloonShowType eShowType, int nskillIdx, int skillExp = 0)
    {
        //올라오는 부모 Ui
        GameObject objParent = null;
        m_skillScript = null;
        bool bPosChange = false;
        switch (ePos)
        {
            case BalloonPos.LeftTop:
                objParent = MBGamePlayManager.Instance().m_SceneGame.m_objUiLeftTop;
                break;
            case BalloonPos.LeftBottom:
                objParent = MBGamePlayManager.Instance().m_SceneGame.m_objUiLeftBottom;
                break;
            case BalloonPos.RightTop:
                objParent = MBGamePlayManager.Instance().m_SceneGame.m_objUiRightTop;
                break;
            case BalloonPos.RightBottom:
                objParent = MBGamePlayManager.Instance().m_SceneGame.m_objUiRightBottom;
                break;
        }

        FMSkillBalloonClass balloonClass = new FMSkillBalloonClass();
        string strSkillPrefab = string.Empty;
        if (BalloonPos.LeftBottom == ePos || BalloonPos.LeftTop == ePos)
        {
            strSkillPrefab = "CharSkillBalloon_L";
        }
        else
        {
            strSkillPrefab = "CharSkillBalloon_R";
        }
        balloonClass.m_objBalloon = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + strSkillPrefab);
        if (balloonClass.m_objBalloon != null)
        {
            m_skillScript = balloonClass.m_objBalloon.GetComponent<FMSkillBalloon>();

            m_skillScript.Init(m_eShowType, m_eSkillType, nskillIdx, m_bExpire, skillExp);

            //스킬 취소
            m_CompleteAction = () =>
            {
                balloonClass.m_bUse = false;
                balloonClass.m_objBalloon.SetActive(false);
                balloonClass.eBalloonPos = BalloonPos.Null;
            };

            m_skillScript.SetPos(objParent.transform, vPos, m_chessman, bPosChange, m_CompleteAction, eShowType);

            balloonClass.m_bUse = true;
            balloonClass.eBalloonPos = ePos;
            if (BalloonPos.LeftBottom == ePos || BalloonPos.LeftTop == ePos)
            {
                balloonClass.eDirection = DirectionPos.Left;
            }
            else
            {
                balloonClass.eDirection = DirectionPos.Right;
            }
            m_listBalloon.Add(balloonClass);

            // Clearing the field does not affect the balloon: SetPos already received its own
            // reference to the delegate.
            if (m_CompleteAction != null)
            {
                m_CompleteAction = null;
            }
        }
    }

    /// <summary>
    /// Reuses the pooled balloon at nIdx. Its side, and so its prefab, already matches the corner
    /// because MakeBalloon only picks matching entries. Unlike MakeObj, bPosChange is true for the
    /// two left corners and false for the right ones.
    /// </summary>
    public void RecycleObj(int nIdx, BalloonPos ePos, Vector3 vPos, BalloonShowType eShowType, int nSkillIdx, int skillExp = 0)
    {
        //올라오는 부모 Ui
        GameObject objParent = null;
        m_skillScript = null;
        bool bPosChange = false;
        switch (ePos)
        {
            case BalloonPos.LeftTop:
                objParent = MBGamePlayManager.Instance().m_SceneGame.m_objUiLeftTop;
                bPosChange = true;
                break;
            case BalloonPos.LeftBottom:
                objParent = MBGamePlayManager.Instance().m_SceneGame.m_objUiLeftBottom;
                bPosChange = true;
                break;
            case BalloonPos.RightTop:
                objParent = MBGamePlayManager.Instance().m_SceneGame.m_objUiRightTop;
                break;
            case BalloonPos.RightBottom:
                objParent = MBGamePlayManager.Instance().m_SceneGame.m_objUiRightBottom;
                break;
        }

        m_skillScript = m_listBalloon[nIdx].m_objBalloon.GetComponent<FMSkillBalloon>();
        if (m_skillScript != null)
        {
            m_skillScript.Init(m_eShowType, m_eSkillType, nSkillIdx, m_bExpire, skillExp);

            if (m_CompleteAction != null)
            {
                m_CompleteAction = null;
            }
            //스킬 취소
            m_CompleteAction = () =>
            {
                m_listBalloon[nIdx].m_bUse = false;
                m_listBalloon[nIdx].m_objBalloon.SetActive(false);
                m_listBalloon[nIdx].eBalloonPos = BalloonPos.Null;
            };

            m_skillScript.SetPos(objParent.transform, vPos, m_chessman, bPosChange, m_CompleteAction, eShowType);

            // The entry is marked in use with its new corner only after SetPos has been called,
            // and only if the balloon has an FMSkillBalloon component.
            if (m_listBalloon[nIdx] != null)
            {
                m_listBalloon[nIdx].m_bUse = true;
                m_listBalloon[nIdx].eBalloonPos = ePos;
            }
        }
    }
    
    /// <summary>
    /// Destroys each pooled balloon object, resets its flags and then empties the list. The next
    /// MakeBalloon call therefore always loads a fresh prefab.
    /// </summary>
    public void AllDestoryObj()
    {
        if (m_listBalloon != null)
        {
            for (int i = 0; i < m_listBalloon.Count; ++i)
            {
                FMSkillBalloonClass class_Balloon = m_listBalloon[i];

                if (class_Balloon != null && class_Balloon.m_objBalloon != null)
                {
                    MBUtil.DestroyObject(class_Balloon.m_objBalloon);
                    class_Balloon.m_bUse = false;
                    class_Balloon.eBalloonPos = BalloonPos.Null;
                }
            }
            m_listBalloon.Clear();
        }
    } 
}

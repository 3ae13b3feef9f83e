/*
 * Registers itself with MBButtonManager on Awake, owns a bundle processor that Start initialises
 * and Update ticks every frame, and applies money changes to chessmen looked up by order. SetMoney
 * compares incoming cash and total against the chessman's current values. It then either routes
 * the difference through ChangeAsset when bView is set, or writes the values directly and plays an
 * animation. Competition mode takes a separate branch.
 */
using UnityEngine;

public class MBButton : MonoBehaviour {

    private int n_GUIFontSize = 30;

	public MB_BUTTON_TYPE e_Type;

	Vector3 v_ObjMoneyFlowDestPos;
	Vector3 v_ObjMoneyFlowStartPos;

	MBBundleProcessor	m_cBundleProc = new MBBundleProcessor();

	Rect windowRect;
    public Color m_ColorPopupBG;

	//---------------------------------------------------
	void Awake()
	{
		MBButtonManager btn_Manager = MBButtonManager.Instance();
		btn_Manager.AddButton(this);
	}


	// Use this for initialization
	void Start () {
        // Dark grey at 217/255 alpha, about 85% opaque.
        m_ColorPopupBG = new Color(13.0f / 255.0f, 13.0f / 255.0f, 13.0f / 255.0f, 217.0f/255.0f);
		m_cBundleProc.InitBundle();
	}


	// Update is called once per frame
	void Update () {
		m_cBundleProc.UpdateBundles();
	}


    public void CreateBundles()
    {

    }


    public MBBundleProcessor GetBundleProcessor()
    {
        return m_cBundleProc;
    }

    /// <summary>
    /// Unless _bTotalAsset is set, the delta is added to both total assets and cash, e.g. total 500
    /// and cash 200 with +50 become 550 and 250; when it is set, only total assets change.
    /// </summary>
    public void ChangeAsset(MB_CHESSMAN e_Order, double _dMoney, bool _bTotalAsset = false)
    {
		// A zero delta returns before any lookup or animation.
		if(_dMoney == 0)
			return;

		double dMoney = _dMoney;

		MBChessMan cm = MBChessManManager.Instance().GetChessManByOrder(e_Order);
		if(_bTotalAsset)
		{
			cm.SetMoneyData(_dMoney + cm.GetMoneyTotal(), cm.GetMoneyCash());
			cm.TotalMoneyAni(true);
			return;
		}
		cm.SetMoneyData(_dMoney + cm.GetMoneyTotal(), _dMoney + cm.GetMoneyCash());
		cm.CashMoneyAni(true, true);
    }

    /// <summary>
    /// Overwrites cash and total outright and shows the total difference as a gold effect, e.g.
    /// total 1000 and dAsset 1200 show 200.
    /// </summary>
    public void SetSalayMoney(MB_CHESSMAN e_Order, double dMoney, double dAsset)
    {
        MBChessMan cm = MBChessManManager.Instance().GetChessManByOrder(e_Order);
        double ddMoney = 0;

        double dCashMoney = cm.GetMoneyCash();
        double dTotalMoney = cm.GetMoneyTotal();

        ddMoney = dMoney - dCashMoney;

		if (cm != null)
		{
            double ddTotalMoney = 0;
            ddTotalMoney = dAsset - dTotalMoney;
            cm.obj_UserInfo.SetGoldEffect(ddTotalMoney);
        }

        cm.SetMoneyData(dAsset, dMoney);
        cm.CashMoneyAni(true, true);
	

    }

    public void SetMoney(MB_CHESSMAN e_Order, double dMoney, double dAsset, bool bView = false)
	{
		if(!MBGlobal.Instance().IsCompetition)
		{
			MBChessMan cm = MBChessManManager.Instance().GetChessManByOrder(e_Order);
			bool bTotal = false;

			double ddMoney = 0;

			double dCashMoney = cm.GetMoneyCash();
			double dTotalMoney = cm.GetMoneyTotal();
			// 캐쉬가 바뀐 경우 - 그리고 월급 받기 상태
			if(dMoney != dCashMoney)
				ddMoney = dMoney - dCashMoney;
			else
			{
				bTotal = true;
				// Total이 바뀐 경우 - 그리고 월급 받기
				if(dAsset != dTotalMoney)
					ddMoney = dAsset - dTotalMoney;
				// 총 자산가에 변경이 없는 경우
				else
					return;
			}

			// With no delta or a pending bonus salary, nothing happens unless the action state is
			// TRAVEL_SELECT.
			if(ddMoney == 0 || cm.m_dBonusSalary != 0)
				if(MBGamePlayManager.Instance().GetActionState() != MB_ACTION_STATE.TRAVEL_SELECT)
					return;

			if(bView)
			{
				// Example: cash 200→250, total 500→600 gives ddMoney 50. This call makes 550/250,
				// and the next adds (600−500)−50 = 50 to total only, giving 600/250.
				ChangeAsset(cm.e_Order, ddMoney, bTotal);
				if(!bTotal)
					ChangeAsset(cm.e_Order, (dAsset - dTotalMoney) - ddMoney, true);
			}
			else
			{
				if (cm != null)
				{
					double ddTotalMoney = 0;
					ddTotalMoney = dAsset - dTotalMoney;
					cm.obj_UserInfo.SetGoldEffect(ddTotalMoney);
				}
				cm.SetMoneyData(dAsset, dMoney);

				// A cash change plays the cash animation; otherwise only the total animation
				// plays.
				if (dMoney != dCashMoney)
					cm.CashMoneyAni(true, true);
				else
					cm.TotalMoneyAni(true);
			}
		}
		else
		{
            Debug.Log1("SetMoney");

            MBChessMan cm = MBChessManManager.Instance().GetChessManByOrder(e_Order);
			
			double ddMoney = 0;

			double dCashMoney = cm.GetMoneyCash();
			double dTotalMoney = cm.GetMoneyTotal();
			
			// Competition returns only when both cash and total are unchanged.
			if(dMoney == dCashMoney && dAsset == dTotalMoney)
				return;

			// A pending bonus salary blocks the update unless bMissionSalay is set or the state is
			// TRAVEL_SELECT.
			if(cm.m_dBonusSalary != 0 && !MBGamePlayManager.Instance().bMissionSalay)
				if(MBGamePlayManager.Instance().GetActionState() != MB_ACTION_STATE.TRAVEL_SELECT)
					return;

			if (cm != null)
			{
				double ddTotalMoney = 0;
				// Here the gold effect shows the cash difference, whereas the other branch shows
				// the total difference.
				ddTotalMoney = dMoney - dCashMoney;
				cm.obj_UserInfo.SetGoldEffect(ddTotalMoney);
			}
			cm.SetMoneyData(dAsset, dMoney);
			
			if(dMoney != dCashMoney || dAsset != dTotalMoney)
				cm.CashMoneyAni(true, true);
		}
	}
}

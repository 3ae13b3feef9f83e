/*
 * Animates money transfers between players on the board as stacks of money and gold bundles that
 * fly across the screen. MBBundleProcessor's ShowBundles overloads work out the amount for each
 * payer and create one MBBundleFlowInfo per transfer, queuing it in m_requestOrder. Each
 * constructor borrows pooled bundle objects through SetBundleList, launches their flight, and
 * starts the balance-change animations on payer and receiver. Each frame, UpdateBundles calls
 * UpdateBundle on every queued flow. That call counts the on-screen money text up over one second
 * and moves the flow from FLY to PAY (EndBundleFlow) and then to teardown (DestroyBundle), after
 * which the processor drops it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBBundleFlowInfo
{
    /// <summary>
    /// True while UpdateBundle is counting the displayed money text up toward dMoney. It is set by
    /// the constructors that launch bundles and cleared once fBundleProcessTime has passed.
    /// </summary>
    bool        bBundleProcess;

    /// <summary>
    /// Amount this flow shows in the money text, and the amount SetBundleList uses to derive how
    /// many money and gold bundles to borrow.
    /// </summary>
    public double dMoney;

    MBBundleProcessor mBundleProc;

    public List<List<MBBundle>> l_listMoneyBundle = new List<List<MBBundle>>();
    public List<List<MBBundle>> l_listGoldBundle = new List<List<MBBundle>>();

    /// <summary>
    /// Bundles borrowed from the processor's pools for this flow, in claim order. Target slots and
    /// launch delays are assigned by index, and DestroyBundle resets them and empties the lists.
    /// </summary>
    public List<MBBundle> listMoneyBundle = new List<MBBundle>();
    public List<MBBundle> listGoldBundle = new List<MBBundle>();

    /// <summary>
    /// Phase of the flow: FLY while bundles travel to the pile and PAY while they travel to the
    /// receiver. DestroyBundle passes through DELETE and ends at NONE.
    /// </summary>
    public BUNDLE_STATE eState;

    /// <summary>
    /// Seconds left in the current phase. UpdateBundle counts it down, and EndBundleFlow refills it
    /// when the flight ends.
    /// </summary>
    private float fRemainTime;
    private float fElapseTime;

    /// <summary>
    /// Extra launch delay per bundle index during flight, and per active bundle during payout.
    /// </summary>
    private float fStartDelay = 0.08f;
    /// <summary>
    /// Duration of the Fall animation after each flight. It is also added once to the total flight
    /// time StartBundleFlow returns.
    /// </summary>
    private float fFallSpeed = 0.1f;

    private float fAlphaDelay;
    /// <summary>
    /// Extra launch offset for money bundles, set to 70% of the gold flight time when
    /// StartBundleFlow(1) runs. Gold must therefore be started before money for this value to be
    /// current.
    /// </summary>
    private float fStartFlyGoldDelay;
    /// <summary>
    /// Length of the money text count-up, in seconds.
    /// </summary>
    private readonly float fBundleProcessTime = 1f;


    /// <summary>
    /// Board UI slots of the payer and receiver. NULL means that side is absent; for the receiver
    /// this makes EndBundleFlow send bundles to (0, 700) with the destroy flag set.
    /// </summary>
    public MB_CHESSMAN_USERINFO eFromUserInfoOrder = MB_CHESSMAN_USERINFO.NULL;
    public List<MB_CHESSMAN_USERINFO> l_eFromUserInfoOrder = new List<MB_CHESSMAN_USERINFO>() ;
    public MB_CHESSMAN_USERINFO eToUserInfoOrder = MB_CHESSMAN_USERINFO.NULL;
    


    /// <summary>
    /// Only stores the amount; no bundles, state or timers are set up.
    /// </summary>
    public MBBundleFlowInfo( double _dMoney)
    {
        this.dMoney = _dMoney;
    }
    /// <summary>
    /// Transfer where the payer is debited _dAdd while the text shows, and the receiver is
    /// credited, _dAdd2. The paired-list ShowBundles passes half of the capped total as _dAdd2.
    /// When _bTotalAsset is set, no bundles fly, fMaxPaymentTime stays 0 and remainTime reads 0.
    /// </summary>
    public MBBundleFlowInfo ( double _dAdd, MB_CHESSMAN _eFrom, MB_CHESSMAN _eTo, bool _bTotalAsset, bool _bOnlyFrom, double _dAdd2 )
    {
        this.dMoney = _dAdd2;

        MBChessMan eChessManFrom = null;
        MBChessMan eChessManTo = null;

        // Pieces are looked up only for sides that are present. The payer and receiver blocks
        // below use them behind the same NULL checks.
        if ( _eFrom != MB_CHESSMAN.NULL )
        {
            eChessManFrom = MBChessManManager.Instance().GetChessManByOrder ( _eFrom );
            this.eFromUserInfoOrder = eChessManFrom.e_UserInfoOrder;
        }

        if ( _eTo != MB_CHESSMAN.NULL )
        {
            eChessManTo = MBChessManManager.Instance().GetChessManByOrder ( _eTo );
            this.eToUserInfoOrder = eChessManTo.e_UserInfoOrder;
        }

        //돈 뭉치의 수령
        float fMaxPaymentTime = 0.0f;

        // Borrows bundles sized by dMoney and launches gold before money so that
        // fStartFlyGoldDelay is already set when money starts. The longer of the two flight times
        // is kept.
        if ( !_bTotalAsset )
        {
            eState = BUNDLE_STATE.BUNDLE_STATE_FLY;
            mBundleProc = MBButtonManager.Instance ( ).GetButton ( MB_BUTTON_TYPE.GAME_DICE_ROLL ).GetBundleProcessor ( );
            this.mBundleProc.SetBundleList ( this );

            var fFlyLongTimeBundle = this.StartBundleFlow ( 1 );
            var fFlyLittleTimeBundle = this.StartBundleFlow ( 0 );

            fMaxPaymentTime = fFlyLongTimeBundle > fFlyLittleTimeBundle ? fFlyLongTimeBundle : fFlyLittleTimeBundle;

            // The shared balance animation runs 1.5 times the flight, while the phase timer gets
            // 0.1 s more than the flight; e.g. a 1.0 s flight gives 1.5 s and 1.1 s.
            MBConst.MoneyUpDownAniTime = fMaxPaymentTime;
            MBConst.MoneyUpDownAniTime += fMaxPaymentTime / 2f;

            fRemainTime = fMaxPaymentTime + 0.1f;

            this.bBundleProcess = true;
            this.fElapseTime = 0f;
        }

        if ( _eFrom != MB_CHESSMAN.NULL )
        {
            // Plays the payout sounds and animates the payer's balance down by _dAdd from its
            // current cash. bLast mirrors _bOnlyFrom.
            var eUserBundle = MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eFromUserInfoOrder );
            double dCashMoney = 0;
            dCashMoney = eChessManFrom.GetMoneyCash ( );
            
                MBSoundManager.Instance().PlayOneShot ( "paper_in" );
                MBSoundManager.Instance().PlayLoop ( "money_flow_loop" );
            

            bool bLast = false;
            if ( _bOnlyFrom ) bLast = _bOnlyFrom;

            eUserBundle.PlayMoneyUpDown ( -_dAdd, dCashMoney, fMaxPaymentTime, _bTotalAsset, bLast );
        }

        // Raises the receiver's balance by _dAdd2, always flagged as last.
        if ( _eTo != MB_CHESSMAN.NULL )
        {
            var eUserBundle = MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eToUserInfoOrder );
            double dCashMoney = 0;
            dCashMoney = eChessManTo.GetMoneyCash ( );

            if ( _eTo != MB_CHESSMAN.NULL )
            {
                MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eToUserInfoOrder )
                    .PlayMoneyUpDown ( _dAdd2, dCashMoney, fMaxPaymentTime, _bTotalAsset, true );
            }
        }
    }
	/// <summary>
	/// Single transfer used by the one-payer, one-receiver ShowBundles. The payer is debited and
	/// the receiver credited the same dMoney, with the same flight and total-asset handling as the
	/// constructor above.
	/// </summary>
	public MBBundleFlowInfo ( double _dAdd, MB_CHESSMAN _eFrom, MB_CHESSMAN _eTo, bool _bTotalAsset, bool _bOnlyFrom)
	{
        this.dMoney = _dAdd;

        MBChessMan eChessManFrom = null;
        MBChessMan eChessManTo = null;

        if ( _eFrom != MB_CHESSMAN.NULL )
        {
            eChessManFrom = MBChessManManager.Instance().GetChessManByOrder ( _eFrom );
            this.eFromUserInfoOrder = eChessManFrom.e_UserInfoOrder;
        }

        if ( _eTo != MB_CHESSMAN.NULL )
        {
            eChessManTo = MBChessManManager.Instance().GetChessManByOrder ( _eTo );
            this.eToUserInfoOrder = eChessManTo.e_UserInfoOrder;
        }

        //돈 뭉치의 수령
        float fMaxPaymentTime = 0.0f;

        if ( !_bTotalAsset )
        {
            eState = BUNDLE_STATE.BUNDLE_STATE_FLY;
            mBundleProc = MBButtonManager.Instance ( ).GetButton ( MB_BUTTON_TYPE.GAME_DICE_ROLL ).GetBundleProcessor ( );
            this.mBundleProc.SetBundleList ( this );

            var fFlyLongTimeBundle = this.StartBundleFlow ( 1 );
            var fFlyLittleTimeBundle = this.StartBundleFlow ( 0 );

            fMaxPaymentTime = fFlyLongTimeBundle > fFlyLittleTimeBundle ? fFlyLongTimeBundle : fFlyLittleTimeBundle;

            MBConst.MoneyUpDownAniTime = fMaxPaymentTime;
            MBConst.MoneyUpDownAniTime += fMaxPaymentTime / 2f;

            fRemainTime = fMaxPaymentTime + 0.1f;

            this.bBundleProcess = true;
            this.fElapseTime = 0f;
        }

        if ( _eFrom != MB_CHESSMAN.NULL )
        {
            var eUserBundle = MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eFromUserInfoOrder );
            double dCashMoney = 0;
            dCashMoney = eChessManFrom.GetMoneyCash ( );
            
                MBSoundManager.Instance().PlayOneShot ( "paper_in" );
                MBSoundManager.Instance().PlayLoop ( "money_flow_loop" );
            

            bool bLast = false;
            if ( _bOnlyFrom ) bLast = _bOnlyFrom;

            // The debit uses dMoney, which here equals _dAdd.
            eUserBundle.PlayMoneyUpDown ( -this.dMoney, dCashMoney, fMaxPaymentTime, _bTotalAsset, bLast );
        }

        if ( _eTo != MB_CHESSMAN.NULL )
        {
            var eUserBundle = MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eToUserInfoOrder );
            double dCashMoney = 0;
            dCashMoney = eChessManTo.GetMoneyCash ( );

            if ( _eTo != MB_CHESSMAN.NULL )
            {
                MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eToUserInfoOrder )
                    .PlayMoneyUpDown ( this.dMoney, dCashMoney, fMaxPaymentTime, _bTotalAsset, true );
            }
        }
	}
    /// <summary>
    /// One payer to one receiver for ShowBundlesFrom. Bundles always fly regardless of any
    /// total-asset setting, so remainTime is at least 0.1. The payer drops by _dFromMoney and the
    /// receiver rises by _dToMoney, and _bLast reaches only the receiver's animation.
    /// </summary>
    public MBBundleFlowInfo(double _dFromMoney, double _dToMoney, MB_CHESSMAN _eFrom, MB_CHESSMAN _eTo, bool _bLast )
    {
        this.dMoney = _dFromMoney;

        MBChessMan eChessManFrom = null;
        MBChessMan eChessManTo = null;

        if ( _eFrom != MB_CHESSMAN.NULL )
        {
            eChessManFrom = MBChessManManager.Instance().GetChessManByOrder ( _eFrom );
            this.eFromUserInfoOrder = eChessManFrom.e_UserInfoOrder;
        }

        if ( _eTo != MB_CHESSMAN.NULL )
        {
            eChessManTo = MBChessManManager.Instance().GetChessManByOrder ( _eTo );
            this.eToUserInfoOrder = eChessManTo.e_UserInfoOrder;
        }

        //돈 뭉치의 수령
        float fMaxPaymentTime = 0.0f;

        eState = BUNDLE_STATE.BUNDLE_STATE_FLY;
        mBundleProc = MBButtonManager.Instance ( ).GetButton ( MB_BUTTON_TYPE.GAME_DICE_ROLL ).GetBundleProcessor ( );
        this.mBundleProc.SetBundleList ( this );

        var fFlyLongTimeBundle = this.StartBundleFlow ( 1 );
        var fFlyLittleTimeBundle = this.StartBundleFlow ( 0 );

        fMaxPaymentTime = fFlyLongTimeBundle > fFlyLittleTimeBundle ? fFlyLongTimeBundle : fFlyLittleTimeBundle;

        MBConst.MoneyUpDownAniTime = fMaxPaymentTime;
        MBConst.MoneyUpDownAniTime += fMaxPaymentTime / 2f;

        fRemainTime = fMaxPaymentTime + 0.1f;

        this.bBundleProcess = true;
        this.fElapseTime = 0f;

        if ( _eFrom != MB_CHESSMAN.NULL )
        {
            var eUserBundle = MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eFromUserInfoOrder );
            double dCashMoney = 0;
            dCashMoney = eChessManFrom.GetMoneyCash ( );

            
                MBSoundManager.Instance().PlayOneShot ( "paper_in" );
                MBSoundManager.Instance().PlayLoop ( "money_flow_loop" );
            

            // The payer's animation uses the three-argument overload, with no total-asset or last
            // flag.
            eUserBundle.PlayMoneyUpDown ( -_dFromMoney, dCashMoney, fMaxPaymentTime );
        }

        if ( _eTo != MB_CHESSMAN.NULL )
        {
            var eUserBundle = MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eToUserInfoOrder );
            double dCashMoney = 0;
            dCashMoney = eChessManTo.GetMoneyCash ( );

            if ( _eTo != MB_CHESSMAN.NULL )
            {
                MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eToUserInfoOrder )
                    .PlayMoneyUpDown ( _dToMoney, dCashMoney, fMaxPaymentTime, false, _bLast, true );
            }
        }
    }
    /// <summary>
    /// Many payers to one receiver. dMoney is the whole pot: totalMoney, or _dAdd times the payer
    /// count when totalMoney is 0. Each payer is debited only its own share _dAdd, and only the
    /// flow flagged _bLast credits the whole pot to the receiver. Example: three payers of 100 with
    /// totalMoney 0 give dMoney 300; each payer drops by 100 and only the last flow adds 300.
    /// </summary>
    public MBBundleFlowInfo(double _dAdd, List<MB_CHESSMAN> _listFrom, MB_CHESSMAN _eFrom,MB_CHESSMAN _eTo, bool _bTotalAsset ,bool _bLast, double totalMoney = 0)
    {
        if( totalMoney == 0 )
        {
            this.dMoney = _dAdd * _listFrom.Count;
        }
        else
        {
            this.dMoney = totalMoney;
        }

        double dMoneyToPay = _dAdd;

        MBChessMan eChessManFrom = null;
        MBChessMan eChessManTo = null;

        if ( _eFrom != MB_CHESSMAN.NULL )
        {
            eChessManFrom = MBChessManManager.Instance().GetChessManByOrder ( _eFrom );
            this.eFromUserInfoOrder = eChessManFrom.e_UserInfoOrder;
        }

        if ( _eTo != MB_CHESSMAN.NULL )
        {
            eChessManTo = MBChessManManager.Instance().GetChessManByOrder ( _eTo );
            this.eToUserInfoOrder = eChessManTo.e_UserInfoOrder;
        }
        
        //돈 뭉치의 수령
        float fMaxPaymentTime = 0.0f;

        if ( !_bTotalAsset )
        {
            eState = BUNDLE_STATE.BUNDLE_STATE_FLY;
            this.mBundleProc = 
                MBButtonManager.Instance().GetButton ( MB_BUTTON_TYPE.GAME_DICE_ROLL ).GetBundleProcessor ( );
            this.mBundleProc.SetBundleList ( this );

            var fFlyLongTimeBundle = this.StartBundleFlow ( 1 );
            var fFlyLittleTimeBundle = this.StartBundleFlow ( 0 );

            fMaxPaymentTime = fFlyLongTimeBundle > fFlyLittleTimeBundle ? fFlyLongTimeBundle : fFlyLittleTimeBundle;

            MBConst.MoneyUpDownAniTime = fMaxPaymentTime;
            MBConst.MoneyUpDownAniTime += fMaxPaymentTime / 2f;

            fRemainTime = fMaxPaymentTime + 0.1f;

            this.bBundleProcess = true;
            this.fElapseTime = 0f;
        }
        
        if( _eFrom != MB_CHESSMAN.NULL )
        {
            var eUserBundle = MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eFromUserInfoOrder );
            double dCashMoney = 0;
            dCashMoney = eChessManFrom.GetMoneyCash ( );
            
                MBSoundManager.Instance().PlayOneShot ( "paper_in" );
                MBSoundManager.Instance().PlayLoop ( "money_flow_loop" );
            

            // The payer's animation here is never flagged last.
            bool bLast = false;


            eUserBundle.PlayMoneyUpDown ( -dMoneyToPay, dCashMoney, fMaxPaymentTime, _bTotalAsset, bLast );
        }

        // Earlier flows skip the receiver so the pot is credited once.
        if( _eTo != MB_CHESSMAN.NULL && _bLast)
        {
            var eUserBundle = MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eToUserInfoOrder );
            double dCashMoney = 0;
            dCashMoney = eChessManTo.GetMoneyCash ( );

            if ( _eTo != MB_CHESSMAN.NULL )
            {
                MBChessManManager.Instance().GetUserBundleByUiInfoOrder ( this.eToUserInfoOrder )
                    .PlayMoneyUpDown ( this.dMoney, dCashMoney, fMaxPaymentTime, _bTotalAsset, true );
            }
        }
    }

    public float remainTime
    {
        get { return this.fRemainTime; }
    }

    /// <summary>
    /// Computes pile positions for the bundles of one kind (0 money, 1 gold), stacked as a pyramid
    /// with rows of 4, 3, 2 and 1. The start point depends on which kinds are present and on the
    /// bundle count. For money it returns null when there are more than 9 gold bundles, so only
    /// gold is piled then.
    /// </summary>
    private List<Vector3> GetBundlePosition(int nType)
    {
        int nGoldCount = this.listGoldBundle.Count;
        int nMoneyCount = this.listMoneyBundle.Count;

        int nBundleCount = nType == 0 ? nMoneyCount : nGoldCount;

        float fMoneyEmptyLayerStartPosX = 84f;
        float fMoneyEmptyLayerStartPosY = -1f;

        float fMoneyLayerStartPosX = -40f;
        float fMoneyLayerStartPosY = -82f;


        float fRealStartX = 0f;
        float fRealStartY = 0f;

        // With more than 9 gold bundles, gold starts from the money-layer origin (-40, -82),
        // shifted by count as below.
        if ( nGoldCount > 9 )
        {
            if ( nType == 0 )
            {
                return null;
            }

        
            switch ( nBundleCount )
            {
                case 1:
                    fRealStartX = fMoneyLayerStartPosX;
                    fRealStartY = fMoneyLayerStartPosY;
                    break;
                case 2:
                    fRealStartX = fMoneyLayerStartPosX - 30.5f;
                    fRealStartY = fMoneyLayerStartPosY + 16f;
                    break;
                case 3:
                    fRealStartX = fMoneyLayerStartPosX - 61f;
                    fRealStartY = fMoneyLayerStartPosY + 32f;
                    break;
                default:
                    fRealStartX = fMoneyLayerStartPosX - 91.5f;
                    fRealStartY = fMoneyLayerStartPosY + 48f;
                    break;
            }
        }
        else if ( nMoneyCount > 0 && nGoldCount > 0 )
        {
            if ( nType == 0 )
            {
                switch ( nBundleCount )
                {
                    case 1:
                        fRealStartX = fMoneyEmptyLayerStartPosX;
                        fRealStartY = fMoneyEmptyLayerStartPosY;
                        break;
                    case 2:
                        fRealStartX = fMoneyEmptyLayerStartPosX - 30.5f;
                        fRealStartY = fMoneyEmptyLayerStartPosY + 16f;
                        break;
                    case 3:
                        fRealStartX = fMoneyEmptyLayerStartPosX - 61f;
                        fRealStartY = fMoneyEmptyLayerStartPosY + 32f;
                        break;
                    default:
                        fRealStartX = fMoneyEmptyLayerStartPosX - 91.5f;
                        fRealStartY = fMoneyEmptyLayerStartPosY + 48f;
                        break;
                }
            }
            else
            {
                switch ( nBundleCount )
                {
                    case 1:
                        fRealStartX = fMoneyLayerStartPosX;
                        fRealStartY = fMoneyLayerStartPosY;
                        break;
                    case 2:
                        fRealStartX = fMoneyLayerStartPosX - 30.5f;
                        fRealStartY = fMoneyLayerStartPosY + 16f;
                        break;
                    case 3:
                        fRealStartX = fMoneyLayerStartPosX - 61f;
                        fRealStartY = fMoneyLayerStartPosY + 32f;
                        break;
                    default:
                        fRealStartX = fMoneyLayerStartPosX - 91.5f;
                        fRealStartY = fMoneyLayerStartPosY + 48f;
                        break;
                }
            }
        }
        else
        {
            // With only one kind present, each count from 1 to 4 has a fixed start, and 5 or more
            // use (-93, -28).
            switch ( nBundleCount )
            {
                case 1:
                    fRealStartX = 0;
                    fRealStartY = -50;
                    break;
                case 2:
                    fRealStartX = -31;
                    fRealStartY = -43;
                    break;
                case 3:
                    fRealStartX = -62;
                    fRealStartY = -15;
                    break;
                case 4:
                    fRealStartX = -93;
                    fRealStartY = -14;
                    break;
                default:
                    fRealStartX = -93;
                    fRealStartY = -28;
                    break;
            }
        }
        int nLayer4 = 4;
        int nLayer7 = 7;
        int nLayer9 = 9;

        int nLayer = 1;
        int nPosOrder = 0;
        float fInterval = 35f;
        float fRealPosX, fRealPosY;

        List<Vector3> listPos = new List<Vector3>();

        int layerIndex = 0;

        for ( int i = 0; i < nBundleCount; i++ )
        {
            // Entries past index 9 in the gold list are given sprite depth 303.
            if ( i > 9 )
            {
                listGoldBundle[i].objBundle.transform.GetComponent<UISprite>().depth = 303;
            }
            // From index 11 on, the start is rebased on (84, -1) and shifted by i - 10 bundles,
            // the same way as in the two-kind case.
            if ( i > 10 )
            {
                switch ( i - 10 )
                {
                    case 1:
                        fRealStartX = fMoneyEmptyLayerStartPosX;
                        fRealStartY = fMoneyEmptyLayerStartPosY;
                        break;
                    case 2:
                        fRealStartX = fMoneyEmptyLayerStartPosX - 30.5f;
                        fRealStartY = fMoneyEmptyLayerStartPosY + 16f;
                        break;
                    case 3:
                        fRealStartX = fMoneyEmptyLayerStartPosX - 61f;
                        fRealStartY = fMoneyEmptyLayerStartPosY + 32f;
                        break;
                    default:
                        fRealStartX = fMoneyEmptyLayerStartPosX - 91.5f;
                        fRealStartY = fMoneyEmptyLayerStartPosY + 48f;
                        break;
                }
            }
            // layerIndex runs 0 to 9 and wraps: indices 0-3 form row 0, 4-6 row 1, 7-8 row 2 and 9
            // row 3. nPosOrder restarts at the first index of each row.
            if ( layerIndex == 0 || layerIndex == nLayer4 || layerIndex == nLayer7 || layerIndex == nLayer9 )
            {
                nPosOrder = 0;
            }

            if ( layerIndex < nLayer4 )
            {
                nLayer = 0;
            }
            else if ( layerIndex < nLayer7 )
            {
                nLayer = 1;
            }
            else if ( layerIndex < nLayer9 )
            {
                nLayer = 2;
            }
            else
            {
                nLayer = 3;
            }

            // Each row shifts right by 35, and each slot within a row steps by the bundle size.
            // E.g. index 5 is row 1, slot 1: x = start + 35 + MONEYBUNDLE_SIZE_WIDTH and y = start
            // + MONEYBUNDLE_SIZE_WIDTH_Y.
            fRealPosX = fRealStartX + ( nLayer * fInterval ) + ( MBConst.MONEYBUNDLE_SIZE_WIDTH * nPosOrder );
            fRealPosY = fRealStartY + ( MBConst.MONEYBUNDLE_SIZE_WIDTH_Y * nPosOrder );

            Vector3 vResult = new Vector3 ( fRealPosX, fRealPosY, 0f );
            listPos.Add ( vResult );

            nPosOrder++;
            layerIndex++;
            layerIndex %= 10;
        }

        return listPos;
    }

    /// <summary>
    /// Launches each active bundle of one kind toward its pile slot and returns the time until the
    /// last one lands. Bundle i waits i * 0.08 s, plus fStartFlyGoldDelay for money, then flies for
    /// MONEYBUNDLE_SPEED and falls for 0.1 s. Example with speed S and three active gold bundles:
    /// the last waits 0.16 and lands at 0.16 + S, so the result is 0.26 + S and money later waits
    /// an extra 0.7 * (0.16 + S).
    /// </summary>
    private float StartBundleFlow(int nType) // nType=0: memoneyBundle, nType=1:goldBundle.
    {
        float fMaxPaymentTime = 0.0f;

        List<Vector3> listPos = GetBundlePosition(nType);

        // Null positions mean this kind is not piled; callers treat the 0 as no flight time.
        if ( listPos == null ) return 0f;
        List<MBBundle> listBundle = null;

        if ( nType == 0 )
        {
            listBundle = this.listMoneyBundle;
        }
        else
        {
            listBundle = this.listGoldBundle;
        }

        int nBundleNo = 0;
        // Inactive bundles are skipped. Slots go to active bundles in order through nBundleNo,
        // while the delay still uses the list index i.
        for ( int i = 0; i < listBundle.Count; i++ )
        {
            if ( !listBundle[i].objBundle.activeSelf )
            {
                continue;
            }
            // fMaxPaymentTime ends up holding the timing of the last active bundle, which is the
            // latest because delays grow with i.
            fMaxPaymentTime = ( i * fStartDelay ) + ( nType == 0 ? fStartFlyGoldDelay : 0f );
            Vector3 vFlyTo = new Vector3 ( listPos[nBundleNo].x, listPos[nBundleNo].y, 0f );
            listBundle[i].FlyTo ( vFlyTo, MBConst.MONEYBUNDLE_SPEED, fMaxPaymentTime );
            fMaxPaymentTime += MBConst.MONEYBUNDLE_SPEED;
            listBundle[i].Fall ( vFlyTo, fFallSpeed, fMaxPaymentTime );

            nBundleNo++;
        }

        if ( nType == 1 )
        {
            fStartFlyGoldDelay = fMaxPaymentTime * 0.7f;
        }
        return ( fMaxPaymentTime + fFallSpeed );
    }

    /// <summary>
    /// Starts the payout phase: each active bundle flies from the pile to the receiver's bundle
    /// position. Gold leaves first, highest index first, each 0.08 s after the previous one. The
    /// accumulated delay is then cut to 60% so money overlaps the gold. Example: three gold reach
    /// 0.24, cut to 0.144, and two money then reach 0.304. The return value, 0.304 +
    /// MONEYBUNDLE_SPEED + 0.1, becomes the length of the PAY phase in UpdateBundle.
    /// </summary>
    public float EndBundleFlow()
    {
        eState = BUNDLE_STATE.BUNDLE_STATE_PAY;
        float fPayTime = MBConst.MONEYBUNDLE_SPEED;
        Vector3 vTargetPos = new Vector3 ( 0f, 700f, 0f ); ;

        bool bDestroyFlag = true;

        if ( eToUserInfoOrder != MB_CHESSMAN_USERINFO.NULL )
        {
            vTargetPos = MBChessManManager.Instance ( ).GetUserBundleByUiInfoOrder ( eToUserInfoOrder ).GetUserBundlePos ( );
            bDestroyFlag = false;
        }

        float fMaxFlyBundleTime = 0f;

        for ( int i = listGoldBundle.Count - 1; i >= 0; i-- )
        {
            if ( !listGoldBundle[i].objBundle.activeSelf )
            {
                continue;
            }

            fMaxFlyBundleTime += fStartDelay;
            // The fourth argument is true only for the bundle at the end of the list, which is the
            // first one sent.
            listGoldBundle[i].PayTo ( vTargetPos, fPayTime, fMaxFlyBundleTime,
                                                (i == listGoldBundle.Count - 1 ) ? true : false,
                                                bDestroyFlag );
        }

        // Only gold delays are scaled, so money starts while gold is still leaving.
        fMaxFlyBundleTime *= 0.6f;
        for ( int i = listMoneyBundle.Count - 1; i >= 0; i-- )
        {
            if ( !listMoneyBundle[i].objBundle.activeSelf )
            {
                continue;
            }

            fMaxFlyBundleTime += fStartDelay;
            listMoneyBundle[i].PayTo ( vTargetPos, fPayTime, fMaxFlyBundleTime,
                                        (i == listMoneyBundle.Count - 1) ? true : false,
                                        bDestroyFlag );
        }
        MBSoundManager.Instance().PlayOneShot ( "move_money", 1f );

        Scene013Game scene = MBGamePlayManager.Instance().m_SceneGame;
        // Hides the money text once the last bundle arrives. It goes through the game scene or,
        // when there is none, the IngameBoardTest component on the game camera.
        MBGlobal.Instance ( ).DelayFunc ( ( fMaxFlyBundleTime + fPayTime )
                                           , () =>
                                           {
                                               if( scene != null )
                                               {
                                                   scene.MoneyTextVisible ( false );
                                               }
                                               else
                                               {
                                                   MBGamePlayManager.Instance ().GetObjCameraGame().GetComponent<IngameBoardTest>().MoneyTextVisible ( false );
                                               }
                                               
                                           } );

        // When there is a receiver, a second hide one second later is scheduled and handed to the
        // receiver's bundle as its reserved action.
        if ( eToUserInfoOrder != MB_CHESSMAN_USERINFO.NULL )
        {
            var ieReservedAction = MBGlobal.Instance ( )
                                            .DelayFunc ( ( fMaxFlyBundleTime + fPayTime + 1f ), () => {
                                                                                                    if ( scene != null )
                                                                                                    {
                                                                                                        scene.MoneyTextVisible ( false );
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        MBGamePlayManager.Instance ().GetObjCameraGame().GetComponent<IngameBoardTest>().MoneyTextVisible ( false );
                                                                                                    }
                                                                                                            } );

            MBChessManManager.Instance ( ).GetUserBundleByUiInfoOrder ( eToUserInfoOrder ).SetReservedAction ( ieReservedAction );
        }

        return fMaxFlyBundleTime + fPayTime + 0.1f;
    }

    /// <summary>
    /// Resets every borrowed bundle through InitData with a NULL user, inactive and no flow, then
    /// empties both lists. The flow ends in state NONE with no time left, and the money text is
    /// hidden.
    /// </summary>
    public void DestroyBundle()
    {
        eState = BUNDLE_STATE.BUNDLE_STATE_DELETE;


        for ( int i = 0; i < listMoneyBundle.Count; i++ )
        {
            listMoneyBundle[i].InitData ( MB_CHESSMAN_USERINFO.NULL, false, null );
        }

        listMoneyBundle.Clear ( );

        for ( int i = 0; i < listGoldBundle.Count; i++ )
        {
            listGoldBundle[i].InitData ( MB_CHESSMAN_USERINFO.NULL, false, null );
        }

        listGoldBundle.Clear ( );


        eState = BUNDLE_STATE.NONE;
        fRemainTime = 0f;

        Scene013Game scene = MBGamePlayManager.Instance().m_SceneGame;

        if ( scene != null )
        {
            scene.MoneyTextVisible ( false );
        }
        else
        {
            MBGamePlayManager.Instance().GetObjCameraGame().GetComponent<IngameBoardTest>().MoneyTextVisible(false);
        }
    }
    /// <summary>
    /// Per-frame step called by UpdateBundles. It returns false only after the flow has been
    /// destroyed, which is the processor's signal to drop it.
    /// </summary>
    public bool UpdateBundle()
    {
        if ( this == null ) return false;

        var scene = MBGamePlayManager.Instance().m_SceneGame;
        // Counts the money text up linearly over fBundleProcessTime; e.g. 0.25 s into a 1 s count
        // of 400 shows 100. At the end it shows the exact amount and clears bCompulsionVisibleOff
        // on the scene or the board.
        if( bBundleProcess )
        {
            fElapseTime += Time.deltaTime;

            if ( this.fElapseTime < fBundleProcessTime )
            {
                mBundleProc.SetShowMoneyText( dMoney * ( fElapseTime / fBundleProcessTime ));
            }
            else
            {
                fElapseTime = 0f;
                bBundleProcess = false;
                mBundleProc.SetShowMoneyText ( dMoney );

                if( scene != null )
                {
                    scene.bCompulsionVisibleOff = false;
                }
                else
                {
                    MBGamePlayManager.Instance().GetObjCameraGame().GetComponent<IngameBoardTest>().bCompulsionVisibleOff = false;
                }
            }
        }

        // Phase timer: when FLY runs out, EndBundleFlow starts PAY and supplies its length, also
        // kept in fAlphaDelay. When PAY runs out, the flow is destroyed.
        if ( this.eState != BUNDLE_STATE.NONE )
        {
            this.fRemainTime -= Time.deltaTime;

            if ( this.fRemainTime <= 0f )
            {
                if ( this.eState == BUNDLE_STATE.BUNDLE_STATE_FLY )
                {
                    this.fRemainTime = this.EndBundleFlow ( );
                    fAlphaDelay = fRemainTime;
                }
                else if ( this.eState == BUNDLE_STATE.BUNDLE_STATE_PAY )
                {
                    this.DestroyBundle();
                    return false;
                }
            }
        }

        return true;
    }

}

/// <summary>
/// Holds the queue of animating flows and the pools of money and gold bundle objects reused across
/// flows. Flow constructors reach it through the dice-roll button's GetBundleProcessor.
/// </summary>
public class MBBundleProcessor
{
    /// <summary>
    /// Parent objects under CopyBase passed to every new bundle; InitBundle fills them.
    /// </summary>
    GameObject m_objParentMoneyBundle;
    GameObject m_objParentMoneyShadow;
    GameObject m_objParentGoldBundle;
    GameObject m_objParentGoldShadow;
    GameObject m_objMoneyUpDown;

    /// <summary>
    /// Flows in creation order, advanced each frame by UpdateBundles.
    /// </summary>
    List<MBBundleFlowInfo> m_requestOrder = new List<MBBundleFlowInfo>();

    /// <summary>
    /// Pools shared by all flows; a bundle whose flowInfo is null counts as free.
    /// </summary>
    List<MBBundle> m_bufferMoneyBundle = new List<MBBundle>();
    List<MBBundle> m_bufferGoldBundle = new List<MBBundle>();

    public MBBundleProcessor()
    {
    }

    public BUNDLE_STATE GetState ( MBBundleFlowInfo flowInfo )
    {
        return flowInfo.eState;
    }

    /// <summary>
    /// Number of flows still animating.
    /// </summary>
    public int GetProceesingCnt()
    {
        return this.m_requestOrder.Count;
    }
    public void InitBundle()
    {
        this.m_objParentMoneyBundle = ( GameObject ) MBUtil.GetGameObjectChessManOver ( "CopyBase/money_bundle" );
        this.m_objParentMoneyShadow = ( GameObject ) MBUtil.GetGameObjectChessManOver ( "CopyBase/money_sha" );
        this.m_objParentGoldBundle = ( GameObject ) MBUtil.GetGameObjectChessManOver ( "CopyBase/gold_bundle" );
        this.m_objParentGoldShadow = ( GameObject ) MBUtil.GetGameObjectChessManOver ( "CopyBase/gold_sha" );
    }

    /// <summary>
    /// Writes the shown amount to the game scene, or to the IngameBoardTest component on the game
    /// camera when no scene is set.
    /// </summary>
    public void SetShowMoneyText(double _dMoney)
    {
        var scene = MBGamePlayManager.Instance().m_SceneGame;
        if ( scene == null )
        {
            MBGamePlayManager.Instance().GetObjCameraGame().GetComponent<IngameBoardTest>().SetMoneyText ( _dMoney );
            return;
        }
        scene.SetMoneyText(_dMoney);
    }

    /// <summary>
    /// One payer sending to each receiver in l_eTo. Each flow debits dFrom and credits dTo, and
    /// only the last receiver's flow is flagged last. It returns the average remaining time of the
    /// flows. Negative amounts do nothing and return 0; an empty list gives 0 divided by 0, which
    /// is NaN for float.
    /// </summary>
    public float ShowBundlesFrom ( double dFrom, double dTo, List<MB_CHESSMAN> l_eTo, MB_CHESSMAN eFrom)
    {
        if ( dFrom < 0f || dTo < 0f) return 0f;

        float fMaxPaymnetTime = 0f;

        bool bLast = false;

        for( int i =0 ; i < l_eTo.Count; i++ )
        {
            bLast = false;
            if( i == l_eTo.Count-1 )
            {
                bLast = true;
            }
            var flowInfo = new MBBundleFlowInfo ( dFrom, dTo, eFrom , l_eTo[i], bLast );
            this.m_requestOrder.Add ( flowInfo );
            fMaxPaymnetTime += flowInfo.remainTime;
        }

        fMaxPaymnetTime = fMaxPaymnetTime / l_eTo.Count;

        return fMaxPaymnetTime;
    }
    /// <summary>
    /// Payers paired by index with l_eTo. Each payer's share is dAdd capped at its cash, and every
    /// flow shows and credits half of the capped total. Example: dAdd 100 with payers holding 60
    /// and 200 gives shares 60 and 100, a total of 160, so each flow shows 80. Only the flow at
    /// index 1 is flagged last. Returns the average remaining time.
    /// </summary>
    public float ShowBundles(double dAdd, List<MB_CHESSMAN> l_eFrom, List<MB_CHESSMAN> l_eTo, bool bTotal, bool bOnlyFrom = false )
    {
        if ( dAdd < 0f ) return 0f;

        double[] dArrayAdd = new double[l_eFrom.Count];
        double dTotalAdd = 0;
        for ( int i = 0; i < l_eFrom.Count; i ++ )
        {
            MBChessMan eChessMan = MBChessManManager.Instance().GetChessManByOrder ( l_eFrom[i] );

            if ( dAdd > eChessMan.GetMoneyCash() ) //유저가 가진돈이 보낼 돈보다 적을 경우
            {
                dArrayAdd[i] = eChessMan.GetMoneyCash ( );
            }
            else
            {
                dArrayAdd[i] = dAdd;
            }
            
            dTotalAdd += dArrayAdd[i];
        }
        double dToMoneyDividedTwo = dTotalAdd / 2;

        float fMaxPaymnetTime = 0f;


        for ( int i = 0; i < l_eFrom.Count; i++ )
        {

            MB_CHESSMAN eFrom = l_eFrom[i];
            bool bLast = false;
            if ( i == 1 ) bLast = true;
            MBBundleFlowInfo flowInfo = new MBBundleFlowInfo ( dArrayAdd[i],  eFrom, l_eTo[i], bTotal, bLast, dToMoneyDividedTwo );

            this.m_requestOrder.Add ( flowInfo );
            fMaxPaymnetTime += flowInfo.remainTime;
        }

        fMaxPaymnetTime = fMaxPaymnetTime / l_eFrom.Count;

        return fMaxPaymnetTime;
    }

    /// <summary>
    /// Many payers to one receiver. Shares are capped at each payer's cash as above, every flow
    /// carries the capped total, and only the final flow credits it to eTo. Returns the average
    /// remaining time.
    /// </summary>
    public float ShowBundles ( double dAdd, List<MB_CHESSMAN> l_eFrom, MB_CHESSMAN eTo, bool bTotal, bool bOnlyFrom = false )
    {
        if ( dAdd < 0f ) return 0f;
        float fMaxPaymnetTime = 0f;
        double dTotalAdd = 0;
        double[] dArrayCash = new double[l_eFrom.Count];

        for ( int i = 0; i < l_eFrom.Count; i++ )
        {
            MBChessMan eChessMan = MBChessManManager.Instance().GetChessManByOrder ( l_eFrom[i] );

            if( dAdd > eChessMan.GetMoneyCash() )
            {
                dArrayCash[i] = eChessMan.GetMoneyCash ( );
            }
            else
            {
                dArrayCash[i] = dAdd;
            }
            dTotalAdd += dArrayCash[i];
        }

        bool bLast = false;
        for ( int i = 0; i < l_eFrom.Count; i++ )
        {
            if( i == l_eFrom.Count -1 )
            {
                bLast = true;
            }
            MB_CHESSMAN eFrom = l_eFrom[i];
            MBBundleFlowInfo flowInfo = new MBBundleFlowInfo ( dArrayCash[i], l_eFrom ,eFrom, eTo, bTotal, bLast, dTotalAdd);

            this.m_requestOrder.Add ( flowInfo );
            fMaxPaymnetTime += flowInfo.remainTime;
        }

        fMaxPaymnetTime = fMaxPaymnetTime / l_eFrom.Count;

        return fMaxPaymnetTime;
    }

    /// <summary>
    /// Single transfer; returns that flow's remaining time, or 0 when dAdd is negative.
    /// </summary>
    public float ShowBundles(double dAdd, MB_CHESSMAN eFrom, MB_CHESSMAN eTo, bool bTotal, bool bOnlyFrom = false)
    {
        if ( dAdd < 0f ) return 0f;

        MBBundleFlowInfo flowInfo = new MBBundleFlowInfo(dAdd, eFrom, eTo, bTotal, bOnlyFrom );

        this.m_requestOrder.Add ( flowInfo );

        return flowInfo.remainTime;
    }

    #region 번들
    /// <summary>
    /// Counts pooled bundles not owned by any flow.
    /// </summary>
    public int GetEnableBundleCount ( List<MBBundle> listBundle )
    {
        int nEnableCount = 0;

        foreach ( MBBundle iter in listBundle )
        {
            if ( null == iter.flowInfo )
            {
                nEnableCount++;
            }
        }
        return nEnableCount;
    }

    /// <summary>
    /// Resets the flow's lists and borrows as many money and gold bundles as MBUtil.CalcBundleCount
    /// derives from dMoney.
    /// </summary>
    public void SetBundleList ( MBBundleFlowInfo flowInfo )
    {
        //기존 리스트 클리어
        flowInfo.listGoldBundle.Clear ( );
        flowInfo.listMoneyBundle.Clear ( );
        flowInfo.l_listMoneyBundle.Clear ( );
        flowInfo.l_listGoldBundle.Clear ( );


        int nNeedMoneyBundleCount = 0;
        int nNeedGoldBundleCount = 0;

        MBUtil.CalcBundleCount ( flowInfo.dMoney, ref nNeedMoneyBundleCount, ref nNeedGoldBundleCount );

        this.SetMoneyBundleList ( 0, nNeedMoneyBundleCount, flowInfo );
        this.SetMoneyBundleList ( 1, nNeedGoldBundleCount,  flowInfo );
    }

    /// <summary>
    /// Does nothing for a count of 0. Otherwise it grows the pool when fewer than nBundleCount
    /// bundles are free, then claims free bundles in pool order, binding each to the flow and the
    /// payer's slot, until the flow holds nBundleCount.
    /// </summary>
    private void SetMoneyBundleList ( int nType, int nBundleCount, MBBundleFlowInfo flowInfo ) // nType=0: memoneyBundle, nType=1:goldBundle.
    {
        if ( 0 == nBundleCount ) return;

        List<MBBundle> listBufferBundle = null;
        List<MBBundle> listBundle = null;
        GameObject objParentBundle = null;
        GameObject objParentShadow = null;
        if ( 0 == nType )
        {
            listBufferBundle = this.m_bufferMoneyBundle;
            listBundle =  flowInfo.listMoneyBundle;
            objParentBundle = this.m_objParentMoneyBundle;
            objParentShadow = this.m_objParentMoneyShadow;
        }
        else
        {
            listBufferBundle = this.m_bufferGoldBundle;
            listBundle =  flowInfo.listGoldBundle;
            objParentBundle = this.m_objParentGoldBundle;
            objParentShadow = this.m_objParentGoldShadow;
        }

        int cnt = GetEnableBundleCount(listBufferBundle);

        if ( cnt < nBundleCount )
        {
            int nNeedCnt = nBundleCount - cnt;
            for(int i = 0; i < nNeedCnt; i++)
            {
                listBufferBundle.Add ( new MBBundle ( objParentBundle, objParentShadow, e_FromUserInfoOrder:flowInfo.eFromUserInfoOrder ) );
            }
        }

        foreach ( MBBundle iter in listBufferBundle )
        {
            if ( null == iter.flowInfo )
            {
                iter.InitData ( flowInfo.eFromUserInfoOrder, true, flowInfo );
                listBundle.Add ( iter );

                if ( listBundle.Count == nBundleCount ) return;
            }
        }
    }

    /// <summary>
    /// Maps a 0-based bundle index to a row: indices 0, 1, 3, 6 and 9 give 0; indices 2, 4 and 7
    /// give 1; indices 5, 8 and anything from 10 give 2.
    /// </summary>
    private int GetMoneyBundleLayer(int nBundleNo)
    {
        nBundleNo++;

        switch(nBundleNo)
        {
            case 1:
            case 2:
            case 4:
            case 7:
            case 10:
                return 0;

            case 3:
            case 5:
            case 8:
                return 1;

            case 6:
            case 9:
                return 2;

            default:
                return 2;
        }
    }

    /// <summary>
    /// Maps a 0-based gold index to the pyramid row used by GetBundlePosition: 0-3 row 0, 4-6 row
    /// 1, 7-8 row 2, 9 row 3. Indices from 10 are shifted down by 10 once, so 14 maps like 4 to row
    /// 1.
    /// </summary>
    private int GetGoldBundleLayer(int nBundleNo)
    {
        if ( nBundleNo >= 10 )
        {
            nBundleNo = nBundleNo - 10; // 10 is layer max.
        }

        nBundleNo++;

        if ( nBundleNo <= 4 )
        {
            return 0;
        }
        else if ( nBundleNo <= 7 )
        {
            return 1;
        }
        else if ( nBundleNo <= 9 )
        {
            return 2;
        }

        return 3;
    }

    /// <summary>
    /// Advances every queued flow by one frame and removes the finished ones afterwards, because
    /// removing from m_requestOrder inside the foreach would throw.
    /// </summary>
    public void UpdateBundles()
    {
        List<MBBundleFlowInfo> listBundle = new List<MBBundleFlowInfo>();

        foreach(MBBundleFlowInfo iter in m_requestOrder)
        {
            if(!iter.UpdateBundle() )
            {
                listBundle.Add ( iter );
            }
        }

        foreach(MBBundleFlowInfo flowInfoIter in listBundle)
        {
            m_requestOrder.Remove(flowInfoIter);
        }

        listBundle.Clear();
    }
    #endregion
}

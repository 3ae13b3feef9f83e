/*
 * Runs a building-card roulette in which a strip of cards scrolls left, slows down, settles on a
 * card chosen in advance and then blinks an effect. ScrollBuildingSet picks and lays out the
 * roulette and, after an optional upward tween, leads through CharaterCardMoveEnd to RoulettePlay.
 * RoulettePlay simulates the scroll to find a starting speed that stops on the target card.
 * FixedUpdate then steps ScrollMove until the scroll settles, flips the chance card and drives
 * EndEffect. The simulation and the real run share the same fields and step, so any change to
 * ScrollMove's math affects both.
 */
using UnityEngine;
using System;


public class MBOtherBuildingPopUp : MonoBehaviour {
    bool bScrollStart;
    GameObject m_buildObj;
    GameObject m_ObjScrollBuild;
    GameObject m_objSelect;
    GameObject m_objEffect;
    public GameObject m_objFrame;
    public GameObject m_objFrameEffect;
    public GameObject m_objFrameArrow;

    float fTime;
    public float fGridWidth;

    Vector3 vDefaultPos;
    int nSelectNum;
    float temp;
    float fCurrentXpos;
    float fTotalDistance;
    bool m_bRevision;    // 보정 체크
    /// <summary>
    /// When true, the settling speed keeps falling past zero, so the strip drifts back; when false,
    /// the speed climbs again and the strip rolls on to the next card.
    /// </summary>
    bool m_bBackward;
    int nPassNum;

    bool m_bEndEffect;
    float fEffectTime;
    float fEffectCurEndTime;
    int nTargetCard;
    bool bChance;
    bool bStart;

    GameObject m_objResult;
    bool bFlip;
    bool bEndFrameEffect;

    private float CARD_MOVE_UP_UPTIME = 0.3f; //카드가 올라가는 시간

    float fMoveSpeed = 5f;
    public int nActiveCount = 5;
    float fDurationTime = 60.0f;
    public float fGoalXpos = -20000.0f;

    float m_fSpeedMiniRouletteBegin = 700.0f;
    float m_fSpeedMiniRoulette      = 700f;
    /// <summary>
    /// Holds the last card index seen by ChangePosition; -1 means none has been seen yet, so the
    /// first check only records it.
    /// </summary>
    float m_nIndexSelect = -1f;

    float fCutDistance = -112.0f;
    float fCutXposTotal = -220.0f;
    
    float fStopTime = 1.0f;
    float fEndEffectTime = 1.0f;
    public float fViewOnoffTime = 0.05f;

    /// <summary>
    /// RoulettePlay sets this to the physics step, so the simulated and real scrolls advance
    /// identically.
    /// </summary>
    float m_fDeltaTime = 0.016666668f;

    bool bSuperRoulette = true; // 럭키챤스 - 럭키박스

    /// <summary>
    /// Runs every physics step after the scroll settles; there, Time.deltaTime equals the fixed
    /// step. For fEndEffectTime seconds the effect toggles every fViewOnoffTime, giving about 20
    /// toggles for 1 s at 0.05 s. After that the flags clear, the effect stays visible and
    /// m_bOtherRoulette is set.
    /// </summary>
    public void EndEffect() {
        fEffectCurEndTime += Time.deltaTime;
        fEffectTime += Time.deltaTime;

        if( fEffectCurEndTime <= fEndEffectTime ) {
            if( fEffectTime >= fViewOnoffTime ) {
                if ( m_objEffect.activeSelf ) {
                    m_objEffect.SetActive(false);
                } else {
                    m_objEffect.SetActive(true);
                }
                fEffectTime = 0;
            }
        } else {
            bEndFrameEffect = false;

            m_bEndEffect = false;
            bFlip = false;
            m_objEffect.SetActive(true);
            MBGamePlayManager.Instance().m_bOtherRoulette = true;

            if( MBTutorialManager.Instance().IsIngameTutorial && MBTutorialManager.Instance().IsIngameTutorial ) {
                MBGamePlayManager.Instance().AddGameTutorialAction( MB_GAME_ACTION.OPEN_CARD_INFO );
            }

            if( MBGamePlayManager.Instance().m_eRouletteType == ROULETE_TYPE.SmallFest ) {
                DestoryObj();
            }
        }
    }

    public void DestoryObj() {
        this.gameObject.SetActive( false );
    }

    /// <summary>
    /// Position, direction and step are set first because SimulationScrollMove resets the strip to
    /// vDefaultPos between trials, and its speed holds only for the same direction and step.
    /// </summary>
    void RoulettePlay() {
        m_fDeltaTime = Time.fixedDeltaTime;

        vDefaultPos = m_ObjScrollBuild.transform.localPosition;

        m_bBackward = UnityEngine.Random.Range( 0, 2 ) == 0 ? false : true;

        m_fSpeedMiniRouletteBegin = SimulationScrollMove( 425.0f, nTargetCard );
        m_fSpeedMiniRoulette = m_fSpeedMiniRouletteBegin;

        // The simulation leaves these fields changed, so they are reset here.
        m_nIndexSelect = -1.0f;

        m_bRevision = false;

        bScrollStart = true;
    }

    /// <summary>
    /// iTween also invokes this by name as its oncomplete callback, so it must keep this name.
    /// Festival roulettes first ring a bell and show the frame effect for 1 second.
    /// </summary>
    void CharaterCardMoveEnd() {
        if ( bSuperRoulette ) {
            MBSoundManager.Instance().PlayOneShot( "roulett_1_chance_bell", 1.0f );
            m_objFrameEffect.SetActive( true );

            MBGlobal.Instance().DelayFunc( 1.0f, () => {
                m_objFrameEffect.SetActive( false );
                RoulettePlay();
            } );
        } else {
            RoulettePlay();
        }
    }

    public void ScrollBuildingSet( int _actveCount = 5, int _selectNum = 4, float _fStopTime = 1.5f, bool bFestival = false, bool _bChance = false ) {
        bSuperRoulette = bFestival;
        m_objFrameEffect.SetActive( false );

        fEffectTime = 0f;
        fEffectCurEndTime = 0f;

        m_fDeltaTime = 0.016666668f;
        
        if ( bSuperRoulette ) {
            m_objFrame.transform.GetComponent<UISprite>().spriteName = "balloon_bonus";
            m_objFrameArrow.transform.GetComponent<UISprite>().color = new Color( 211 / 255f, 145 / 255f, 55 / 255f, 1 );
        } else {
            m_objFrame.transform.GetComponent<UISprite>().spriteName = "balloon";
            m_objFrameArrow.transform.GetComponent<UISprite>().color = new Color( 137 / 255f, 138 / 255f, 138 / 255f, 1 );
        }

        nTargetCard = _selectNum;   // 서버가 알려준 값
        bChance = _bChance;

        // Child 1 is the festival roulette and child 0 the normal one; the other is hidden. A
        // roulette's children 0, 1 and 2 are the card strip, the selection marker and the blinking
        // effect.
        GameObject objRoulette = this.gameObject.transform.GetChild( 1 ).gameObject;
        if( bFestival ) {
            objRoulette = this.gameObject.transform.GetChild( 1 ).gameObject;
            this.gameObject.transform.GetChild(0).gameObject.SetActive( false );
        } else {
            objRoulette = this.gameObject.transform.GetChild( 0 ).gameObject;
            this.gameObject.transform.GetChild( 1 ).gameObject.SetActive( false );
        }

        objRoulette.SetActive( true );

        m_ObjScrollBuild = objRoulette.transform.GetChild( 0 ).gameObject;
        m_objSelect = objRoulette.transform.GetChild( 1 ).gameObject;
        m_objEffect = objRoulette.transform.GetChild( 2 ).gameObject;
        m_objEffect.SetActive(false);

        nActiveCount = _actveCount;
        // For example, _selectNum 4 with 5 active cards gives (4 + 3) % 5 = 2.
        nSelectNum = (_selectNum + (_actveCount-2)) % nActiveCount;
        fStopTime = _fStopTime;

        fGridWidth = m_ObjScrollBuild.GetComponent<UIGrid>().cellWidth;

        // Cards past nActiveCount are hidden, so only the active ones cycle; every card is placed
        // 112 units apart, starting from x = 0.
        for( int i = 0; i < m_ObjScrollBuild.transform.childCount; ++i ) {
            GameObject m_objChild = null;			
            m_objChild = m_ObjScrollBuild.transform.GetChild( i ).gameObject;

            if ( i >= nActiveCount && m_objChild != null ) {
                m_objChild.SetActive( false );
            }

            float fGridNumber = i * 112;
            if ( m_objChild != null ) m_objChild.transform.localPosition = new Vector3( fGridNumber, 0f, 0f );
        }
        
        {
            float y = 340.0f;
            if ( MBGamePlayManager.Instance().m_eRouletteType == ROULETE_TYPE.SmallFest ) {
                // SmallFest popups rise 340 units scaled to the board, with x clamped to ±830 and
                // y capped at 453.29. iTween's oncomplete starts the roulette, so returning here
                // avoids starting it twice.
                iTween.MoveTo( this.gameObject, iTween.Hash( "x", Mathf.Min( 830.0f, Mathf.Max( -830.0f, base.transform.localPosition.x ) ), "y", Mathf.Min( 453.29f, base.transform.localPosition.y + y * MBGamePlayManager.Instance().GetBoardResizedScale() ), "time", CARD_MOVE_UP_UPTIME, "easetype", iTween.EaseType.easeOutSine, "islocal", true ) );
                iTween.ScaleTo( this.gameObject, iTween.Hash( "scale", Vector3.one, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "CharaterCardMoveEnd", "time", CARD_MOVE_UP_UPTIME ) );
                return;
            }
        }

        CharaterCardMoveEnd();        
    }

    /// <summary>
    /// Keeps the active cards looping around the reference card and reports when its index changes.
    /// Example with 5 active cards from index 0 and width 112: x = -300 truncates to 2 cells, so
    /// offset = 2 % 5 + 5 = 7 and i0 = 2. Cards 0, 1, 3 and 4 then move to -2, -1, +1 and +2 cells
    /// from card 2.
    /// </summary>
    bool ChangePosition( bool bSimulation ) {
        Transform root = m_ObjScrollBuild.transform;

        // Find available indexes
        int begin = -1;
        int end = -1;
        for( int i = 0; i < root.childCount; ++i ) {
            GameObject m_subChild = root.GetChild( i ).gameObject;
            if( m_subChild.activeSelf == true ) {
                if( begin == -1 ) {
                    begin = i;
                }
                end = i;
            }
        }

        // Validate
        int count = end - begin + 1;
        if ( count < 3 ) return false;

        // Align left most offset
        Vector3 pos = root.localPosition;
        // Adding count keeps the offset non-negative after the strip moves right of its start,
        // since C#'s % keeps the sign of the dividend.
        int offset = ( ( int )( -pos.x / fGridWidth ) % count + count );
        int i0 = begin + ( offset ) % count;

        // A simulation needs only the index, and the index depends on the strip position alone.
        if( bSimulation == false ) {
            // Place right most child
            float xpos = root.GetChild( i0 ).localPosition.x;
            for( int i = 0; i < 5; ++i ) {
                if( i == 2 ) {
                    continue;
                }
                int index = begin + ( offset - 2 + i ) % count;
                Transform t = root.GetChild( index );
                Vector3 lp = t.localPosition;
                lp.x = xpos + ( i - 2 ) * fGridWidth;
                t.localPosition = lp;
            }
        }

        int current = offset % count;
        if ( m_nIndexSelect == -1.0f ) {
            m_nIndexSelect = current;
            return false;
        }

        if( m_nIndexSelect != current ) {
            m_nIndexSelect = current;
            return true;
        }

        return false;
    }

    bool ScrollMove( bool bSimulation = false ) {
        Transform root = m_ObjScrollBuild.transform;																					// 움직일 대상

        Vector3 pos = root.localPosition;																								// 좌측으로 움직이므로 마이너스 방향
        // p is the position inside the cell, shifted by half a cell, so the sine below peaks when
        // -pos.x is a whole number of cells.
        int p = ( int )( -pos.x + fGridWidth * 0.5f ) % ( int )fGridWidth;										// 그리드 간격 만큼 떨어졌는지 확인

        // 현재 위치에 대한 비율
        float ratio = Mathf.Sin( ( p / fGridWidth ) * Mathf.PI );									// 그리드 기울었을때 포지션 자연스럽게 하기위한 수식  (Sin 그래프 위에 표시되도록)
        ratio *= ratio;


        // 거의 모든 상황에서 급격하게 full 스톱하지 않고 약간 뒤로 백해서 감을 보정한다. 자연스럽게
        if ( m_fSpeedMiniRoulette < 10.0f && m_bRevision == false ) {
            m_bRevision = true;
        }

        float speedT_g = -180.0f;
        float speedN_g = 0.2f;

        if ( m_bRevision == true && m_bBackward == false ) {
            speedT_g *= -1.0f;
        }

        if ( m_bRevision == true ) {
            speedN_g *= 0.6f;
        }

        // Speed changes by 180 per second. Starting from 425 at a 1/60 step, it drops 3 per step
        // and falls below 10 after 139 steps.
        m_fSpeedMiniRoulette += ( speedT_g ) * m_fDeltaTime;
        // ratio squared lies between 0 and 1, so speedN adds -6% to +14% of the speed, or -3.6% to
        // +8.4% while revising.
        float speedN = m_fSpeedMiniRoulette * speedN_g * ( ratio * ratio - 0.3f );
        float speed = m_fSpeedMiniRoulette + speedN;


        pos.x -= m_fDeltaTime * speed;
        root.localPosition = pos;


        bool bIndexChanged = ChangePosition( bSimulation );

        // 보정 끝내기
        if ( m_bRevision == true && bIndexChanged == true ) {
            if ( bSimulation == true ) {
                return true;
            }

            bStart = true;
            bScrollStart = false;
            m_bEndEffect = true;
        }

        return false;
    }

    /// <summary>
    /// Tries up to 500 starting speeds (425, 442, 459 and so on), runs each to its stop and keeps
    /// the first whose landing index equals nIndexCard. If none matches, the result is the base
    /// plus 500 × 17.
    /// </summary>
    float SimulationScrollMove( float fSpeedDefault, int nIndexCard ) {

        float speedStep = fSpeedDefault;

        for ( int i = 0; i < 500; ++i ) {
            m_nIndexSelect = -1f;
            m_bRevision = false;
            m_fSpeedMiniRoulette = speedStep;

            while ( !ScrollMove( true ) ) { }
            int curIndex = GetCurrentIndex();
            m_ObjScrollBuild.transform.localPosition = vDefaultPos;

            if ( curIndex == nIndexCard ) {
                break;
            }

            speedStep += 17f;
        }

        return speedStep;
    }

    int GetCurrentIndex() {

        Transform root = m_ObjScrollBuild.transform;                                                                                    // 움직일 대상

        Vector3 pos = root.localPosition;                                                                                               // 좌측으로 움직이므로 마이너스 방향

        // Rounds to the nearest cell by adding half a cell. With width 112 and 5 cards, x = -300
        // gives (300 + 56) / 112 → 3, then 3 % 5 + 5 = 8, and 8 % 5 = 3.
        int offset = ( ( int )( ( -pos.x + fGridWidth * 0.5f ) / fGridWidth ) % nActiveCount + nActiveCount );
        int current = offset % nActiveCount;

        return current;
    }

    /// <summary>
    /// iTween invokes this by name as its oncomplete callback after the card flip.
    /// </summary>
    void RemoveChanceCard() {
        m_objResult.transform.Find( "Back" ).gameObject.SetActive(false);
        m_objResult.transform.Find( "Back_Effect" ).gameObject.SetActive( false );
    }

    void FixedUpdate() {
        if ( bScrollStart == true ) {
            ScrollMove();
        }

        // m_bEndEffect stays set until EndEffect finishes, so this block runs every physics step.
        // bEndFrameEffect limits the bell to one ring, and bFlip limits the flip to one start.
        if( m_bEndEffect ) {
            if( bEndFrameEffect == false ) {
                if( bSuperRoulette || bChance ) {
                    MBSoundManager.Instance().PlayOneShot( "roulett_1_chance_bell", 1.0f );
                    bEndFrameEffect = true;
                }
            }

            m_objSelect.SetActive( false );

            if( !bFlip && bChance ) {
                Transform root = m_ObjScrollBuild.transform;
                bFlip = true;

                int begin = -1;
                for ( int i = 0; i < root.childCount; ++i ) {
                    GameObject m_subChild = root.GetChild( i ).gameObject;
                    if ( m_subChild.activeSelf == true ) {
                        begin = i;
                        break;
                    }
                }

                GameObject m_objcChanceEffect = root.GetChild( ( begin + nTargetCard ) ).gameObject;
                m_objResult = root.GetChild( ( begin + nTargetCard ) ).gameObject;

                UITexture objTexture_back = m_objResult.transform.Find("Back").GetComponent<UITexture>();
                UITexture objTexture_effect = m_objResult.transform.Find( "Back_Effect" ).GetComponent<UITexture>();

                objTexture_back.shader = Shader.Find( "Unlit/Transparent Colored backfaceculling" );
                objTexture_effect.shader = Shader.Find( "Unlit/Transparent Colored backfaceculling" );
                // Rotates the target card, counted from the first active card, to 180° about y
                // over a sixth of fEndEffectTime.
                iTween.RotateTo( m_objcChanceEffect.transform.gameObject, iTween.Hash( "y", 180f, "islocal", true, "easetype", iTween.EaseType.linear, "time", fEndEffectTime / 6f, "oncompletetarget", this.gameObject, "oncomplete", "RemoveChanceCard" ) );
            }

            EndEffect();
        }
    }
}

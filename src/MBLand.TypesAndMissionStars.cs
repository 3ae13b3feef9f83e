/*
 * Raises and lowers the mission star objects tied to this land and, when a mission is scored,
 * updates who holds it. MissionStarUp lifts the matching stars. PlayMissionFly lowers them again;
 * for a scored mission it also plays the key sounds, keeps or removes the star depending on the
 * mission type, records the previous and new holders on m_MissionClass, writes the new owner into
 * the shared mission info list and asks m_MissionClass to refresh. Stars are matched to this land
 * by comparing GetLandNum() with n_Id. SetNamePos places the land's name label.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class MBLand : MonoBehaviour {
    struct LandSkillIcon {
        public int nSkillID;
    }

    /// <summary>
    /// Pairs a sprite name with a building size type; the constructor only copies both values.
    /// </summary>
    public struct PreviewLandmarkData {
        public string spriteName;
        public MB_BUILDING_STANDARD sizeType;

        public PreviewLandmarkData(string spriteName, MB_BUILDING_STANDARD sizeType) {
            this.spriteName = spriteName;
            this.sizeType = sizeType;
        }
    }

    public enum COMBO_CREATE_STATE {
        NONE,
        THIS_LAND,
        SIDE_LAND,
    }

    /// <summary>
    /// Each channel is a 0–255 value divided by 255 to fit Unity's 0–1 color range.
    /// </summary>
    static Color s_PreviewLandmarkOrgColor = new Color( 150 / 255f, 255 / 255f, 50 / 255f, 1f );

    /// <summary>
    /// Every star whose land number equals n_Id is tweened to 1000 units above its stored vPos,
    /// over 2 seconds in local space; the loop does not stop at the first match.
    /// </summary>
    public void MissionStarUp() {
        if ( MBGamePlayManager.Instance().m_missionkeyStructArr != null ) {

            for ( int i = 0; i < MBGamePlayManager.Instance().m_missionkeyStructArr.Length; ++i ) {
                if ( MBGamePlayManager.Instance().m_missionkeyStructArr[i].GetLandNum() ==  n_Id ) {
                    GameObject objMissionKey = MBGamePlayManager.Instance().m_missionkeyStructArr[i].GetGameObject();
                    if ( objMissionKey != null ) {
                        Vector3 vPos = MBGamePlayManager.Instance().m_missionkeyStructArr[i].vPos;
                        iTween.MoveTo( objMissionKey, iTween.Hash( "position", new Vector3( vPos.x, vPos.y + 1000f, vPos.z ), "time", 2f, "islocal", true ) );
                    }	
                }
            }
        }
    }

    // 미션별 별을 돌려놓기
    public void PlayMissionFly( bool mission, bool bActionSkip = false, MB_GAME_ACTION stopType = MB_GAME_ACTION.NONE, bool bAddStartSkip = false ) {
        // reset land pos
        if ( MBGamePlayManager.Instance().m_missionkeyStructArr != null ) {

            // Sends the first star bound to this land back to its stored vPos, which undoes
            // MissionStarUp's lift.
            for ( int i = 0; i < MBGamePlayManager.Instance().m_missionkeyStructArr.Length; ++i ) {
                if ( MBGamePlayManager.Instance().m_missionkeyStructArr[i].GetLandNum() ==  n_Id ) {

                    GameObject objMissionKey = MBGamePlayManager.Instance().m_missionkeyStructArr[i].GetGameObject();
                    if ( objMissionKey != null ) {
                        iTween.MoveTo( objMissionKey, iTween.Hash( "position", MBGamePlayManager.Instance().m_missionkeyStructArr[i].vPos, "time", 2f, "islocal", true ) );
                    }
                    break;
                }	
            }
        }

        // Without a scored mission, only the star reset above takes place.
        if ( mission == false ) {
            return;
        }

        bool bChangeMissionOrder = false;

        MBSoundManager.Instance().PlayVoiceCommon( "get_goldkey" );
        MBSoundManager.Instance().PlayOneShot( "magickey_up" );
        MBSoundManager.Instance().PlayOneShotDelay( "magickey_down", 0.8f );

        for ( int i = 0; i < MBGamePlayManager.Instance().m_missionkeyStructArr.Length; ++i ) {
            if ( MBGamePlayManager.Instance().m_missionkeyStructArr[i].GetLandNum() ==  n_Id ) {
                // Mission types 1 and 2 keep the star and retexture it with this land's tile.
                // Other types destroy the star and zero its land number, so later n_Id lookups no
                // longer find it, and they also remove this land's id from m_listMissionKey.
                if ( MBGamePlayManager.Instance().m_MissionClass.m_nCurType == 1 || MBGamePlayManager.Instance().m_MissionClass.m_nCurType == 2 ) {    //별 갯수가 여러개일때는 남겨둔다.
                    MBGamePlayManager.Instance().m_missionkeyStructArr[i].SetChangeTexture( MBLandManager.Instance().GetLandTile( this ) );
                } else {
                    Debug.Log4( "Destroy Star: " + MBGamePlayManager.Instance().m_MissionClass.m_nCurType.ToString() );
                    MBGamePlayManager.Instance().m_missionkeyStructArr[i].DestoryObj();
                    MBGamePlayManager.Instance().m_missionkeyStructArr[i].SetLandNum( 0 );

                    for ( int j = 0; j < MBGamePlayManager.Instance().m_listMissionKey.Count; ++j ) {
                        if ( MBGamePlayManager.Instance().m_listMissionKey[j] == this.n_Id ) {
                            MBGamePlayManager.Instance().m_listMissionKey.RemoveAt( j );
                        }
                    }
                }
                break;
            }
        }

        // This is true only in speed mode on mission types 1 or 2. It suppresses the new-holder
        // record and, outside team play, the removed-holder record as well.
        bool isMissionSpeedPlay = false;
        if ( MBGlobal.Instance().IsSpeed ) {
            if ( MBGamePlayManager.Instance().m_MissionClass.m_nCurType == 1 || MBGamePlayManager.Instance().m_MissionClass.m_nCurType == 2 ) {
                isMissionSpeedPlay = true;
            }
        }

        // In team play, holders are compared by team, so a land passing between teammates counts
        // as no change; here the previous holder is recorded even during speed play.
        if ( MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM ) {
            if ( MBUtil.IsSameTeam( this.m_eMissonOrder, this.e_Owner ) == false ) {
                // With bAddStartSkip set, the holder still changes, but neither the removed nor
                // the added holder is recorded on m_MissionClass.
                if ( bAddStartSkip == false ) {
                    if ( this.m_eMissonOrder != MB_CHESSMAN.NULL ) {
                        MBGamePlayManager.Instance().m_MissionClass.eRemoveStarOrders.Add( this.m_eMissonOrder );
                    }
                    if ( e_Owner != MB_CHESSMAN.NULL && isMissionSpeedPlay == false ) {
                        MBGamePlayManager.Instance().m_MissionClass.eAddStarOrder = e_Owner;
                    }
                }
                this.m_eMissonOrder = this.e_Owner;
                bChangeMissionOrder = true;
            }
        } else if ( this.m_eMissonOrder != this.e_Owner ) {
            if ( bAddStartSkip == false ) {
                if ( this.m_eMissonOrder != MB_CHESSMAN.NULL && isMissionSpeedPlay == false ) {
                    MBGamePlayManager.Instance().m_MissionClass.eRemoveStarOrders.Add( this.m_eMissonOrder );
                }
                if ( e_Owner != MB_CHESSMAN.NULL && isMissionSpeedPlay == false ) {
                    MBGamePlayManager.Instance().m_MissionClass.eAddStarOrder = e_Owner;
                }
            }
            this.m_eMissonOrder = this.e_Owner;
            bChangeMissionOrder = true;
        }

        {
            // This is the slot (1 to 3) that this land occupies in the last MissionLandInfo entry
            // listing it, and it is passed to SetContentsMission. It stays 0 when the holder did
            // not change or no entry lists the land. For example, a land stored as nLandId2 sets
            // nLandOwner2 to the owner and sets this to 2.
            int curChangePos = 0;
            if ( bChangeMissionOrder && MBGamePlayManager.Instance().m_listMissionInfoData != null ) {
                List<MissionLandInfo> list = MBGamePlayManager.Instance().m_listMissionInfoData;
                for ( int i = 0; i < list.Count; ++i ) {
                    bool bChangeMissionOrderIndex = false;
                    if ( list[i].nLandId1 == n_Id ) {
                        list[i].nLandOwner1 = (int)e_Owner;
                        curChangePos = 1;
                        bChangeMissionOrderIndex = true;
                    }
                    else if ( list[i].nLandId2 == n_Id ) {
                        list[i].nLandOwner2 = (int)e_Owner;
                        curChangePos = 2;
                        bChangeMissionOrderIndex = true;
                    }
                    else if ( list[i].nLandId3 == n_Id ) {
                        list[i].nLandOwner3 = (int)e_Owner;
                        curChangePos = 3;
                        bChangeMissionOrderIndex = true;
                    }

                    // Mission type 3 also stores the new owner as the entry's result order.
                    if ( MBGamePlayManager.Instance().m_MissionClass.m_nCurType == 3  && bChangeMissionOrderIndex ) {
                        list[i].nResultOrder = ( int )e_Owner;
                    }
                }
            }
            // Refreshes the mission display even when no holder changed, unless bActionSkip is
            // set.
            if ( MBGamePlayManager.Instance().m_MissionClass != null ) {
                if ( bActionSkip == false ) {
                    MBGamePlayManager.Instance().m_MissionClass.SetContentsMission( false, stopType, curChangePos );
                }
            }
        }
    }

    public void SetNamePos( bool bDefault ) {
        if ( m_objName == null ) {
            return;
        }

        if ( this.e_LandEventType == MB_LAND_EVENT_TYPE.TAXPAMENT || this.e_LandEventType == MB_LAND_EVENT_TYPE.TAXREFUND ) {
            bDefault = false;
        }

        if ( bDefault == true ) {
            m_objName.transform.localPosition = new Vector3( 5, -3f, 0f );
        } else {
            if( this.emLandLine == MB_LAND_LINE.LINE_1 || this.emLandLine == MB_LAND_LINE.LINE_3 ) {
                m_objName.transform.localPosition = new Vector3( -30f, -20f, 0f );
            } else {
                m_objName.transform.localPosition = new Vector3( 30f, -20f, 0f );
            }
        }
    }
}

/*
 * Coroutines that each send one server command and copy its reply into client-side singletons:
 * user info, buy-in and safe-money state, nickname changes and nation-skill data. Every request is
 * built the same way: an outer JSON object holds a header written by WriteRequestHeder with the
 * command name, then a nested object with that command's parameters. The serialized text goes to
 * NetCall as bytes, and the coroutine waits on it with StartCoroutine before it reads the
 * NetResponse. The methods share MBUserInfo.Instance, MBGlobal and MBGamePlayManager state, so a
 * later reply overwrites what an earlier one stored. Callers pass a NetResponse to see retcode and
 * retdata, and some pass a Container<int> to get the error code.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJSON;

public partial class MBNetworkHTTP : MonoBehaviour
{
    // --------------------------------------------------------------------
    // 안전금고 정보
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncGameSafeMoneyCheck( NetResponse result = null )
    {
        // Builds the request as an outer object holding the header and then an empty parameter
        // object, since this command takes no arguments; the parameter object still has to be
        // opened and closed so the nesting stays balanced.
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncGameSafeMoneyCheck" );
        {
            writer.WriteObjectStart();

            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        // When the caller passes no NetResponse, a local one is made so the call still runs, but
        // the reply then only reaches the shared singletons below and not the caller.
        if ( result == null )
            result = new NetResponse();
        // Yielding on the nested coroutine pauses this method until NetCall has filled result, so
        // everything after this line sees the finished reply.
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        if ( result.isSuccess() )
        {
            // These five reply fields are all read without presence checks; a missing key yields
            // whatever SimpleJSON's AsInt or AsDouble returns for an absent node.
            MBUserInfo.Instance.m_infoGameSafeMoney.current_ingame_channel = result.retdata[ "current_ingame_channel" ].AsInt;
            MBUserInfo.Instance.m_infoGameSafeMoney.last_game_money = result.retdata[ "last_game_money" ].AsDouble;
            MBUserInfo.Instance.m_infoGameSafeMoney.last_game_safe_money = result.retdata[ "last_game_safe_money" ].AsDouble;
            MBUserInfo.Instance.m_infoGameSafeMoney.update_game_money = result.retdata[ "update_game_money" ].AsDouble;
            MBUserInfo.Instance.m_infoGameSafeMoney.update_game_safe_money = result.retdata[ "update_game_safe_money" ].AsDouble;
            Debug.Log( string.Format( "# 채널:{0} 머니:{1}->{2} 보험금:{3}->{4}",
                                      MBUserInfo.Instance.m_infoGameSafeMoney.current_ingame_channel,
                                      MBUserInfo.Instance.m_infoGameSafeMoney.last_game_money,
                                      MBUserInfo.Instance.m_infoGameSafeMoney.update_game_money,
                                      MBUserInfo.Instance.m_infoGameSafeMoney.last_game_safe_money,
                                      MBUserInfo.Instance.m_infoGameSafeMoney.update_game_safe_money ) );

            // The buy-in fields are applied only when both keys are present; if either is missing,
            // the stored option and the first-time flag stay as they were.
            if ( result.retdata[ "g_money_percent" ] != null
               && result.retdata[ "is_first_percent" ] != null )
            {
                // The old option is kept so the change flag is raised only on a real change. For
                // example, stored 50 and reply 100 sets m_bChangeGameMoney to true; stored 100 and
                // reply 100 leaves the flag as it was, because it is never set to false here.
                int priorSelect = MBUserInfo.Instance.m_nSelectBuyInOption;

                MBUserInfo.Instance.m_nSelectBuyInOption = result.retdata[ "g_money_percent" ].AsInt;
                if ( priorSelect != MBUserInfo.Instance.m_nSelectBuyInOption )
                    MBUserInfo.Instance.m_bChangeGameMoney = true;

                // m_nKnowBuyIn is taken straight from is_first_percent as an int, with no
                // conversion.
                MBUserInfo.Instance.m_nKnowBuyIn = result.retdata[ "is_first_percent" ].AsInt;


                Debug.Log( string.Format( "# BUY-IN, PERCENT:{0} FIRST:{1}",
                                          MBUserInfo.Instance.m_nSelectBuyInOption,
                                          MBUserInfo.Instance.m_nKnowBuyIn ) );
            }
            else
            {
                Debug.Log( "# BUY-IN, 보관함 머니체크에 포함안됨." );
            }

            // OnDone is reached only on success; on failure the method only logs, so a caller that
            // waits for OnDone needs to check the result state itself.
            result.OnDone();
        }
        else
        {
            Debug.LogRed( "FuncGameSafeMoneyCheck 실패." );
        }
    }

    // --------------------------------------------------------------------
    // 게임머니 비율 설정
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncGameMoneyPercent( int nPercent, NetResponse result = null )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncGameMoneyPercent" );
        {
            writer.WriteObjectStart();
            // The chosen percent is the only parameter; the server answers with the option it
            // actually stored, and that value is applied below.
            writer.WritePair( "percent", nPercent );
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        if ( result.isSuccess() )
        {
            // uid is read only to be written to the log line below.
            var uid = (string)result.retdata[ "uid" ];

            int priorSelect = MBUserInfo.Instance.m_nSelectBuyInOption;

            // Same change detection as in the safe-money check: the flag is raised when the
            // server's percent differs from the stored one and is otherwise left untouched.
            MBUserInfo.Instance.m_nSelectBuyInOption = result.retdata[ "g_money_percent" ].AsInt;
            if ( priorSelect != MBUserInfo.Instance.m_nSelectBuyInOption )
                MBUserInfo.Instance.m_bChangeGameMoney = true;

            // Both balances are overwritten from the reply, with no presence checks, so they
            // reflect the amounts after the percent change.
            MBUserInfo.Instance.dGame_Money = result.retdata[ "g_money" ].AsDouble;
            MBUserInfo.Instance.dGame_Safe_Money = result.retdata[ "g_safe_money" ].AsDouble;

            Debug.Log( string.Format( "# BUY-IN, UID:{0} PERCENT:{1} GMONEY:{2} SAFEMONEY:{3}",
                                      uid,
                                      MBUserInfo.Instance.m_nSelectBuyInOption,
                                      MBUtil.GetMoneyStringTwoLayer( MBUserInfo.Instance.dGame_Money, false ),
                                      MBUtil.GetMoneyStringTwoLayer( MBUserInfo.Instance.dGame_Safe_Money, false ) ) );

            result.OnDone();
        }
        else
        {
            Debug.LogRed( "FuncGameMoneyPercent 실패." );
        }
    }

    // --------------------------------------------------------------------
    // 유저정보
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncUserInfo( NetResponse result = null )
    {

        Debug.Log5( "### FuncUserInfo" );


        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncUserInfo" );
        {
            writer.WriteObjectStart();

            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        // A negative m_nOldLevel marks the first user-info reply. In that case the reply is parsed
        // first and the new level and channel are then recorded as the baseline. On later replies
        // the current values are recorded before parsing, so the old fields keep the state from
        // before this reply. For example, level 4 stored and reply level 5 leaves m_nOldLevel at 4
        // while nLevel becomes 5.
        if ( result.isSuccess() )
        {
            // 첫 정보
            if ( MBSceneManager.Instance().m_nOldLevel < 0 )
            {
                parseUserInfo( result.retdata, false );

                Debug.Log5( string.Format( "### 처음 정보: 채널{0} 변경{1}", MBSceneManager.Instance().m_nOldChannel, MBSceneManager.Instance().m_bChannelChange ) );

                MBSceneManager.Instance().m_nOldLevel = MBUserInfo.Instance.nLevel.Val;
                MBSceneManager.Instance().m_nOldChannel = MBGamePlayManager.Instance().OpenChannelLevel;
                

            }
            else
            {
                MBSceneManager.Instance().m_nOldLevel = MBUserInfo.Instance.nLevel.Val;
                MBSceneManager.Instance().m_nOldChannel = MBGamePlayManager.Instance().OpenChannelLevel;

                // This parse runs after the old values have been recorded, which is the order that
                // lets callers compare old and new level or channel.
                parseUserInfo( result.retdata, true );
            }

        }

        // Unlike the two requests above, OnDone is called here whether or not the request
        // succeeded.
        result.OnDone();
    }

    /// <summary>
    /// Copies the user-info reply into MBUserInfo, MBGamePlayManager, MBGlobal and MBDesignData,
    /// then refreshes the top UI. The basic fields are read unconditionally. Most later fields are
    /// written only when their key is present, so an absent key keeps the earlier value. The
    /// exceptions are IsOpenVIP and isPurchasedPackageItem, which are reset first.
    /// </summary>
    private void parseUserInfo( JSONNode node, bool _bEndData = false )
    {
        // 사용자 기본 정보
        MBUserInfo userInfo = MBUserInfo.Instance;

        userInfo.strNickname = (string)node[ "nickname" ];
        userInfo.nLevel.Val = node[ "user_lv" ].AsInt;
        userInfo.nExp.Val = node[ "exp" ].AsInt;
        userInfo.nEnergy.Val = node[ "energy" ].AsInt;
        userInfo.lEnergyRemineTime = node[ "energy_remind" ].AsInt;
        userInfo.nGold.Val = node[ "gold" ].AsInt;
        userInfo.nDiamond.Val = node[ "diamond" ].AsInt;
        userInfo.nFriendPoint.Val = node[ "fp" ].AsInt;
        userInfo.nEventMoney = node[ "event_money" ].AsInt;
        // The message block flag is true for any nonzero value, so 1 and 2 both block and only 0
        // unblocks.
        userInfo.bBlockMessage = node[ "message_block" ].AsInt == 0 ? false : true;

        var jsonOpenChannel = node[ "channel_list" ].AsArray;
        var jsonOpenChannel_Speed = node[ "channel_list_speed" ].AsArray;

        // Each channel list is reset before refilling, and every entry is added with its array
        // index as the channel slot. For example, [1,0,0] registers slot 0 with 1 and slots 1 and
        // 2 with 0. The speed channels are handled before the regular ones.
        MBGamePlayManager.Instance().ResetOpenChannel_Speed();
        for ( int i = 0; i < jsonOpenChannel_Speed.Count; i++ )
        {
            int openValue = jsonOpenChannel_Speed[ i ].AsInt;
            MBGamePlayManager.Instance().AddOpenGameMoneyChannel_Speed( i, openValue );
        }

        MBGamePlayManager.Instance().ResetOpenChannel();
        for ( int i = 0; i < jsonOpenChannel.Count; i++ )
        {
            int openValue = jsonOpenChannel[ i ].AsInt;
            MBGamePlayManager.Instance().AddOpenGameMoneyChannel( i, openValue );
        }

        // 튜토리얼
        FM_Main_Tuto_Step tuto = (FM_Main_Tuto_Step)node[ "tutorial" ].AsInt;
        // The tutorial step is cast straight from the int to FM_Main_Tuto_Step, so an out-of-range
        // number becomes an unnamed enum value, not an error.
        FMMenuTutorialData.Instance().SaveToTuto( tuto, false );

        // 보유 아이템
        var itemArray = node[ "inven_item_list" ].AsArray;
        // listItem is cleared before the items are added, so a second reply replaces the held
        // items. Buffs and packages are likewise cleared before they are refilled.
        userInfo.listItem.Clear();
        for ( int i = 0; i < itemArray.Count; i++ )
        {
            var item = new MBInfoItem();
            item.nID = itemArray[ i ][ "item_id" ].AsInt;
            userInfo.listItem.Add( item );
        }

        // 보유 버프
        userInfo.m_listBuffCount.Clear();
        // Buff counts are cleared unconditionally, so a reply without buff_list leaves the list
        // empty; each entry is wrapped in MBInt in reply order.
        var buffArray = node[ "buff_list" ].AsArray;
        if ( buffArray != null )
        {
            foreach ( var buff in buffArray )
            {
                userInfo.m_listBuffCount.Add( new MBInt( buff.AsInt ) );
            }
        }

        //특별 스토어 구입자 체크
        userInfo.isPurchasedPackageItem = false;
        // isPurchasedPackageItem is reset above and becomes true if at least one package is marked
        // available. The shared package list is cleared only when package_info is present, so a
        // reply without it keeps the previous packages while the flag stays false.
        if ( node[ "package_info" ] != null )
        {
            MBGlobal.Instance().mListPackageInfo.Clear();
            var packageInfoArray = node[ "package_info" ].AsArray;
            if ( packageInfoArray != null )
            {
                for ( int i = 0; i < packageInfoArray.Count; i++ )
                {
                    JSONNode element = packageInfoArray[ i ];

                    MBPackageInfo info = new MBPackageInfo();
                    info.id = packageInfoArray[ i ][ "id" ].AsInt;
                    info.available = packageInfoArray[ i ][ "available" ].AsInt == 1 ? true : false;
                    info.img = packageInfoArray[ i ][ "img" ];
                    info.is_repeat = packageInfoArray[ i ][ "is_repeat" ].AsInt;
                    info.open_type = packageInfoArray[ i ][ "open_type" ].AsInt;
                    // TryParse sets expire_time to 0 when the text is missing or not a number, so
                    // such a package ends up with a zero expiry instead of throwing.
                    Int64.TryParse( packageInfoArray[ i ][ "expire_time" ], out info.expire_time );
                    info.price_type = (MB_SHOP_TYPE_PRICE)packageInfoArray[ i ][ "price_type" ].AsInt;
                    info.price = packageInfoArray[ i ][ "price" ].AsInt;
                    MBGlobal.Instance().mListPackageInfo.Add( info );

                    if ( info.available )
                        userInfo.isPurchasedPackageItem = true;
                } // for
            }
        }

        // review 5000머니 보상 여부
        if (node["review_reward"] != null)
        {
            // reviewReward is true only for exactly 1, and is left as it was when the key is
            // absent.
            userInfo.reviewReward = node["review_reward"].AsInt == 1;
        }

        // 게임설정값                       - option_type
        var optionList = node[ "game_setting_info" ].AsArray;
        // Without game_setting_info, the language is forced to KOR, and the sound and notification
        // flags come from local EncryptedPlayerPrefs keyed per user. The default is 1, so a device
        // with no saved value gets them enabled.
        if ( optionList == null )
        {
            MBGlobal.Instance().SettingData.m_eLanguage = MB_LANGUAGE.KOR;
            MBGlobal.Instance().SettingData.m_bSoundBg = EncryptedPlayerPrefs.GetInt( MBSettingData.GetStringWithUID( "SOUND_BG" ), 1 ) == 1;
            MBGlobal.Instance().SettingData.m_bSoundEffect = EncryptedPlayerPrefs.GetInt( MBSettingData.GetStringWithUID( "SOUND_EFFECT" ), 1 ) == 1;
            MBGlobal.Instance().SettingData.m_bNotification = EncryptedPlayerPrefs.GetInt( MBSettingData.GetStringWithUID( "NOTIFICATION" ), 1 ) == 1;
            MBSettingData.m_bLocalSoundOption = EncryptedPlayerPrefs.GetInt( "LOCALSOUNDOPTION", 1 ) == 1;
        }
        else
        {
            // Entries are read by position: index 0 is background sound, index 1 is effect sound,
            // index 2 is language. The count checks let a shorter array update only what it holds;
            // for example, [1,0] turns background on and effects off and leaves the language
            // unchanged.
            if ( optionList.Count > 0 )
                MBGlobal.Instance().SettingData.m_bSoundBg = optionList[ 0 ].AsInt == 1 ? true : false;
            if ( optionList.Count > 1 )
                MBGlobal.Instance().SettingData.m_bSoundEffect = optionList[ 1 ].AsInt == 1 ? true : false;
            if ( optionList.Count > 2 )
                MBGlobal.Instance().SettingData.m_eLanguage = (MB_LANGUAGE)optionList[ 2 ].AsInt;
        }


        // 확장 원장 컬럼
        if ( node[ "game_money" ] != null )
        {
            // A prior balance of 0 is treated as no baseline, so the first load does not touch the
            // change flag. Afterwards the flag is set from the comparison and can be cleared: 1000
            // to 1500 sets it, 1000 to 1000 clears it.
            double priorMoney = MBUserInfo.Instance.dGame_Money;

            MBUserInfo.Instance.dGame_Money = node[ "game_money" ].AsDouble;

            if ( priorMoney != 0 )
                MBUserInfo.Instance.m_bChangeGameMoney = priorMoney != MBUserInfo.Instance.dGame_Money;
        }

        if ( node[ "game_money_charge_cnt" ] != null )
            MBUserInfo.Instance.nGame_Money_Charge_Cnt = node[ "game_money_charge_cnt" ].AsInt;

        // Both charge times arrive as strings and go through Convert.ToInt64, which throws a
        // FormatException if the text is not numeric.
        if ( node[ "game_money_charge_update_time" ] != null )
            MBUserInfo.Instance.lGame_Money_Charge_Update_Time = System.Convert.ToInt64( (string)node[ "game_money_charge_update_time" ] );

        if ( node[ "game_money_charge_reset_time" ] != null )
            MBUserInfo.Instance.lGame_Money_Charge_Reset_Time = System.Convert.ToInt64( (string)node[ "game_money_charge_reset_time" ] );

        if ( node[ "game_safe_money" ] != null )
        {
            MBUserInfo.Instance.dGame_Safe_Money = node[ "game_safe_money" ].AsDouble;
            Debug.Log1( "game_safe_money: " + MBUserInfo.Instance.dGame_Safe_Money );
        }

        if ( node[ "open_best_channel" ] != null )
        {
            // The best open channel is stored only when sent; the speed-channel value below is
            // kept separately in the same way.
            MBUserInfo.Instance.nOpen_Best_Channel = node[ "open_best_channel" ].AsInt;
            Debug.LogRed( "open_best_channel: " + MBUserInfo.Instance.nOpen_Best_Channel );
        }

        //초고속 채널도 최고 open channel 레벨 가져옴
        if (node["open_best_channel_speed"] != null)
        {
            MBUserInfo.Instance.nOpen_Best_Channel_Speed = node["open_best_channel_speed"].AsInt;
            Debug.LogRed("open_best_channel_speed: " + MBUserInfo.Instance.nOpen_Best_Channel_Speed);
        }

        if ( node[ "gender_type" ] != null )
        {
            MBUserInfo.Instance.nGenderType = node[ "gender_type" ].AsInt;
        }

        // The gender_catergy value is stored in nBornedYear; RequestSaveGender sends the age
        // argument under the matching category key.
        if ( node[ "gender_catergy" ] != null )
        {
            MBUserInfo.Instance.nBornedYear = node[ "gender_catergy" ].AsInt;
        }

        if ( node[ "is_comebackUser" ] != null )
        {
            MBUserInfo.Instance.IsComeBackUser = node[ "is_comebackUser" ].AsBool;
        }

        if ( node[ "my_message_send_cnt" ] != null )
        {
            MBUserInfo.Instance.m_MessageCnt = node[ "my_message_send_cnt" ].AsInt;
        }

        // [0]: cnt, [1] : date
        if ( node[ "my_sp_event_info" ] != null )
        {
            // The event slot count and date are read by position. The date string must hold a
            // number, because Int64.Parse throws on anything else before the conversion to Korea
            // time.
            JSONArray array = node[ "my_sp_event_info" ].AsArray;
            MBUserInfo.Instance.m_eventSlotCnt = array[ 0 ].AsInt;
            string time = array[ 1 ];
            MBUserInfo.Instance.m_eventSlotDate = MBUtil.ConvertDateToKoreaTime( Int64.Parse( time ) );
        }


        // Unlike the safe-money and percent requests, the buy-in option here is overwritten
        // directly and the change flag is not touched.
        if ( node[ "is_first_percent" ] != null
           && node[ "g_money_percent" ] != null )
        {
            MBUserInfo.Instance.m_nKnowBuyIn = node[ "is_first_percent" ].AsInt;
            MBUserInfo.Instance.m_nSelectBuyInOption = node[ "g_money_percent" ].AsInt;

            Debug.Log( string.Format( "# BUY-IN, PERCENT:{0} FIRST:{1}",
                                      MBUserInfo.Instance.m_nSelectBuyInOption,
                                      MBUserInfo.Instance.m_nKnowBuyIn ) );
        }
        else
        {
            Debug.Log( "# BUY-IN, 유저정보에 포함안됨." );
        }

        // Each refill setting goes into the static MBDesignData tables only when the reply carries
        // it; otherwise the values from an earlier load stay.
        if ( node[ "game_money_basic_charge_quantity" ] != null )
        {
            MBDesignData.refillMoneyResetData.game_money_basic_charge_quantity = node[ "game_money_basic_charge_quantity" ].AsDouble;
        }
        if ( node[ "game_money_charge_total" ] != null )
        {
            MBDesignData.refillMoneyResetData.game_money_charge_total = node[ "game_money_charge_total" ].AsDouble;
        }
        if ( node[ "game_money_charge_multiple" ] != null )
        {
            MBDesignData.refillMoneyResetData.game_money_charge_multiple = node[ "game_money_charge_multiple" ].AsInt;
        }
        if ( node[ "refund_random_buff_id" ] != null )
            MBDesignData.m_nRandomItem_InGame = node[ "refund_random_buff_id" ].AsInt;

        // VIP
        if ( node[ "is_vip_start" ] != null )
            MBGlobal.Instance().IsOpenVIP = ( node[ "is_vip_start" ].AsInt == 1 );
        else
            MBGlobal.Instance().IsOpenVIP = false;

        // IsOpenVIP above falls back to false when its key is missing, but IsVIP changes only when
        // vip_chk carries a type: type 0 gives false, and type 2 gives true.
        if ( node[ "vip_chk" ] != null )
        {
            var vipData_Node = node[ "vip_chk" ];

            if ( vipData_Node[ "type" ] != null )
            {
                MBUserInfo.Instance.m_VIPinfo.type = vipData_Node[ "type" ].AsInt;
                MBGlobal.Instance().IsVIP = ( MBUserInfo.Instance.m_VIPinfo.type > 0 );
            }
            if ( vipData_Node[ "chk_money" ] != null )
            {
                MBUserInfo.Instance.m_VIPinfo.chk_money = vipData_Node[ "chk_money" ].AsInt;
            }
            if ( vipData_Node[ "next_need_money" ] != null )
            {
                MBUserInfo.Instance.m_VIPinfo.next_need_money = vipData_Node[ "next_need_money" ].AsInt;
            }
            if ( vipData_Node[ "start_time" ] != null )
            {
                MBUserInfo.Instance.m_VIPinfo.start_time = vipData_Node[ "start_time" ].AsDouble;
            }
            if ( vipData_Node[ "expire_time" ] != null )
            {
                MBUserInfo.Instance.m_VIPinfo.expire_time = vipData_Node[ "expire_time" ].AsDouble;
            }
        }

        // The top information UI is refreshed last, so it shows all the fields written above in
        // one pass.
        MBTopInfomation.Instance.UpdateUI();
    }

    /// <summary>
    /// Rebuilds the free card pack list from a reply node, keeping only packs whose user count is
    /// above zero. A null node leaves the list untouched. When the node exists, the list is cleared
    /// even if freecardpack_info is missing, and the store count is then not updated.
    /// </summary>
    private void parseFreePackInfo( JSONNode node )
    {
        if ( node == null )
            return;

        // 무료 카드팩
        MBGlobal.Instance().mListFreePackInfo.Clear();
        var freepackInfoArray = node[ "freecardpack_info" ].AsArray;
        if ( freepackInfoArray != null )
        {
            for ( int i = 0; i < freepackInfoArray.Count; i++ )
            {
                var jsonFreePackInfo = freepackInfoArray[ i ];

                MBFreePackInfo info = new MBFreePackInfo();
                info.id = jsonFreePackInfo[ "id" ].AsInt;
                info.userCount = jsonFreePackInfo[ "user_cnt" ].AsInt;
                info.maxCount = jsonFreePackInfo[ "max_cnt" ].AsInt;
                // next_addtime is a numeric string; non-numeric text makes Convert.ToInt64 throw
                // and ends the parse partway through the list.
                info.nextAddtime = Convert.ToInt64( (string)jsonFreePackInfo[ "next_addtime" ] );
                info.shopType = (MB_SHOP_TYPE_ITEM)jsonFreePackInfo[ "type" ].AsInt;
                info.eTypePrice = (MB_SHOP_TYPE_PRICE)jsonFreePackInfo[ "price_type" ].AsInt;
                info.nPrice = jsonFreePackInfo[ "price" ].AsInt;

                // A pack with user_cnt 0 is parsed but dropped, so for example counts [2,0,1]
                // leave two entries.
                if ( info.userCount > 0 )
                    MBGlobal.Instance().mListFreePackInfo.Add( info );
            }
            // The store's free-pack count is refreshed once, after the whole list is rebuilt.
            MBGlobal.Instance().UpdateStoreFreePackCount();
        }
    }

    /// <summary>
    /// Sends the gender type and the age category. The reply is not read here, and OnDone is called
    /// whether the call succeeded or not.
    /// </summary>
    public IEnumerator RequestSaveGender( int nGenderType, int nAge, NetResponse result = null )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncSaveGender" );
        {
            writer.WriteObjectStart();
            writer.WritePair( "type", nGenderType );
            writer.WritePair( "category", nAge );
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );


        result.OnDone();
    }

    /// <summary>
    /// Sends the serialized tutorial progress as one string under the tutorial key. As with the
    /// gender save, the reply is not parsed, and OnDone follows regardless of success.
    /// </summary>
    public IEnumerator RequestFuncSaveTutorial( string serialData, NetResponse result = null )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncSaveTutorial" );
        {
            writer.WriteObjectStart();
            writer.WritePair( "tutorial", serialData );
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        result.OnDone();
    }

    // --------------------------------------------------------------------
    // 서버 시간 얻기
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncServerTime( NetResponse result = null )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncServerTime" );
        {
            writer.WriteObjectStart();
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();
        // This is the only request in this group that passes true for the first two NetCall flags;
        // the other calls pass false for all three.
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, true, true, false ) );

        if ( result.isSuccess() )
        {
            // A successful server-time reply during the game scene sets bServerDie and clears
            // bReadyRespone on the game scene; in other scenes it has no effect here.
            if ( MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._013_GAME )
            {
                MBGamePlayManager.Instance().m_SceneGame.bServerDie = true;
                MBGamePlayManager.Instance().m_SceneGame.bReadyRespone = false;
            }
        }


        result.OnDone();
    }

    // --------------------------------------------------------------------
    // 닉변아이템으로 닉변
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncChangeNicknameByItem( string strNickname, Container<int> errorCode = null, NetResponse result = null )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncChangeNickNameByItem" );
        {
            writer.WriteObjectStart();
            // The type field selects the action of the shared FuncChangeNickNameByItem command:
            // CHANGE_NICK here, HISTORY in the overload below.
            writer.WritePair( "type", "CHANGE_NICK" );
            writer.WritePair( "new_nick", strNickname );
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();

        // These return codes are attached to the response before the call; afterwards the retcode
        // is handed to the caller through errorCode, so it can react to those codes.
        result.ignoreRetcodes = new int[] { 1100, 1101, 1102, 1103 };
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        // The raw retcode is copied first so the caller sees it even when the request failed.
        if ( errorCode != null )
            errorCode.contents = result.retcode;

        if ( result.isSuccess() )
        {
            // A success with an empty requested nickname is reported as 1103, replacing the copied
            // retcode, but only when the caller passed a container.
            if ( string.IsNullOrEmpty( strNickname ) && errorCode != null )
                errorCode.contents = 1103;
        }

        result.OnDone();
    }

    // --------------------------------------------------------------------
    // 닉변아이템으로 닉변기록 가져오기
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncChangeNicknameByItem( NetResponse result = null )
    {
        // Same command with type HISTORY and no nickname. The reply is not parsed here, so the
        // caller reads the history from its own NetResponse.
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncChangeNickNameByItem" );
        {
            writer.WriteObjectStart();
            writer.WritePair( "type", "HISTORY" );
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        result.OnDone();
    }

    // --------------------------------------------------------------------
    // 닉네임 변경
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncChangeNickname( string strNickname, 
                                                  Container<int> errorCode = null,
                                                  NetResponse result = null,
                                                  int nCharId = 0 )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncChangeNickname" );
        {
            writer.WriteObjectStart();
            // Sends the new nickname together with the selected character id; nCharId defaults to
            // 0 when the caller does not choose a character.
            writer.WritePair( "nickname", strNickname );
            writer.WritePair( "selected_character", nCharId );
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();

        // Uses the same set of ignored codes as the item-based nickname change, and the retcode is
        // copied to errorCode in the same way.
        result.ignoreRetcodes = new int[] { 1100, 1101, 1102, 1103 };
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        if ( errorCode != null )
            errorCode.contents = result.retcode;

        if ( result.isSuccess() )
        {
            MBInfoCharacterData resultCode_Char = new MBInfoCharacterData( nCharId );
            var userInfo = MBUserInfo.Instance;

            var listChar = result.retdata[ "character_list" ].AsArray;
            // The character list is rebuilt from the reply, but usingCharacter is not reset first.
            // If no entry matches nCharId, the earlier selection stays, and the error below is
            // logged only if it was already null.
            userInfo.listCharacter.Clear();
            if ( listChar.Count == 0 )
                Debug.LogError( "No Have Character" );

            for ( int i = 0; i < listChar.Count; i++ )
            {
                long nResultId_Character = Convert.ToInt64( (string)listChar[ i ][ "mycharacter_id" ] );
                MBInfoCharacterData tempData = new MBInfoCharacterData( listChar[ i ] );
                // The selection is made before the GetCharacterData check, so a matching character
                // with no character data can become usingCharacter even though it is left out of
                // listCharacter.
                if ( tempData != null && tempData.m_nId == nCharId )
                {
                    userInfo.usingCharacter = tempData;
                }
                tempData.CheckTagsTime();
                if ( tempData.GetCharacterData() != null )
                    userInfo.listCharacter.Add( tempData );
                else continue;
            }

            if ( userInfo.usingCharacter == null )
            {
                Debug.LogError( "사용 캐릭터가 없습니다." );
            }

            // The nickname is taken from the reply rather than from the request, so the stored
            // name is the server's. An empty result is reported as 1103 when a container was
            // given.
            MBUserInfo.Instance.strNickname = (string)result.retdata[ "nickname" ];
            if ( string.IsNullOrEmpty( MBUserInfo.Instance.strNickname ) && errorCode != null )
                errorCode.contents = 1103;
        }

        result.OnDone();
    }

    // --------------------------------------------------------------------
    // 국가 스킬 리스트 요청
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncNationItemList( NetResponse result = null )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncNationItemList" );
        {
            writer.WriteObjectStart();
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        if ( result.isSuccess() )
        {
            // The deck size is read unconditionally, but the item list is passed on only when the
            // reply holds a nation_item_list array.
            MBUserInfo.Instance.m_nationskill_deck_size = result.retdata[ "deck_size" ].AsInt;
            var nationSkillInfo = result.retdata[ "nation_item_list" ].AsArray;
            if ( nationSkillInfo != null )
            {
                MBUserInfo.Instance.SetNationSkillServerData( nationSkillInfo );
            }
        }

        result.OnDone();
    }

    // --------------------------------------------------------------------
    // 국가 스킬 레벨별 데이터
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncNationItemDesignData( NetResponse result = null )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncNationItemDesignData" );
        {
            writer.WriteObjectStart();
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        if ( result.isSuccess() )
        {
            // The whole reply body is handed to MBDesignData, which reads the per-level nation
            // skill tables from it.
            MBDesignData.SetNationSkillData( result.retdata );
        }

        result.OnDone();
    }

    // --------------------------------------------------------------------
    // 국가 스킬 슬롯 정보
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncNationItemSlotInfo( NetResponse result = null )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncNationItemSlotInfo" );
        {
            writer.WriteObjectStart();
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        if ( result.isSuccess() )
        {
            // Slot data replaces the stored slots only when the reply holds a
            // nation_item_slot_list array.
            var nationSkillSlotInfo = result.retdata[ "nation_item_slot_list" ].AsArray;
            if ( nationSkillSlotInfo != null )
            {
                MBUserInfo.Instance.SetNationSkillSlotData( nationSkillSlotInfo );
            }
        }

        result.OnDone();
    }


    // --------------------------------------------------------------------
    // 국가 스킬 장착 저장
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncNationItemSaveDeck( int my_nation_item_idx, int nation_code, int order_seq, Container<int> errorCode = null, NetResponse result = null )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncNationItemSaveDeck" );
        {
            writer.WriteObjectStart();
            writer.WritePair( "my_nation_item_idx", my_nation_item_idx );
            writer.WritePair( "nation_code", nation_code );
            writer.WritePair( "order_seq", order_seq );
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();

        // These retcodes are attached to the response for this save. The outcome reaches the
        // caller through errorCode whether or not the save succeeded.
        result.ignoreRetcodes = new int[] { 1210, 1211, 1212, 1214, 1308, 1309 };
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        if ( errorCode != null )
            errorCode.contents = result.retcode;

        if ( result.isSuccess() )
        {
            var nationSkillInfo = result.retdata[ "req_deck_nation_item_list" ].AsArray;
            if ( nationSkillInfo != null )
            {
                // Only the items and slots in the reply are merged in through the _Update setters.
                // The item update passes false, matching the call in the level-up request.
                MBUserInfo.Instance.SetNationSkillServerData_Update( nationSkillInfo, false );
            }

            var nationSkillSlotInfo = result.retdata[ "req_nation_item_slot_list" ].AsArray;
            if ( nationSkillSlotInfo != null )
            {
                MBUserInfo.Instance.SetNationSkillSlotData_Update( nationSkillSlotInfo );
            }
        }

        result.OnDone();
    }

    // --------------------------------------------------------------------
    // 국가스킬 강화
    // --------------------------------------------------------------------
    public IEnumerator RequestFuncNationItemLevelUp( int levelup_item_idx, List<int> material_item_idx, Container<int> errorCode = null, NetResponse result = null )
    {
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncNationItemLevelUp" );
        {
            writer.WriteObjectStart();
            writer.WritePair( "object_nation_item_idx", levelup_item_idx );
            // The material indices are written as a JSON array under the property name. For
            // example, [5,7] becomes "arr_material_nation_item_idx":[5,7], and an empty list sends
            // []. The list itself must not be null, because its Count is read.
            writer.WritePropertyName( "arr_material_nation_item_idx" );
            writer.WriteArrayStart();
            for ( int i = 0; i < material_item_idx.Count; ++i )
            {
                writer.Write( material_item_idx[ i ] );
            }
            writer.WriteArrayEnd();
            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        if ( result == null )
            result = new NetResponse();

        // Only 1210, 1215 and 1216 are attached for the level-up; the retcode goes to errorCode
        // right after the call.
        result.ignoreRetcodes = new int[] { 1210, 1215, 1216 };
        yield return StartCoroutine( NetCall( MBUtil.StrToByteArray( writer.ToString() ), result, false, false, false ) );

        if ( errorCode != null )
            errorCode.contents = result.retcode;

        if ( result.isSuccess() )
        {
            var is_level_up = result.retdata[ "is_level_up" ].AsInt;

            // The upgraded item is merged in with the same update call as in the deck save.
            var nationSkillInfo = result.retdata[ "object_nation_item" ].AsArray;
            if ( nationSkillInfo != null )
            {
                // 슬롯에 장착되지 있지 않으므로 슬롯 변경 없음
                MBUserInfo.Instance.SetNationSkillServerData_Update( nationSkillInfo, false );
            }

            // The material items named in delete_idx_list are removed from the stored nation
            // skills, so the client's inventory matches the server after the upgrade uses them up.
            var material_item_list = result.retdata[ "delete_idx_list" ].AsArray;
            if ( material_item_list != null )
            {
                MBUserInfo.Instance.SetNationSkillServerData_Remove( material_item_list );
            }
        }

        result.OnDone();
    }
}

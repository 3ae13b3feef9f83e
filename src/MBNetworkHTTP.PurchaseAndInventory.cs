/*
 * Sends shop purchase, gift, restore and inventory requests to the server and applies the replies
 * to the shared client state. Each request coroutine builds a JSON message with JsonWriterWrapper:
 * an outer object, a header from WriteRequestHeder, then a body object. It then waits for NetCall,
 * reads result.retdata into MBUserInfo.Instance and MBGlobal.Instance(), and calls result.OnDone()
 * last, so callbacks see the updated state. Every purchase path ends in ResultBuyItem, which
 * grants rewards, merges new cards, buffs, free packs, rebuy and VIP data, or shows a failure
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using SimpleJSON;

/// <summary>
/// HTTP 통신
/// </summary>
public partial class MBNetworkHTTP : MonoBehaviour
{
    #region 클라이언트 -> 서버
    
    /// <summary>
    /// Replays store receipts one after another against the diamond shop. Each receipt is turned
    /// into an item id and matched against MBGlobal's diamond list. A receipt with no matching
    /// diamond item sends no request, and this loop does not finish it.
    /// </summary>
    public IEnumerator RestoreIAPItems( List<IAPReceipt> listItems )
    {
        foreach( var info in listItems )
        {
            BuyItemResponse buyResopnse = new BuyItemResponse();
            // Runs from result.OnDone() at the end of RequestFuncBuyItemWithIAP. A successful
            // grant finishes the store transaction for this receipt. Any failure code not listed
            // below, for example 1310, leaves the receipt unfinished.
            buyResopnse.onDone = ( result ) =>
            {
                if ( result.isSuccess() )
                {
                    // 성공시 영수증 처리
                    NativePluginManager.Instance.InAppFinish( info );
                }
                else
                {
                    switch ( result.retcode )
                    {
                        // The same 9000–9004 codes that RequestFuncBuyItemWithIAP puts in
                        // ignoreRetcodes. For these the receipt is finished even though the
                        // purchase was not granted.
                        case 9000:
                        case 9001:
                        case 9002:
                        case 9003:
                        case 9004:
                            NativePluginManager.Instance.InAppFinish( info );
                            break;
                    }
                }
            };

            MBShopItem itemData = null;
            // Used only to look up the shop entry; the receipt itself is sent unchanged inside the
            // request.
            int itemId = info.ToItemId();
            
            // Linear scan of the diamond shop. Null slots are skipped and the first entry with a
            // matching nID wins.
            for( int i = 0; i < MBGlobal.Instance().mListShopDiamond.Count; ++i )
            {
                if ( MBGlobal.Instance().mListShopDiamond[i] != null && MBGlobal.Instance().mListShopDiamond[i].nID == itemId )
                {
                    itemData = MBGlobal.Instance().mListShopDiamond[i];
                    break;
                }
            }
            
            if ( itemData != null )
            {
                // Yielding on the nested coroutine makes each restore wait for the previous one,
                // so requests and InAppFinish calls happen in receipt order.
                yield return StartCoroutine( RequestFuncBuyItemWithIAP( itemData, info, buyResopnse ) );
            }
        }
    }


    /// <summary>
    /// IAP 아이템의 선물하기: So31 구매 요청 (IAP)
    /// </summary>
    /// <param name='item'></param>
    /// <param name='receipt'></param>
    public IEnumerator RequestFuncPresentItemWithIAP( MBShopItem item, IAPReceipt receipt = null, BuyItemResponse result = null, bool applyRebuyDiscount = false, string strUid = "" )
    {
        // Gift variant of the IAP purchase. It sends the same "FuncItemBuy" message with the
        // friend's uid added to the body, then applies the reply through ResultBuyItem.
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncItemBuy" );

        writer.WriteObjectStart(); // body
        {
            // The shop position is resolved in a fixed order, and each later rule overrides the
            // earlier ones: the base position, then the rebuy-discount position, then free-pack
            // mapping, then monthly, then package. An item flagged both monthly and package is
            // therefore sent as PACKAGE_ITEM_AT_SHOP.
            MB_SHOP_POSITION pos = item.GetShopPos(); // 아이템의 골드/다이아몬드 타입에 따라 상점 페이지가 결정됨
            
            if ( applyRebuyDiscount == true && item.isRebuyDiscountItem == true )
            {
                pos = item.GetShopPosRebuyDiscount();
            }            
           
            int itemid = item.nID;

            // Free packs are sent under FreeId instead of nID. Here only BUILDING_SHOP is remapped
            // to its free counterpart. A NATION_ITEM_SHOP position is kept as it is, unlike in
            // RequestFuncBuyItemWithIAP.
            if ( item.isFreePack == true )
            {
                itemid = item.FreeId;

                if ( pos == MB_SHOP_POSITION.BUILDING_SHOP ) { pos = MB_SHOP_POSITION.FREE_BUILDING_SHOP; }
            }

            if ( item.isMonthlyItem == true )
            {
                pos = MB_SHOP_POSITION.MONTHLY_AMOUNT_SHOP;
            }

            if ( item.isPackageItem == true )
            {
                pos = MB_SHOP_POSITION.PACKAGE_ITEM_AT_SHOP;
            }
                     
            writer.WritePair( "shop", (int)pos ); // 상점구분
            writer.WritePair( "itemid", itemid );
            
        }

        // Written inside the body object, because the body is only closed further down. With the
        // default argument the server receives an empty string.
        writer.WritePair( "friend_uid", strUid );

        // A null receipt adds no receipt object at all. A receipt without a signature goes under
        // "ia" with only its data. A signed receipt goes under "ig" with both data and signature.
        // Every value is Base64-encoded by MBUtil before it is written.
        if (receipt != null) {
            if (string.IsNullOrEmpty(receipt.signature))
            {
                writer.WritePropertyName("ia");
                writer.WriteObjectStart();
                writer.WritePair("receipt", MBUtil.Base64Encoding(receipt.data));
                writer.WriteObjectEnd();
            }
            else
            {
                writer.WritePropertyName("ig");
                writer.WriteObjectStart();
                writer.WritePair("tdata", MBUtil.Base64Encoding(receipt.data));
                writer.WritePair("signature", MBUtil.Base64Encoding(receipt.signature));
                writer.WriteObjectEnd();
            }
        }
        writer.WriteObjectEnd(); // body
        writer.WriteObjectEnd();

        // A response object is created when none is passed, so that NetCall and ResultBuyItem
        // always have somewhere to write. The caller then gets no onDone callback.
        if (result == null) 
        {
            result = new BuyItemResponse();
        }

        // 응답에 관한 특별 처리를 하는 retcode 목록
        result.ignoreRetcodes = new int[] { 
            9000, // 인앱 구매 예외 사용자 동의 안함
            9001, // 인앱 구매 예외 특정 사항
            9002, // 인앱 구매 예외 환불
            9003, // 인앱 구매 예외 사용자 중지
            9004, // 인앱 구매 예외 기타
        };

        // The ignoreRetcodes set just above must be on the result before this call, because
        // NetCall receives that same object.
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        
        // Applying the purchase before OnDone lets the caller's callback read m_cards, m_chars,
        // next_price and the refreshed user data.
        ResultBuyItem( item, result );
        
        result.OnDone();
    }	


    /// <summary>
    /// IAP 아이템 구매: So31: 다른상점쪽 추가로 인한 상점순서 변경
    /// </summary>
    /// <param name='item'></param>
    /// <param name='receipt'></param>
    public IEnumerator RequestFuncBuyItemWithIAP( MBShopItem item, IAPReceipt receipt = null, BuyItemResponse result = null, bool applyRebuyDiscount = false )
    {
        // Purchase after a store transaction, or a plain order when the receipt is null.
        // RestoreIAPItems also uses it to replay pending receipts.
        Debug.Log("RequestFuncBuyItemWithIAP");
        
        Debug.Log(string.Format("# 요청  RequestFuncBuyItemWithIAP: {0}", item.eTypeItem));
        
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncItemBuy" );

        writer.WriteObjectStart(); // body
        {
            // The same override order as the gift request applies: base, rebuy discount, free
            // pack, monthly, then package, with package winning last.
            MB_SHOP_POSITION pos = item.GetShopPos(); // 아이템의 골드/다이아몬드 타입에 따라 상점 페이지가 결정됨
            if ( applyRebuyDiscount == true && item.isRebuyDiscountItem == true ) { pos = item.GetShopPosRebuyDiscount(); }
            
            int itemid = item.nID;
            if ( item.isFreePack == true )
            {
                itemid = item.FreeId;
                // Free packs map both building and nation item shops to their free positions. Any
                // other position is kept.
                if ( pos == MB_SHOP_POSITION.BUILDING_SHOP ) { pos = MB_SHOP_POSITION.FREE_BUILDING_SHOP; }
                else if ( pos == MB_SHOP_POSITION.NATION_ITEM_SHOP ) { pos = MB_SHOP_POSITION.FREE_NATION_ITEM_SHOP; }
            }

            if ( item.isMonthlyItem == true ) { pos = MB_SHOP_POSITION.MONTHLY_AMOUNT_SHOP; }
            if ( item.isPackageItem == true ) { pos = MB_SHOP_POSITION.PACKAGE_ITEM_AT_SHOP; }
                     
            writer.WritePair( "shop", (int)pos ); // 상점구분
            writer.WritePair( "itemid", itemid );
        }
        // The current VIP type is sent only when VIP info has been loaded. Otherwise the key is
        // left out.
        if ( MBUserInfo.Instance.m_VIPinfo != null ) { writer.WritePair( "req_vip_type", MBUserInfo.Instance.m_VIPinfo.type ); }

        // The receipt is encoded exactly as in the gift request: "ia" for an unsigned receipt and
        // "ig" with tdata and signature for a signed one.
        if (receipt != null) {
            if (string.IsNullOrEmpty(receipt.signature))
            {
                writer.WritePropertyName("ia");
                writer.WriteObjectStart();
                writer.WritePair("receipt", MBUtil.Base64Encoding(receipt.data));
                writer.WriteObjectEnd();
            }
            else
            {
                writer.WritePropertyName("ig");
                writer.WriteObjectStart();
                writer.WritePair("tdata", MBUtil.Base64Encoding(receipt.data));
                writer.WritePair("signature", MBUtil.Base64Encoding(receipt.signature));
                writer.WriteObjectEnd();
            }

        }
        writer.WriteObjectEnd(); // body
        writer.WriteObjectEnd();

        if (result == null) 
        {
            result = new BuyItemResponse();
        }

        // 응답에 관한 특별 처리를 하는 retcode 목록
        result.ignoreRetcodes = new int[] { 
            9000, // 인앱 구매 예외 사용자 동의 안함
            9001, // 인앱 구매 예외 특정 사항
            9002, // 인앱 구매 예외 환불
            9003, // 인앱 구매 예외 사용자 중지
            9004, // 인앱 구매 예외 기타
            
            1310, // 인앱 영수증 처리 실패
        };

        // This list also carries 1310. For 1310, ResultBuyItem shows the dedicated receipt-failure
        // popup instead of the generic one.
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        
        ResultBuyItem( item, result );
        
        result.OnDone();
    }	
    
    /// <summary>
    /// 결재 수단 구매, 스타 구매
    /// </summary>
    /// <param name='item'></param>
    /// <param name='result'></param>
    public IEnumerator RequestFuncBuyItem( MBShopItem item, BuyItemResponse result = null, List< MBFriendInfo > listFriend = null, bool applyRebuyDiscount = false )
    {
        // Purchase paid with in-game currency or an offer-wall action, with no receipt. The item
        // id is always nID. Free-pack, monthly and package position overrides are not applied
        // here.
        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
            WriteRequestHeder( writer, "FuncItemBuy" );
            writer.WriteObjectStart(); // body
            {
                MB_SHOP_POSITION pos = item.GetShopPos(); // 아이템의 골드/다이아몬드 타입에 따라 상점 페이지가 결정됨
                if ( applyRebuyDiscount == true && item.isRebuyDiscountItem == true ) { pos = item.GetShopPosRebuyDiscount(); }
                
                writer.WritePair( "shop", (int)pos ); // 상점구분
            }
            // Written after the braces but still inside the body object, which closes further
            // down.
            writer.WritePair( "itemid", item.nID );
            
            // The invite list is sent only for SNS_INVITE prices when a friend list is given.
            // Friends without socialInfo are skipped, so the array can be empty if none qualify.
            if ( item.eTypePrice == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null ) // 친구 초대 오퍼월 아이템일 경우
            {
                writer.WritePropertyName( "invite_list" );
                writer.WriteArrayStart();
                
                foreach( var friendInfo in listFriend )
                {
                    if ( friendInfo.socialInfo == null ) { continue; }
                    writer.WriteObjectStart();
                    writer.WritePair( "sns_uid", friendInfo.socialInfo.UserID );
                    writer.WritePair( "sns_name", friendInfo.socialInfo.NickName );
                    writer.WriteObjectEnd();
                }
                
                writer.WriteArrayEnd();
            }
            
            writer.WriteObjectEnd(); // body
        writer.WriteObjectEnd();
        
        // The 1008 and 1307 codes are registered on this object before NetCall runs.
        // ResultBuyItem's failure branch has its own popup for 1307.
        if ( result == null ) 
        {
            result = new BuyItemResponse();
        }
		
		// 특별 처리를 하는 retcode 리스트
		result.ignoreRetcodes = new int[] { 
			1008, // 이전 구매 기록 미존재(서버 메시지 없이 이닝 페이지 이동)
			1307, // 상점 데이터 이상(상점 갱신 메시지 출력후 상점 새로고침)
		};
		
        // Waits for the server before the result is applied, then fires the caller's onDone.
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        
        ResultBuyItem( item, result );
        
        result.OnDone();
    }
    
    /// <summary>
    /// Applies a "FuncItemBuy" reply to the client state. On success it grants the reward and
    /// merges every optional retdata section that is present. On failure it shows a popup chosen by
    /// retcode. The rebuy flags on MBMainFrame and the star info on MBGlobal are static, so the
    /// latest purchase always overwrites them.
    /// </summary>
    void ResultBuyItem( MBShopItem item, BuyItemResponse result )
    {
        if ( result.isSuccess() == true )
        {
            // Cleared before anything else, then set again further down only when the reply
            // carries "star_reward".
            MBGlobal.m_starPointInfo = null;  // 구매 시 별 보상이 적용될 수 있으니 기존에 받아놨던 별 보상 정보는 초기화 해준다.
            
            Debug.LogRed("### Result Buy Item: Success");
            
            int itemCount = 0;
            
            // Gold and diamond amounts come from the server's itemcount, and are 0 when there is
            // no retdata. Other items use the shop's own numbers: nCount 10 with nCountBonus 2
            // grants 12.
            if ( item.eTypeItem == MB_SHOP_TYPE_ITEM.GOLD || item.eTypeItem == MB_SHOP_TYPE_ITEM.DIAMOND )
            {
                itemCount = ( result.retdata == null ) ? 0 : result.retdata["itemcount"].AsInt;
            }
            else
            {
                itemCount = item.nCount + item.nCountBonus;
            }
            
            
            MBRewardInfo.Reward( item.eTypeItem, string.Empty, itemCount );
            
            MBUserInfo cache = MBUserInfo.Instance;
            
            // The mail count refresh is started but not awaited, so it can finish after this
            // method returns.
            if ( item.eTypeItem == MB_SHOP_TYPE_ITEM.PACKAGE )
            {
                MBUserInfo.Instance.isPurchasedPackageItem = true;
                StartCoroutine( RequestFuncTotalMailCount( null ) );
            }
            
            // Every section below depends on retdata. A success reply without it only grants the
            // reward computed above.
            if ( result.retdata != null )
            {
                // Each entry of new_bd_cardlist becomes a card tagged for the event queue. It is
                // stored both on the result, for the caller, and in the user's card list through
                // AddBDCard.
                if ( item.eTypeItem == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK
                     || item.eTypeItem == MB_SHOP_TYPE_ITEM.FREE_BUILDING_CARD_PACK
                     )
                {
                    JSONArray cardList = result.retdata["new_bd_cardlist"].AsArray;
                    if ( cardList != null )
                    {
                        for ( int i = 0; i < cardList.Count; ++i ) 
                        {
                            MBInfoCard itemTemp = new MBInfoCard(cardList[i]);
                            itemTemp.tagEventQueueArrangement = true;
                            
                            result.m_cards.Add( itemTemp );
                            cache.AddBDCard( itemTemp );
                            
                            // Log #######
                            LogDataForKakao t_LogData = new LogDataForKakao();
                            
                            // kakao & firebase log data
                            if ( item.eTypeItem == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK ) 
                                t_LogData.label = string.Format("{0}({1})",item.eTypeItem.ToString(), item.eTypePrice.ToString());
                            else
                                t_LogData.label = item.eTypeItem.ToString();
                            
                            // The log label for a paid pack has the form "TYPE(PRICE_TYPE)". A
                            // free pack logs only its item type.
                            t_LogData.valueStr = itemTemp.m_objCard.StrName;
                            
                            t_LogData.memo = itemTemp.nationCode.ToString();
                            
                            t_LogData.actionAttr1 = itemTemp.GradeInt.ToString();
                            
                            t_LogData.actionAttr2 = itemTemp.m_nLevel.ToString();
                            
                            // One landmark_get action log is sent per card received.
                            LogForKakao.SendActionLog(LogForKakao.eActionLog.landmark_get, t_LogData);
                        }
                        // Run once after all new cards have been added, not once per card.
                        MBUserInfo.Instance.CheckCollectionCount(); // 모았던 카드가 모두 장소 카드들일텐데 도감 체크만 해준다.
                    }
                }
                else if ( item.eTypeItem == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK 
                          || item.eTypeItem == MB_SHOP_TYPE_ITEM.FREE_CHARACTER_CARD_PACK
                        )
                {
                    // Character entries whose GetCharacterData() is null are skipped entirely:
                    // they are not stored, listed on the result or logged. Valid ones are marked
                    // new and appended directly to listCharacter.
                    JSONArray charList = result.retdata["new_character_cardlist"].AsArray;
                    if ( charList != null )
                    {
                        for ( int i = 0; i < charList.Count; ++i ) 
                        {
                            MBInfoCharacterData itemTemp = new MBInfoCharacterData(charList[i]);
                            
                            if ( itemTemp.GetCharacterData() == null ) { continue; }
                            {
                                itemTemp.isNewTag = true;
                                
                                result.m_chars.Add( itemTemp );
                                cache.listCharacter.Add( itemTemp );
                                // Log #######
                                LogDataForKakao t_LogData = new LogDataForKakao();
                                
                                // kakao & firebase log data
                                if ( item.eTypeItem == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK )
                                    t_LogData.label = string.Format("{0}({1})",item.eTypeItem.ToString(), item.eTypePrice.ToString());
                                else
                                    t_LogData.label = item.eTypeItem.ToString();
                                
                                t_LogData.valueStr = itemTemp.GetCharacterData().m_strName;
                                
                                t_LogData.memo = itemTemp.GetCharacterData().gradeInt.ToString();
                                
                                LogForKakao.SendActionLog(LogForKakao.eActionLog.character_get, t_LogData);
                            }
                        }
                    }
                }
                
                // Slot counts change only when the server includes them. Otherwise the cached
                // sizes are kept.
                if ( result.retdata["bdinven_size"] != null )
                {
                    cache.m_nCardSlotNumber = result.retdata["bdinven_size"].AsInt;
                }
                
                if ( result.retdata["character_inven_size"] != null )
                {
                    cache.m_nCharacterSlotNumber = result.retdata["character_inven_size"].AsInt;
                }
                
                // Buff counts are matched by index. Existing slots are overwritten and extra
                // server entries are appended. With 3 local slots and 5 server values, slots 0–2
                // are updated and 2 new ones are added. Local slots beyond the server list stay
                // unchanged.
                JSONArray buffCntsList	= result.retdata["buff_list"].AsArray;
                if ( buffCntsList != null )
                {
                    for ( int i = 0; i < buffCntsList.Count; ++i )
                    {
                        JSONNode buffCnt		= buffCntsList[i];

                        if ( i < MBUserInfo.Instance.m_listBuffCount.Count ){
                            MBUserInfo.Instance.m_listBuffCount[i].Val 		= buffCnt.AsInt;
                        }else{
                            MBUserInfo.Instance.m_listBuffCount.Add( new MBInt(buffCnt.AsInt) );
                        }
                    }   
                }
                
                // /////////////////////////////////////////////////////////////////////////
                //국가 스킬 목록.
                if ( result.retdata["new_nation_item_list"] != null )
                {
                    // The whole array goes to the user's nation skill data. Each entry is then
                    // also wrapped as FMNationSkillServerData and collected into a freshly created
                    // m_skills list.
                    JSONArray nationSkillList	= result.retdata["new_nation_item_list"].AsArray;
                    if ( nationSkillList != null && result.m_skills != null )
                    {
                        if ( result.m_skills != null )
                        {
                            result.m_skills = new List< FMNationSkillServerData >();
                        }
                        
                        MBUserInfo.Instance.SetNationSkillServerData_Update( nationSkillList );
                        for ( int i = 0; i < nationSkillList.Count; ++i ){
                            FMNationSkillServerData tempSkill = new FMNationSkillServerData( nationSkillList[i] );
                            
                            if ( result.m_skills != null )
                            {
                                result.m_skills.Add( tempSkill );
                            }
                            
                        }
                    }
                    
                    
                }
                // /////////////////////////////////////////////////////////////////////////
                if( result.retdata["freecardpack_info"] != null )
                {
                    // The free-pack list is cleared whenever the key exists, then rebuilt from the
                    // array. The store's free-pack count is recomputed only after the rebuild.
                    MBGlobal.Instance().mListFreePackInfo.Clear();
                    JSONArray freecardpack_info	= result.retdata["freecardpack_info"].AsArray;
                    
                    if ( freecardpack_info != null  )
                    {
                        
                        for ( int i = 0; i < freecardpack_info.Count; ++i )
                        {
                            MBFreePackInfo		freePackInfo = new MBFreePackInfo();
                            freePackInfo.id = freecardpack_info[i]["id"].AsInt;
                            freePackInfo.userCount = freecardpack_info[i]["user_cnt"].AsInt;
                            freePackInfo.maxCount = freecardpack_info[i]["max_cnt"].AsInt;
							// next_addtime is read as text and parsed with Convert.ToInt64, which
							// throws a FormatException if the text is not an integer.
							freePackInfo.nextAddtime = Convert.ToInt64( (string)freecardpack_info[i]["next_addtime"] );
                            freePackInfo.shopType = (MB_SHOP_TYPE_ITEM)freecardpack_info[i]["type"].AsInt;
                            freePackInfo.eTypePrice =( MB_SHOP_TYPE_PRICE )freecardpack_info[i]["price_type"].AsInt;
                            freePackInfo.nPrice = freecardpack_info[i]["price"].AsInt;

							Debug.Log( "freePackInfo - 2" );
							
							Debug.Log( "freePackInfo.id : " + freePackInfo.id );
							Debug.Log( "freePackInfo.maxCount : " + freePackInfo.maxCount );
							Debug.Log( "freePackInfo.nextAddtime : " + freePackInfo.nextAddtime );
							Debug.Log( "freePackInfo.shopType : " + freePackInfo.shopType );
							Debug.Log( "freePackInfo.eTypePrice : " + freePackInfo.eTypePrice );
							Debug.Log( "freePackInfo.nPrice : " + freePackInfo.nPrice );
							Debug.Log( "freePackInfo.userCount : " + freePackInfo.userCount );
							
							// user_cnt 가 0인 데이터는 사용자가 구매할 수 없기 때문에 클라이언트에서 리스트에 추가하지 않는다.
							if ( freePackInfo.userCount > 0 )
							{
                            	MBGlobal.Instance().mListFreePackInfo.Add( freePackInfo );
							}
                        }
                        
                        MBGlobal.Instance().UpdateStoreFreePackCount();
                        
                    }
                }
                
                if( result.retdata["star_reward"] != null )
                {
                    MBGlobal.m_starPointInfo = new StarPointInfo( result.retdata["star_reward"] ); 
                }

                // item_id and re_buy_price are copied onto the result only when present, so the
                // caller must treat absent keys as unset.
                if( result.retdata["item_id"] != null )
                {
                	result.item_id = result.retdata["item_id"].AsInt;
                }

                if( result.retdata["re_buy_price"] != null )
                {
                	result.re_buy_price = result.retdata["re_buy_price"].AsInt;
                }
                
                
                //  2017.05.12 최종 구매했던 카드 중 유니크카드 유무로 체크함 재구매 팝업을 띄울때는 1단계 구매 결과 창에 아무것도 띄우지 않도록 건드림
                MBMainFrame.s_bRebuy_Landmark = false;
                // Both rebuy flags are reset on every successful purchase. A flag is raised only
                // when repeat_buy_info has max_order_number above 0 and the matching pull list is
                // non-empty. A building pack of 3 cards with max_order_number 2 sets only the
                // landmark flag.
                MBMainFrame.s_bRebuy_Friends = false;
                JSONNode repeatBuyInfo = result.retdata["repeat_buy_info"];
                if( repeatBuyInfo != null )
                {
                    int maxOid = (int)repeatBuyInfo["max_order_number"].AsInt;
                    if( maxOid > 0 )
                    {
                        result.next_price = repeatBuyInfo["next_price"].AsInt;
                        result.next_pt = repeatBuyInfo["next_pt"].AsInt;
                        result.next_repeat_cnt = repeatBuyInfo["next_repeat_cnt"].AsInt;
                        result.max_order_number = repeatBuyInfo["max_order_number"].AsInt;
                        result.max_sale_pt = repeatBuyInfo["max_sale_pt"].AsInt;	// 2017.07.28 리어머치2 수정

                        result.starttime = repeatBuyInfo["starttime"].AsDouble;
                        result.endtime = repeatBuyInfo["endtime"].AsDouble;

                        // 뽑기 결과가 랜드마크카드
                        if( result.m_cards != null && result.m_cards.Count > 0 )
                        {
                            MBMainFrame.s_bRebuy_Landmark = true;
                        }

                        //  2017.02.03 시리즈가차 개편
                        // 뽑기 결과가 동료카드
                        if( result.m_chars != null && result.m_chars.Count > 0 )
                        {
                            MBMainFrame.s_bRebuy_Friends = true;
                        }


                        
                    }
                }
                
                // 사용 금액
                double usePrice = item.nPrice;
                // The charged amount defaults to the listed price and is replaced by the server's
                // excute_price when sent. An item listed at 100 with excute_price 80 is charged
                // 80.
                if ( result.retdata[ "excute_price" ] != null )
                {
                     usePrice = result.retdata["excute_price"].AsDouble;
                }

                cache.PayCost( item.eTypePrice, usePrice );
                Debug.Log( string.Format("#### 사용한 금액 {0}: {1}", item.eTypePrice.ToString(), usePrice) );
                
                //건물카드 / 라이프 아이템로 건물카드 생성한 경우
                if ( MBUtil.IsBuildingItem( item.eTypeItem ) )
                {
                    // Building packs record their pulled cards for the event queue before deck
                    // data is touched.
                    MBEventQueue.RecordBuildingPackResult(result.m_cards);
                    #region 건물카드 덱 갱신
                    // Each local card is compared with every deck_update entry and re-read from
                    // each entry with the same card_id. If an id appears twice, the later entry is
                    // the one that remains.
                    if ( result.retdata["deck_update"] != null )
                    {
                        JSONArray unitDatas = result.retdata["deck_update"].AsArray;
                        Debug.Log( string.Format("카드 장착 정보 갱신: {0}장", unitDatas.Count) );

                        for ( int i = 0; i < cache.listCard.Count; ++i )
                        {
                            MBInfoCard cardInfo = cache.listCard[i];
                            for ( int j = 0; j < unitDatas.Count; ++j )
                            {
                                if ( cardInfo.m_nId == unitDatas[j]["card_id"].AsInt )
                                { 
                                    cache.listCard[i].SetData( unitDatas[j] );
                                }
                            }
                        }                       
                        
                    }
                    
                    // When the card deck scene is open, its land tab reloads the building deck so
                    // the updated equip data is shown right away.
                    MBSceneUIState scene = MBSceneManager.Instance().GetCurrentSceneState();
                    if ( null != scene && scene.m_eScene == MB_SCENE._021_CARD_DECK )
                    {
                        Scene021CardDeck scene21 = scene as Scene021CardDeck;
                        if ( null != scene21.m_landTab )
                        {
                            scene21.m_landTab.ResetBuildingDeckData();
                        }
                    }
                    #endregion
                }
                //동료카드 / 라이프 아이템로 동료카드 생성한 경우
                if ( MBUtil.IsCharacterItem( item.eTypeItem ) )
                {
                    // Character packs record their pulled characters for the event queue.
                    MBEventQueue.RecordCharacterPackResult(result.m_chars);
                }
                //선물로 획득한 아이템 처리
                JSONArray excuteItem = result.retdata["excute_item"].AsArray;
                // Extra items granted with the purchase. Integer division groups item types by
                // hundreds, so type 905 gives 9 and counts as a dice. A dice that was not mailed
                // (send_mail 0) starts a dice list refresh, once per such entry. Type 83 adds
                // item_amount straight to event money.
                if ( excuteItem != null )
                {
                    for ( int i = 0; i < excuteItem.Count; ++i ) 
                    {
                        int sendMail = excuteItem[i]["send_mail"].AsInt;
                        int itemType = excuteItem[i]["item_type"].AsInt;

                        // 주사위를 받았으면, 주사위 List를 갱신해야함.
                        if(Mathf.FloorToInt(itemType / 100) == 9  && sendMail == 0){
                            StartCoroutine(UpdateDiceList());
                        }

                        // 이벤트 시리즈 보상으로 받은 이벤트 머니는 여기서 올려준다.
                        if( itemType == 83 )
                        {
                            int itemAmount = excuteItem[i]["item_amount"].AsInt;
                            MBUserInfo.Instance.nEventMoney += itemAmount;
                        }   
                    }
                }
        		// VIP changes. A user who was not VIP and now has a type above 0 gets the VIP
        		// alarm. A change from type 1 to type 2 only cancels the timer popup. If both
        		// apply, only the alarm branch runs. The other VIP fields are copied only when
        		// present.
        		if ( result.retdata["vip_chk"] != null )
        		{
                    bool isAlarm = false;
                    bool isCancelTimer = false;

        			JSONNode vipData = result.retdata["vip_chk"];
                    
                    if( vipData["type"] != null )
                    {
                        // 50% 할인 쿠폰 사용중에 goldmax 로 변경되면 메뉴 전환 팝업을 보지 못하므로 타이머를 취소해준다.
                        if( MBUserInfo.Instance.m_VIPinfo.type == 1 &&
                            vipData["type"].AsInt == 2 )
                        {
                            isCancelTimer = true;
                        }

                        MBUserInfo.Instance.m_VIPinfo.type = vipData["type"].AsInt;

                        if ( MBGlobal.Instance().IsVIP == false && MBUserInfo.Instance.m_VIPinfo.type > 0 )
                        {
                            isAlarm = true;
                        }

                        MBGlobal.Instance().IsVIP = (MBUserInfo.Instance.m_VIPinfo.type > 0);
                    }

        			if( vipData["chk_money"] != null )
        			{
        				MBUserInfo.Instance.m_VIPinfo.chk_money = vipData["chk_money"].AsInt;
        			}
        			
        			if( vipData["next_need_money"] != null )
        			{
        				MBUserInfo.Instance.m_VIPinfo.next_need_money = vipData["next_need_money"].AsInt;
        			}
        			
        			if( vipData["start_time"] != null )
        			{
        				MBUserInfo.Instance.m_VIPinfo.start_time = vipData["start_time"].AsDouble;
        			}
        			
        			if( vipData["expire_time"] != null )
        			{
        				MBUserInfo.Instance.m_VIPinfo.expire_time = vipData["expire_time"].AsDouble;
        			}

                    if( isAlarm == true )
                    {
                        // VIP 가 되었음을 알려주는 이미지를 보여준다.
                        MBUIStateManager.Instance.PushVIPPopup( true, 11 );

                        // 구슬 상점을 열어둔 상태라면 UI를 변경한다.
                        MBShopPopup shopPopup = MBUIStateManager.Instance.GetLoadedPopup( MBShopPopup.StateName ) as MBShopPopup;
                        
                        // The gem store's VIP display is refreshed only if the shop popup is
                        // loaded and active in the hierarchy.
                        if ( shopPopup != null && shopPopup.gameObject.activeInHierarchy )
                        {
                            MBUIStoreGem store = shopPopup.GetGemStore();
                            if ( store != null )
                            {
                                store.RefreshVIPInfo();
                            }
                        }

                        // The VIP timer is started only when the main menu is the current scene.
                        if( MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU )
                        {
                            Scene010MainMenu mainMenu = MBUtil.GetScene010MainMenu();
                            if ( mainMenu != null )
                            {
                                mainMenu.GoVIPTimer();
                            }
                        }
                    }
                    else if( isCancelTimer == true )
                    {
                        // 이미지를 통해 알리는 것이 아닌 타이머가 사라져야 함을 패킷으로 받았을 때
                        MBUIStateManager.Instance.PushVIPPopup( false, 11 );
                    }
        		}
            }
        }
        else
        {
            // Failure popups: 1307 shows the shop refresh text and 1310 the receipt-failure text,
            // both without a title. Every other code shows the generic IAP failure title and text.
            Debug.LogRed( string.Format("### Result Buy Item: Fail({0})", result.errorCode() ) );
            
            // ### 1307     상점 데이터 이상
            if ( result.retcode == 1307 )
            {
                MBUIStateManager.Instance.PushPopupBasic1BtnOk( string.Empty, MBText.shop_list_refresh, 2, 34, false, false, false );
            }
            // ### 1310      인앱 영수증 처리 실패 예외처리
            else if ( result.retcode == 1310 )
            {
                MBUIStateManager.Instance.PushPopupBasic1BtnOk( string.Empty, MBText.popup_IAP_fail_text, 2, 34, false, false, false );
            }
            else
            {
                MBUIStateManager.Instance.PushPopupBasic1BtnOk( MBText.popup_IAP_fail_title, MBText.popup_IAP_fail_text, 2, 34, false, false, false );
            }
        }
    }
    
    /// <summary>
    /// 다이스 목록 갱신.
    /// </summary>
    public IEnumerator UpdateDiceList()
    {
        // The callback updates the dice management scene only if it is the current scene when the
        // reply arrives.
        NetResponse result = new NetResponse( (ret) => { 
            if(ret.isSuccess()){
                Scene200DiceManage scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene200DiceManage;
                if(scene != null) {
                    scene.UpdateNow();
                }
                
            }
        } );

        // Started on the main frame's MonoBehaviour, through the shared Instance(), rather than on
        // this component.
        yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(Instance().RequestFuncDiceInven(false, null, result));
    }

	/// <summary>
	/// Loads the all-in-care recovery items with an empty body. On success it rebuilds the
	/// available item ids and shop entries and stamps the time. On failure it resets the timestamp
	/// to 0 and the receive time to DateTime.MinValue. OnDone runs in both cases.
	/// </summary>
	public IEnumerator RequestFuncAllInCareItemCheck( NetResponse result = null )
	{
		var writer = new JsonWriterWrapper();
		writer.WriteObjectStart();
		
		WriteRequestHeder( writer, "FuncAllInCareItemCheck" );
		
		writer.WriteObjectStart();

		writer.WriteObjectEnd(); // body
		
		writer.WriteObjectEnd();
		
		if (result == null) 
		{
			result = new NetResponse();
		}
		
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
		
		if ( result.isSuccess() == true )
		{
			var lastBnkPurLimChan	= result.retdata[ "lasted_bankrupt_channel" ];

			// The channel of the last bankruptcy is stored as an int from
			// "lasted_bankrupt_channel".
			MBUserInfo.Instance.m_infoAllInCareItem.lasted_bankrup_channel	= lastBnkPurLimChan.AsInt;

			var avlItemList			= result.retdata["available_item_list"].AsArray;
			if( MBUserInfo.Instance.m_infoAllInCareItem.available_item_list == null )
			{
				MBUserInfo.Instance.m_infoAllInCareItem.available_item_list	= new List< int >();
			}
			// Rebuilt from scratch each time, and zero ids are dropped: [0, 12, 0, 15] becomes
			// [12, 15].
			MBUserInfo.Instance.m_infoAllInCareItem.available_item_list.Clear();

			for(int i = 0; i < avlItemList.Count; ++i)
			{
				if( avlItemList[ i ].AsInt == 0 ) continue;

				MBUserInfo.Instance.m_infoAllInCareItem.available_item_list.Add( avlItemList[i].AsInt );
				Debug.Log("### (신)복구권 아이템 아이디: " + avlItemList[i].AsInt.ToString());
			}

			// The shop entries are rebuilt only when at least one item is available. With none
			// available, the previous list_shop_item is left untouched.
			if( MBUserInfo.Instance.m_infoAllInCareItem.available_item_list.Count > 0 )
			{
				if( MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item == null )
				{
					MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item	= new List< MBShopItem >();
				}

				// 기존 리스트도 클리어
				for( int n = 0; n < MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item.Count; ++n )
				{
					// Each old entry's restore detail list is emptied before the list itself is
					// cleared.
					MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item[ n ].listChannelRestoreItemDetailInfo.Clear();
				}
				MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item.Clear();

				var itemInfoList		= result.retdata["item_info_list"].AsArray;

				for(int i = 0; i < itemInfoList.Count; ++i)
				{
					var itemData		= itemInfoList[i];

					// Built with no shop position, with the array index as its order.
					var item			= new MBShopItem( itemData, MB_SHOP_POSITION.NONE, i );

					MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item.Add( item );
				}
			}
			
			// The server's bankruptcy time is paired with the local receive time, so elapsed time
			// can be measured against the moment this reply arrived.
			MBUserInfo.Instance.m_allInCareTimeStamp	= result.retdata[ "lasted_bankrupt_time" ].AsDouble;
			MBUserInfo.Instance.m_allInCareReceiveTime 	= MBUtil.ToDateTimeFromNow();
		}
		else
		{
			MBUserInfo.Instance.m_allInCareTimeStamp	= 0;
			MBUserInfo.Instance.m_allInCareReceiveTime 	= DateTime.MinValue;            
		}

		result.OnDone();

	}
    #region 건물 카드 보유 리스트 요청
    /// <summary>
    /// Shortcut that always runs the V2 request without level-up tagging. Yielding the enumerator
    /// runs it as a nested coroutine.
    /// </summary>
    public IEnumerator RequestFuncBuildingInven( NetResponse result = null )
    {
        yield return RequestFuncBuildingInvenV2(result);
    }

    /// <summary>
    /// Replaces the whole building card inventory with the server's list. With setupIssueList it
    /// also marks cards whose level rose since the last load.
    /// </summary>
    public IEnumerator RequestFuncBuildingInvenV2( NetResponse result = null, bool setupIssueList = false )
    {
        MBUserInfo myInfo = MBUserInfo.Instance;

        var writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder( writer, "FuncBuildingInven" );

        writer.WriteObjectStart(); // body

        writer.WriteObjectEnd(); // body

        writer.WriteObjectEnd();

        if (result == null) {
            result = new NetResponse();
        }

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess()) {
            myInfo.nBuildingGrade.Val = result.retdata["bdcard_avg_grade"].AsInt;

            Dictionary<long, MBInfoCard> issueCacheHashmap = null;
            // The old cards are snapshotted by inventory id before the list is cleared. For
            // duplicate ids only the first card is kept.
            if(setupIssueList)
            {
                issueCacheHashmap = new Dictionary<long, MBInfoCard>(myInfo.listCard.Count);
                for(int i = 0; i<myInfo.listCard.Count; ++i)
                {
                    if ( !issueCacheHashmap.ContainsKey(myInfo.listCard[i].m_i64InvenId) )
                    {
                        issueCacheHashmap.Add(myInfo.listCard[i].m_i64InvenId, myInfo.listCard[i]);
                    }
                }
            }

            myInfo.listCard.Clear();
            JSONArray cardList = result.retdata["bd_cardlist"].AsArray;

            myInfo.listCard.Clear ();
            // Every card refreshes its time-based tags before it is added through AddBDCard.
            for (int i = 0; i < cardList.Count; ++i) {
                MBInfoCard cardItem = new MBInfoCard (cardList[i]);
                cardItem.CheckTagsTime ();
                myInfo.AddBDCard (cardItem);
            }

            // The slot count is always overwritten here, unlike in ResultBuyItem, where it is
            // optional.
            myInfo.m_nCardSlotNumber = result.retdata ["bdinven_size"].AsInt;

            //	도감 기준이 변경.. 보유한 랜드마크 카드 장수가 아닌, 도감카드
            MBUserInfo.Instance.CheckCollectionCount();

            // Collection count and grade experience are recomputed only after the full card list
            // has been rebuilt.
            MBUserInfo.Instance.UpdateBuildingGradeExp();

            // Level-up tags are reset and reassigned only on this path. A card whose level rose
            // from 3 to 5 gets both tags plus its old exp as the animation start. Cards missing
            // from the snapshot stay untagged.
            if ( setupIssueList && issueCacheHashmap != null )
            {
                for(int i = 0; i < myInfo.listCard.Count; i++)
                {
                    myInfo.listCard[i].isLVUPTag = false;
                    if ( issueCacheHashmap.ContainsKey(myInfo.listCard[i].m_i64InvenId) )
                    {
                        long _invenId = myInfo.listCard[i].m_i64InvenId;
                        if ( issueCacheHashmap[ _invenId ].m_nLevel  < myInfo.listCard[i].m_nLevel )
                        {
                            myInfo.listCard[i].isLVUPTag = true;
                            myInfo.listCard[i].tagEventQueueLevelUp = true;
                            myInfo.listCard[i].tagEventQueueLevelUpExpFrom = issueCacheHashmap[ _invenId ].m_nExp;
                        }
                    }
                }
            }

            // The building buff list is replaced completely by "buff_bd".
            JSONArray buffData = result.retdata["buff_bd"].AsArray;
            
            MBUserInfo.Instance.m_BuffList.Clear();
            for ( int i = 0 ; i < buffData.Count ; ++i ){
                MBUserInfo.Instance.m_BuffList.Add( buffData[i].AsInt );
            }
            
            // The deck is saved only after the inventory and buffs have been refreshed.
            MBUtilBuilding.SaveBuldingDeck();

        }
        
        // Called after a failed request as well, in which case the cached inventory is left
        // unchanged.
        result.OnDone();

    }
    #endregion
    #endregion
    
}

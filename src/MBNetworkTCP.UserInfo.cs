/*
 * Builds outgoing five-byte echo packets for speed, mission and skill choices. It also decodes
 * server packets about player profiles, room kicks, turn passes, the ladder mini-game and re-wait
 * replies. Every receive handler walks the packet body with one running offset, so each read must
 * match the server's field order exactly; a skipped or reordered read shifts every later field.
 * In-game profiles are written onto the chess piece found by turn order, while wait-room profiles
 * are collected into a popup struct and handed to the wait-room scene when that scene is current.
 * Legacy parsers return at once when the room server version reaches the threshold they check, and
 * otherwise read fixed 15-entry stat blocks padded to 20.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public partial class MBNetworkTCP
{
    /// <summary>
    /// 속도던지기 패킷, 미션 스킬추가
    /// </summary>
    /// <param name="packType"></param>
    /// <param name="byOrder"></param>
    /// <param name="byLandId"></param>
    public static void SendSpeedSelect(PACKET_ECHO_TYPE packType, byte byOrder, int byLandId)
    {
        // Fixed five-byte layout: two header bytes, the echo type, the order and the land id. A
        // packType not listed in the switch leaves all five bytes zero, and that zeroed buffer is
        // still sent.
        byte[] TempByte = new byte[5];

        // The three cases fill the buffer the same way; only the type byte taken from packType
        // differs between them.
        switch (packType)
        {
            case PACKET_ECHO_TYPE.SPEED_SELECT:
            {
                TempByte[0] = 0;
                TempByte[1] = 3;
                TempByte[2] = (byte)packType;
                TempByte[3] = (byte)byOrder;
                // byLandId is an int but only its low eight bits fit in the byte, so 300 is sent
                // as 44 and -1 is sent as 255.
                TempByte[4] = (byte)byLandId;
            }

            break;
            case PACKET_ECHO_TYPE.SPMISSION_SELECT:
            {
                TempByte[0] = 0;
                TempByte[1] = 3;
                TempByte[2] = (byte)packType;
                TempByte[3] = (byte)byOrder;
                TempByte[4] = (byte)byLandId;
            }
            break;
            case PACKET_ECHO_TYPE.SKILL_SELECT:
            {
                TempByte[0] = 0;
                TempByte[1] = 3;
                TempByte[2] = (byte)packType;
                TempByte[3] = (byte)byOrder;
                TempByte[4] = (byte)byLandId;
            }
            break;
        }

        // Sent under the packet-echo message type whether or not a case matched.
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.HST_PACKET_ECHO_DATA, TempByte);
    }	

	/// <summary>
	/// 미션 , 스킬 추가
	/// </summary>
	/// <param name="byOrder"></param>
	/// <param name="byLandId"></param>
	public static void SendSPMissionSelect(PACKET_ECHO_TYPE packType, byte byOrder, int byLandId)
	{
        // Same five-byte layout as SendSpeedSelect, but only SPMISSION_SELECT fills it; any other
        // type sends five zero bytes.
        byte[] TempByte = new byte[5];

        if (packType == PACKET_ECHO_TYPE.SPMISSION_SELECT)
        {
            TempByte[0] = 0;
            TempByte[1] = 3;
            TempByte[2] = (byte)packType;
            TempByte[3] = (byte)byOrder;
            // The land id is truncated to a byte here as well, so only values 0 to 255 arrive
            // unchanged.
            TempByte[4] = (byte)byLandId;
        }
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.HST_PACKET_ECHO_DATA, TempByte);
	}

    /// <summary>
    /// Decodes the in-game profile for one player and stores it on that player's chess piece.
    /// Unlike ReceiveUserInfo, the stat lists here are length-prefixed, and the packet ends with an
    /// extra state byte and an ally list.
    /// </summary>
    public static void ReceiveUserInfoV2(MBTcpPacket obj_Packet)
    {
        int iIndex = 0;

        MB_CHESSMAN eOrder;
        
        // The first body byte is the turn order, which selects the chess piece that receives every
        // later field.
        eOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

        MBChessMan userP;

        // userP is dereferenced throughout without a null check, so the order byte must name a
        // piece that already exists.
        userP   = MBChessManManager.Instance().GetChessManByOrder(eOrder);

        // 캐릭터 데이터
        MBInfoCharacterData chData  = new MBInfoCharacterData(MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex));
        // After the four-byte character id, single bytes give the character level and the nation
        // stat.
        chData.m_nLevel             = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        chData.m_nNationStat        = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);


        // One count byte, then that many one-byte stat values; a count of 0 yields an empty list.
        int nChSkillCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        List<int> listChSkill = new List<int>();
        for(int i = 0; i < nChSkillCount; ++i)
        {
            listChSkill.Add(MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex));
        }
        // 입력된 데이터를 모두 추가
        chData.m_listStat = listChSkill;

        // 캐릭터 데이터를 할당
        userP.obj_UserInfo.m_usingCharacter = chData;


        // 주사위 데이터
        MBInfoDiceData diceData     = new MBInfoDiceData(MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex));
        // The dice block mirrors the character block: a four-byte id, a level byte, then a counted
        // list of stat bytes.
        diceData.m_nLevel           = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

        // The dice stat count is independent of the character count, so the two lists can differ
        // in length.
        int nDcSkillCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        List<int> listDiceSkill = new List<int>();
        for (int i = 0; i < nDcSkillCount; ++i)
        {
            listDiceSkill.Add(MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex));
        }
        // 입력된 데이터를 모두 추가
        diceData.m_listStat = listDiceSkill;

        // 주사위 데이터를 할당
        userP.obj_UserInfo.m_usingDiceData = diceData;

        // 프로필 이미지 URL
        string strImgUrl    = MBUtil.GetString(obj_Packet.byte_Body, ref iIndex, (int)MBConst.NETWORK_PICURL_LENGTH);
        // The URL is a fixed-width field, so NETWORK_PICURL_LENGTH bytes are consumed whatever the
        // URL's real length.
        userP.m_strUserPicURL = strImgUrl;

        // 이미지 유알엘이 다를경우 받아온다.
        MBImageDownload.Instance._RequestProfileFromURLOrCache(new Texture(), 128, 128, TextureFormat.RGB565, userP.m_strUserPicURL, MBImageDownload.Instance.GetDefaultProfile());

        // 등급
        int nLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        userP.m_nUserLv = nLevel;

        // 주간최고 보유재산
        double dbWeekBestRev = MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);
        // The eight-byte integer is converted to double on assignment; the same holds for the
        // overall best below.
        userP.m_dWeekBestRevenue = dbWeekBestRev;

        // 통합최고 보유재산
        double dbBestRev = MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);
        userP.m_dBestRevenue = dbBestRev;

        // 승
        int nWin = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.m_nWin = nWin;

        // 패
        int nLose = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.m_nLose = nLose;

        // 건물 레벨 평균
        int nLandMarkAvr = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        // Building fields use mixed widths: one byte for the average level but four bytes each for
        // the total and usage counts.
        userP.m_nLandMarkAverage = nLandMarkAvr;

        //건물 개수 총합
        int nLandMarkTotCnt = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.m_nLandMarkTotalCnt = nLandMarkTotCnt;

        // 건물 사용량
        int nLandMarkUseCnt = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.m_nLandMarkUseCnt = nLandMarkUseCnt;

        // Nation block: a count byte, then for each nation a code byte and a card-count byte, then
        // for each card an int id, a grade byte, a level byte and a 64-bit price, which is 14
        // bytes per card.
        int nNationCnt = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        
        int[]initNationPriority = new int[nNationCnt];
        // Resets the popup's nation storage to nNationCnt slots before cards are added by slot
        // index i.
        userP.m_popupData.InitNation(nNationCnt);
        for (int i = 0; i < nNationCnt; ++i)
        {
            int nationCode = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);        // 자국코드
            // Nation codes are kept in arrival order and applied as the priority array only after
            // the UID and skill checks below.
            initNationPriority[i] = nationCode;
            int nationCardCnt = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            for (int j = 0; j < nationCardCnt; ++j)
            {
                int cardId = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
                int grade = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
                int level = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
                double price = MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);
                // Grade is passed shifted down by one, so a grade byte of 1 becomes 0 and a grade
                // byte of 0 becomes -1.
                userP.m_popupData.AddNationData(i, cardId, grade - 1, level, price);
            }
        }

        // Total deck price, read as a 64-bit integer and stored as a double.
        userP.dTotalSumPriceBdDeck = (double)MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);

        // One spare byte beyond NETWORK_UID_LENGTH is allocated and never written, so the array
        // always ends in a zero byte.
        byte[] uid = new byte[MBConst.NETWORK_UID_LENGTH + 1];
        for (int i = 0; i < MBConst.NETWORK_UID_LENGTH; ++i)
        {
            uid[i] = MBUtil.GetUInt8( obj_Packet.byte_Body, ref iIndex );
        }

        // Trailing NUL padding is trimmed after UTF-8 decoding, so a UID field filled with zero
        // bytes ends up as an empty string.
        string str = System.Text.Encoding.UTF8.GetString(uid);
        str = str.TrimEnd('\0');

        // A blank UID or the literal "AI" marks the piece as AI and builds a synthetic uid from
        // its name, so the name "P1" gives "xai_P1". Any other text is stored as the UID
        // unchanged.
        if (str == string.Empty)
        {
            userP.isAi = true;
            userP.str_uid = "xai_" + userP.str_Name;
        }
        else if (str == "AI")
        {
            userP.isAi = true;
            userP.str_uid = "xai_" + userP.str_Name;
        }
        else
        {
            userP.str_uid = str;
        }

        // 내가 사용중인 능력 중 감옥탈출비용 할인이 있는지 여부를 체크
        for (int i = 0; i < MBCharacterData.s_listUseSkillIdx.Count; ++i)
        {
            // Each stat in the shared use-skill list is cast to an int and used as an index into
            // this character's stat list. Every such stat value must therefore be below the
            // server-sent stat count, or the list indexer throws ArgumentOutOfRangeException.
            MB_STAT stat = MBCharacterData.s_listUseSkillIdx[i];
            int nIndex = (int)stat;
            int nValue = chData.m_listStat[nIndex];
            // Only the jail-escape discount stat with a positive value sets the flag, and this
            // loop only ever sets it to true, never back to false.
            if (nValue > 0 && stat == MB_STAT.JAIL_ESCAPE_SALE)
            {
                // 감옥탈출비용 할인
                userP.bPrisonSKill = true;
            }
        }

        // 국가 사선도시 순위 값 설정
        userP.m_popupData.SetNationArr(initNationPriority);


        // 경쟁전 승리 수
        int winCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.nCmptWinCount = winCount;
        // 경쟁전 패배 수
        int defeatCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.nCmptDefeatCount = defeatCount;
        // 경쟁전 승점
        int winPoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.nCmptWinPoint = winPoint;
        // 경쟁 최고 승점
        int highestpoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.nCmptHighWinPoint = highestpoint;
        // 경쟁 최고 연승
        int winStreak = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.nCmptWinStreak = winStreak;

        // This byte sits before the ally count, so it must be consumed to keep the offset aligned.
        int isJoin =  MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);


        // Ally list: a count byte, then one byte per ally entry.
        int allyInfoCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

        // Makes sure an empty list exists before filling, whether or not the constructor supplied
        // one, so old entries never mix with new ones.
        if(chData.m_listAlly == null)
            chData.m_listAlly = new List<int>();
        else
            chData.m_listAlly.Clear();

        for(int i = 0; i < allyInfoCount; ++i)
        {
            int allyInfo = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

            chData.m_listAlly.Add(allyInfo);
            
        }
    }

    /// <summary>
    /// Legacy in-game profile decoder. The field order matches ReceiveUserInfoV2, except that stat
    /// lists have no count byte and nothing follows the competition fields.
    /// </summary>
    public static void ReceiveUserInfo(MBTcpPacket obj_Packet)
    {
        // At or above this server version the method reads nothing and returns.
        if(MBUtil.RoomSerVersion >= 181228)
            return;

        // 대기방 유져정보는 따로 처리
        int iIndex = 0;

        MB_CHESSMAN eOrder;

        eOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

        MBChessMan userP;

        userP = MBChessManManager.Instance().GetChessManByOrder(eOrder);

        // 캐릭터 데이터
        MBInfoCharacterData chData = new MBInfoCharacterData(MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex));
        chData.m_nLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        chData.m_nNationStat = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

        // 15개 수신, 나머지 5개는 0으로 채움
        List<int> listChSkill = new List<int>();
        // Exactly 15 stat bytes are read and then five zeros are appended, so the list has 20
        // entries (indexes 0 to 19), and entries 15 to 19 are always zero.
        for(int i = 0; i < 15; ++i)
        {
            listChSkill.Add(MBUtil.GetUInt8( obj_Packet.byte_Body, ref iIndex ));
        }
        for(int i = 0; i < 5; ++i)
        {
            listChSkill.Add(0);
        }
        // 입력된 데이터를 모두 추가
        chData.m_listStat = listChSkill;

        // 캐릭터 데이터를 할당
        userP.obj_UserInfo.m_usingCharacter = chData;

        // 주사위 데이터
        MBInfoDiceData diceData = new MBInfoDiceData(MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex));
        diceData.m_nLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

        // 15개 수신, 나머지 5개는 0으로 채움
        List<int> listDiceSkill = new List<int>();
        // Dice stats use the same padding of 15 read values plus 5 zeros, which also gives 20
        // entries.
        for(int i = 0; i < 15; ++i)
        {
            listDiceSkill.Add(MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex));
        }
        for(int i = 0; i < 5; ++i)
        {
            listDiceSkill.Add(0);
        }
        // 입력된 데이터를 모두 추가
        diceData.m_listStat = listDiceSkill;

        // 주사위 데이터를 할당
        userP.obj_UserInfo.m_usingDiceData = diceData;

        // 프로필 이미지 URL
        string strImgUrl = MBUtil.GetString(obj_Packet.byte_Body, ref iIndex, (int)MBConst.NETWORK_PICURL_LENGTH);
        // Fixed-width URL field, consumed in full as in the V2 decoder.
        userP.m_strUserPicURL = strImgUrl;

        // 이미지 유알엘이 다를경우 받아온다.
        MBImageDownload.Instance._RequestProfileFromURLOrCache(new Texture(), 128, 128, TextureFormat.RGB565, userP.m_strUserPicURL, MBImageDownload.Instance.GetDefaultProfile());

        // 등급
        int nLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        userP.m_nUserLv = nLevel;

        // 주간최고 보유재산
        double dbWeekBestRev = MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);
        userP.m_dWeekBestRevenue = dbWeekBestRev;

        // 통합최고 보유재산
        double dbBestRev = MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);
        userP.m_dBestRevenue = dbBestRev;

        // 승
        int nWin = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.m_nWin = nWin;

        // 패
        int nLose = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.m_nLose = nLose;

        // 건물 레벨 평균
        int nLandMarkAvr = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        userP.m_nLandMarkAverage = nLandMarkAvr;

        //건물 개수 총합
        int nLandMarkTotCnt = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.m_nLandMarkTotalCnt = nLandMarkTotCnt;

        // 건물 사용량
        int nLandMarkUseCnt = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.m_nLandMarkUseCnt = nLandMarkUseCnt;

        // Same nation block layout as the V2 decoder, at 14 bytes per card.
        int nNationCnt = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        int[]initNationPriority = new int[nNationCnt];
        userP.m_popupData.InitNation(nNationCnt);
        for (int i = 0; i < nNationCnt; ++i)
        {
            int nationCode = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);        // 자국코드
            initNationPriority[i] = nationCode;
            int nationCardCnt = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            for (int j = 0; j < nationCardCnt; ++j)
            {
                int cardId = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
                int grade = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
                int level = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
                double price = MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);
                // The grade byte is passed minus one, as in the V2 decoder.
                userP.m_popupData.AddNationData(i, cardId, grade - 1, level, price);
            }
        }

        userP.dTotalSumPriceBdDeck = (double)MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);

        // The same spare trailing zero byte keeps the decoded UID terminated.
        byte[] uid = new byte[MBConst.NETWORK_UID_LENGTH + 1];
        for (int i = 0; i < MBConst.NETWORK_UID_LENGTH; ++i)
        {
            uid[i] = MBUtil.GetUInt8( obj_Packet.byte_Body, ref iIndex );
        }

        string str = System.Text.Encoding.UTF8.GetString(uid);
        str = str.TrimEnd('\0');

        // A blank UID or "AI" selects the AI path with a name-based uid, as in the V2 decoder.
        if (str == string.Empty)
        {
            userP.isAi = true;
            userP.str_uid = "xai_" + userP.str_Name;
        }
        else if (str == "AI")
        {
            userP.isAi = true;
            userP.str_uid = "xai_" + userP.str_Name;
        }
        else
        {
            userP.str_uid = str;
        }

        // 내가 사용중인 능력 중 감옥탈출비용 할인이 있는지 여부를 체크
        for (int i = 0; i < MBCharacterData.s_listUseSkillIdx.Count; ++i)
        {
            MB_STAT stat = MBCharacterData.s_listUseSkillIdx[i];
            int nIndex = (int)stat;
            // The lookup goes into the padded 20-entry list, so stat values 15 to 19 always read 0
            // and can never set the flag.
            int nValue = chData.m_listStat[nIndex];
            if (nValue > 0 && stat == MB_STAT.JAIL_ESCAPE_SALE)
            {
                // 감옥탈출비용 할인
                userP.bPrisonSKill = true;
            }
        }

        // 국가 사선도시 순위 값 설정
        userP.m_popupData.SetNationArr(initNationPriority);
        
        
        // 경쟁전 승리 수
        int winCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        // The competition fields are the last values read in this legacy layout.
        userP.nCmptWinCount = winCount;
        // 경쟁전 패배 수
        int defeatCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.nCmptDefeatCount = defeatCount;
        // 경쟁전 승점
        int winPoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.nCmptWinPoint = winPoint;
        // 경쟁 최고 승점
        int highestpoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.nCmptHighWinPoint = highestpoint;
        // 경쟁 최고 연승
        int winStreak = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userP.nCmptWinStreak = winStreak;
    }
    
    /// <summary>
    /// Handles a kick from the room: it drops the TCP connection if one is open, then raises the
    /// room-ban flag. The packet body is not read.
    /// </summary>
    public static void ReceiveUserRoomBAn(MBTcpPacket obj_Packet)
    {
        // 서버 연결 종료
        if (MBNetworkTcpManager.Instance().IsConnected())
        {
            // Manager state is reset with Init before the socket is closed. When the client is
            // already disconnected, both calls are skipped, but the ban flag below is still set.
            MBNetworkTcpManager.Instance().Init();
            MBNetworkTcpManager.Instance().Disconnect();
        }

        // 방 강퇴 당함        
        MBGamePlayManager.Instance().m_bRoomBan = true;

    }

    // 턴이 넘어 갈경우 띄워져 있던
    // 팝업 또는 건물 종료 등의 처리를 관리 한다..
    public static void ReceiveActionPass(MBTcpPacket obj_Packet)
    {
        // 테스트 씬 일경우 넘긴다
        if (MBGamePlayManager.Instance().bTest)
            return;

        //턴이 넘어 가기전 서버에서 보낸 데이터를 보고 띄워져있는 팝업 또는
        //건물에 행위를 다른 플레이어가 하고 있다면 종료를 시켜준다
        if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene != MB_SCENE._013_GAME)
            return;


        // 황금열쇠 
        if (MBGamePlayManager.Instance().m_curGoldKey == KEY.VILLAIN)
        {
            // 팝업 호출 상태가 금수강산 때문에 사용 가능한 땅건물이 갱신되지 않을 때 임시로 처리함
            MBLandManager.Instance().ChangeBlockToNormal();

            //건물 구매팝업 에서 물어보고 있을 때만
            // 황금열쇠 건물팝업 정보 지우는 처리 (ReceiveActionPass)
            MBPopupManager.Instance().RemainBuildInfo();
        }

        // Reached only in the game scene and outside test mode. The auto-play action ends before
        // the turn check, so it runs on every pass that gets this far.
        MBAutoPlay.Instance().ActionEnd();

        //다른사람들 전부 턴종료 누르면
        //다음턴 진행을 위해 서버에서 턴넘어갈 수 있다고 보낸다
        if (MBGamePlayManager.Instance().m_CurAction != null && 
            MBGamePlayManager.Instance().m_CurAction.e_Type == MB_GAME_ACTION.TURN_START)
        {
            // 다음 놈 가져옴
            MBGamePlayManager.Instance().GetCurrentChessMan();

            // 다음 차례로 넘김
            MBGamePlayManager.Instance().StartDiceFlow();
        }

        // Runs on every pass that cleared the guards, after any dice flow started above, and
        // resets the current action to NONE.
        MBGamePlayManager.Instance().ActionFinish(MB_GAME_ACTION.NONE);
    }    

    // 사다리 패킷을 리인한다       
    public static void ReceiveLadderInfo(MBTcpPacket obj_Packet)
    {
        // Every game popup except the ladder window is removed before the packet is read.
        MBPopupManager.Instance().AllRemoveGamePoupUIWithOut(MB_POPUP_TYPE.LADDER_GAME);

        // Layout: a loser index byte, a four-byte charge, the user block, the result block, then
        // the ladder grid.
        int iIndex = 0;

        //Receive  ladder order
        int nLoserUserIndex = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

        //Receive  ladder doubleCongratuCharge
        int nDoubleCongratuCharge = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);

        //Receive  ladder userInfo count
        int nUserCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

        //Receive  ladder userDataSet
        int nMyPosition = 0;
        // Each user entry is 7 bytes: piece index, position and start fund as single bytes, then a
        // four-byte building value.
        List<Popup_LadderGameWnd.LadderUserData> listLadderUserDataSet = new List<Popup_LadderGameWnd.LadderUserData>();
        MB_CHESSMAN eMyChessMan = MB_CHESSMAN.NULL;
        for (int i = 0; i < nUserCount; ++i)
        {
            int nPMIndex = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            int nPosition = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            int nStartFund = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            int nBuildingValue = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);

            // The piece is looked up by order and its e_UserType is read at once, so each index
            // must resolve to an existing piece.
            MBChessMan chessManInfo = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)nPMIndex);

            listLadderUserDataSet.Add(new Popup_LadderGameWnd.LadderUserData(chessManInfo, nPosition, nStartFund, nBuildingValue));

            // 내 정보인지 체크
            if (chessManInfo.e_UserType == TYPE.NORMAL)
            {
                // If several entries have the NORMAL user type, the last one read wins.
                nMyPosition = nPosition;
                eMyChessMan = chessManInfo.e_Order;
            }
        }

        //Receive  ladder resultult info count
        Dictionary<int, Popup_LadderGameWnd.LadderResultData> resultDataSet = new Dictionary<int, Popup_LadderGameWnd.LadderResultData>();
        Dictionary<int, int> resultPositionSet = new Dictionary<int, int>();
        // Each result entry is 7 bytes: ladder index, piece index, a four-byte value difference,
        // then a position byte.
        int nLadderResultDataSetCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        for (int i = 0; i < nLadderResultDataSetCount; ++i)
        {
            int nLadderIndex = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            int nPMIndex = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            int nBuildingValueDifference = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
            int nPosition = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

            MBChessMan chessManInfo = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)nPMIndex);
            // Dictionary.Add throws ArgumentException on a repeated key, so the ladder indexes and
            // the positions must each be unique within one packet.
            resultDataSet.Add(nLadderIndex, new Popup_LadderGameWnd.LadderResultData(nPosition, nBuildingValueDifference));
            resultPositionSet.Add(nPosition, nBuildingValueDifference);
        }

        // Receive ladderInfo
        int nRowCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        // The grid is sent as rows times columns triplets of row, column and value bytes; with 3
        // rows and 4 columns, 12 triplets (36 bytes) are read.
        int nColumeCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        Dictionary<string, int> ladderSet = new Dictionary<string, int>();
        for (int i = 0; i < nRowCount * nColumeCount; ++i)
        {
            int nRow = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            int nColume = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            int nValue = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            // The key is the text "row x col", so row 2 and column 3 give "2x3"; a repeated cell
            // throws on Add.
            ladderSet.Add(string.Format("{0}x{1}", nRow, nColume), nValue);
        }

        // The disconnect/loading popup with the ladder-in-progress code opens only when no waiting
        // popup is already showing.
        if (MBGlobal.Instance().m_MainFrame.m_curPopupState == MBGlobal.WAITING_STATE.NONE)
        {
            MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(true, FMINGAME_PACKET_ERROR.LADDERGAME_ING, ChangeEffect.None, false);
        }
    }

    /// <summary>
    /// 대기방에 들어왔을때 유저 정보를 받는다.
    /// </summary>
    /// <param name="obj_Packet"></param>
    public static void ReceiveUserInfoInWaitRoomV2(MBTcpPacket obj_Packet)
    {
        /////////////////////////////////////////////////
        // 캐릭터의 턴 순서를 넘겨준다.
        // 캐릭터의 레벨을 넘겨준다.
        // 캐릭터의 레벨에 따른 능력치를 넘겨준다.
        // 주사위의 레벨을 넘겨준다.
        // 주사위의 레벨에 따른 능력치를 넘겨준다.
        // 유저의 사진 주소값을 보내준다.
        /////////////////////////////////////////////////
        int index = 0;

        // 유저 인포 정보 구조체 생성
        Popup_UserInfo.UserInfo userInfo = new Popup_UserInfo.UserInfo();

        // Fields come in the same order as in ReceiveUserInfoV2, but the values go into a fresh
        // popup struct rather than onto a chess piece.
        userInfo.eOrder = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);

        userInfo.nCharacterId = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
        userInfo.byCharacterLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
        userInfo.byNationState = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
        // Clear is called on the list the new struct already holds, so that list must be non-null
        // after construction; the reads below append to it.
        userInfo.listByCharacterSkill.Clear();
        int nChSkillCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
        for (int i = 0; i < nChSkillCount; i++)
        {
            userInfo.listByCharacterSkill.Add(MBUtil.GetUInt8(obj_Packet.byte_Body, ref index));
        }

        userInfo.nDiceId = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
        userInfo.byDiceLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
        userInfo.listByDiceSkill.Clear();
        int nDiceSkillCnt = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);

        // Logs the dice stat count before the stats are read.
        Debug.Log1("nDiceSkillCnt" + nDiceSkillCnt);
        for (int i = 0; i < nDiceSkillCnt; i++)
        {
            userInfo.listByDiceSkill.Add(MBUtil.GetUInt8(obj_Packet.byte_Body, ref index));
        }

        // Fixed-width URL field, so its full byte width is consumed.
        userInfo.cUserPicUrl = MBUtil.GetString(obj_Packet.byte_Body, ref index, (int)MBConst.NETWORK_PICURL_LENGTH);

        /////////////////////////////////////////////////
        // 유저 등급을 보내준다
        // 유저의 주간 최고 보유재산을 보낸다
        // 유저의 통합 최고 보유 재산을 보낸다
        // 유저의 승리카운트를 보내준다
        // 유저의 패배 카운트를 보내준다.
        // 유저의 건물 레벨 평균을 보내준다.
        // 유저의 건물 갯수를 보내준다.
        // 유저의 건물 사용량을 보내준다.
        // 국가별 카드 정보를 보내준다 (한국의 레벨 = 10, 일본의 레벨 = 3)
        // 총 보유한 카드의 합산 금액을 보내준다
        // User의 UID
        /////////////////////////////////////////////////		

        userInfo.byGrade = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
        userInfo.dWeeklyBest = MBUtil.GetInt64(obj_Packet.byte_Body, ref index);
        userInfo.dTotalBest = MBUtil.GetInt64(obj_Packet.byte_Body, ref index);
        userInfo.nWinCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
        userInfo.nLoseCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
        userInfo.byLandmarkStarAverage = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
        userInfo.nLandmarkTotalCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
        userInfo.nLandmarkUseCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
        // The nation count is held in a byte and the loops use byte counters, so at most 255
        // nations, and 255 cards per nation, can be read.
        byte nNationCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
        userInfo.listBestNationInfo.Clear();
        for (byte i = 0; i < nNationCount; i++)
        {
            Popup_UserInfo.BestNationInfo bestNationInfo = new Popup_UserInfo.BestNationInfo();

            bestNationInfo.byNationCode = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
            byte nCardCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
            bestNationInfo.listCardInfo.Clear();

            for (byte j = 0; j < nCardCount; j++)
            {
                Popup_UserInfo.BestNationCardInfo bestNationCardInfo = new Popup_UserInfo.BestNationCardInfo();
                bestNationCardInfo.nId = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
                bestNationCardInfo.byGrade = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
                bestNationCardInfo.byLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
                // Each card is 14 bytes: a four-byte id, a grade byte, a level byte and an
                // eight-byte price. The grade is stored as sent, without the minus one that the
                // in-game decoders apply.
                bestNationCardInfo.dPrice = MBUtil.GetInt64(obj_Packet.byte_Body, ref index);

                bestNationInfo.listCardInfo.Add(bestNationCardInfo);
            }

            userInfo.listBestNationInfo.Add(bestNationInfo);
        }

        userInfo.dTotalSumPriceBdDeck = MBUtil.GetInt64(obj_Packet.byte_Body, ref index);

        // The UID is read as a fixed-width string; Trim then strips whitespace characters from
        // both ends.
        string userUID = MBUtil.GetString(obj_Packet.byte_Body, ref index, (int)MBConst.NETWORK_UID_LENGTH);

        userInfo.strUID = userUID.Trim();

        //경쟁전 획득 수
        userInfo.nCmptWinCount   = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
        // 경쟁전 패배 수
        userInfo.nCmptDefeatCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
        // 경쟁전 승점
        userInfo.nCmptWinPoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
        // 경쟁 최고 승점
        userInfo.nCmptHighWinPoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
        // 경쟁 최고 연승
        userInfo.nCmptWinStreak = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);

        // This state byte sits before the ally count and is read to keep the offset aligned.
        int bAllyState = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
        int allyInfoCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
        // The ally list is created if absent or cleared if present, then filled with one byte per
        // entry.
        if(userInfo.m_listAlly == null)
            userInfo.m_listAlly = new List<int>();
        else
            userInfo.m_listAlly.Clear();
        for(int i=0; i<allyInfoCount; ++i)
        {
            int allyInfo = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
            userInfo.m_listAlly.Add(allyInfo);
        }

        // The struct is delivered only when the current scene is the wait room; in any other scene
        // the parsed data goes nowhere.
        Scene012WaitRoom waitRoom   = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
        if (waitRoom != null)
        {
            waitRoom.RecvUserInfoWaitRoom(userInfo);
        }
    }

    /// <summary>
    /// Legacy wait-room decoder: fixed 15 stats padded to 20 for both character and dice, then the
    /// same profile fields as the V2 version.
    /// </summary>
    public static void ReceiveUserInfoInWaitRoom(MBTcpPacket obj_Packet)
    {
        /////////////////////////////////////////////////
        // 캐릭터의 턴 순서를 넘겨준다.
        // 캐릭터의 레벨을 넘겨준다.
        // 캐릭터의 레벨에 따른 능력치를 넘겨준다.
        // 주사위의 레벨을 넘겨준다.
        // 주사위의 레벨에 따른 능력치를 넘겨준다.
        // 유저의 사진 주소값을 보내준다.
        /////////////////////////////////////////////////
        Debug.Log1("RoomSerVersion : " + MBUtil.RoomSerVersion);
        // At or above this server version nothing is read.
        if (MBUtil.RoomSerVersion >= 181228)
            return;

        int iIndex          = 0;
        Popup_UserInfo.UserInfo userInfo = new Popup_UserInfo.UserInfo();

        userInfo.eOrder     = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        userInfo.nCharacterId = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userInfo.byCharacterLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        userInfo.byNationState = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        
        userInfo.listByCharacterSkill.Clear();
        // 15 stat bytes plus five zeros, so listByCharacterSkill ends with 20 entries.
        for(int i = 0; i < 15; ++i)
        {
            userInfo.listByCharacterSkill.Add(MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex));
        }        

        for(int i = 0; i < 5; ++i)
        {
            userInfo.listByCharacterSkill.Add(0);
        }

        userInfo.nDiceId = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userInfo.byDiceLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        userInfo.listByDiceSkill.Clear();
        // Dice stats get the same 15 reads plus 5 zeros, so listByDiceSkill also ends with 20
        // entries.
        for (int i = 0; i < 15; i++)
        {
            userInfo.listByDiceSkill.Add(MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex));
        }

        for (int i = 0; i < 5; i++)
        {
            userInfo.listByDiceSkill.Add(0);
        }

        userInfo.cUserPicUrl        = MBUtil.GetString(obj_Packet.byte_Body, ref iIndex, (int)MBConst.NETWORK_PICURL_LENGTH);        
        userInfo.byGrade            = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        userInfo.dWeeklyBest        = MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);
        userInfo.dTotalBest         = MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);
        userInfo.nWinCount          = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex); 
        userInfo.nLoseCount         = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userInfo.byLandmarkStarAverage = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
        userInfo.nLandmarkTotalCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        userInfo.nLandmarkUseCount  = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        // A byte count with byte loop counters caps the nations and cards per nation at 255 each.
        byte nNationCount           = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

        userInfo.listBestNationInfo.Clear();
        for (byte i = 0; i < nNationCount; ++i)
        {
            Popup_UserInfo.BestNationInfo bestNationInfo = new Popup_UserInfo.BestNationInfo();
            bestNationInfo.byNationCode = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            byte nCardCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
            bestNationInfo.listCardInfo.Clear();

            for (byte j = 0; j < nCardCount; ++j)
            {
                Popup_UserInfo.BestNationCardInfo bestNationCardInfo = new Popup_UserInfo.BestNationCardInfo();
                bestNationCardInfo.nId = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
                bestNationCardInfo.byGrade = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
                bestNationCardInfo.byLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);
                // 14 bytes per card, with the grade stored unshifted.
                bestNationCardInfo.dPrice = MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);

                bestNationInfo.listCardInfo.Add(bestNationCardInfo);
            }
            userInfo.listBestNationInfo.Add(bestNationInfo);
        }

        userInfo.dTotalSumPriceBdDeck = MBUtil.GetInt64(obj_Packet.byte_Body, ref iIndex);        
        
        string userUID                = MBUtil.GetString(obj_Packet.byte_Body, ref iIndex, (int)MBConst.NETWORK_UID_LENGTH);
                
        // Trim strips only whitespace from the fixed-width UID text.
        userInfo.strUID               = userUID.Trim();

        // The struct is handed to the wait room here, before the competition fields below are read
        // into the same instance.
        Scene012WaitRoom waitRoom = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
        if (waitRoom != null)
        {
            waitRoom.RecvUserInfoWaitRoom(userInfo);
        }

        //경쟁전 획득 수
        userInfo.nCmptWinCount   = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        // 경쟁전 패배 수
        userInfo.nCmptDefeatCount = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        // 경쟁전 승점
        userInfo.nCmptWinPoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        // 경쟁 최고 승점
        userInfo.nCmptHighWinPoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
        // 경쟁 최고 연승
        userInfo.nCmptWinStreak = MBUtil.GetInt32(obj_Packet.byte_Body, ref iIndex);
    }

    /// <summary>
    /// 재대기 회신 패킷을 전송한다.
    /// </summary>
    public static void SendReWaitRoom()
    {
        // Sends the re-wait reply message with no body.
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.HST_PONG_REWAIT);
    }

    /// <summary>
    /// 대기방 정보를 요청한다.
    /// </summary>
    public static void SendRoomInfo()
    {
        // Requests wait-room information with no body.
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.HST_PING_ROOM_INFO);
    }

	/// <summary>
	/// 중복 접속시 대기방으로 돌려보내는 값 지울 수 있으면 지워버리기.
	/// </summary>
	/// <param name="obj_Packet"></param>
    public static void ReceiveReWaitInfo(MBTcpPacket obj_Packet)
    {
        // The body is two bytes: a state byte, where only 1 means true, then a reason code.
        int iIndex = 0;

        // Any value other than 1, such as 2 or 255, reads as false.
        bool bState     = (MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex) == 1);
        int nREason     = MBUtil.GetUInt8(obj_Packet.byte_Body, ref iIndex);

        // Logs the decoded state and reason.
        Debug.Log(string.Format("### ReWait: 대기방?:{0} 이유:{1}", bState, nREason));

        if (bState)
        {
            // The channel-change flag is cleared first and set again only for reasons 2 and 3.
            MBSceneManager.Instance().m_bChannelChange = false;

            switch (nREason)
            {
                // Reasons 0 and 1 change no flags here but still go through the reset and scene
                // change below.
                case 0:     // 일반 유저 사용시 차단 완료
                case 1:     // 운영자 사용시 차단 완료
                    break;
                case 2:     // 채널 재접속(등급 하락,동일 등급)
                case 3:     // 채널 재접속(등급 상승)
                    // 채널 재접속일 경우 서버가 공백으로 넘어가는 문제가 생김, 채널체인지일 경우 서버를 초기화/끊어주지 않는다.
                    MBSceneManager.Instance().m_bChannelChange = true;
                    // The grade-up flag is true only for reason 3 and false for reason 2.
                    MBGamePlayManager.Instance().m_bGradeUp = nREason == 3 ? true : false;
                    break;
            }
            
            // Game play state is reset before the wait-room mode flags are set and the scene
            // changes.
            MBGamePlayManager.Instance().InitGamePlayManger();  // 서버 재귀속 전 게임의 거의 모든 고유번호/ 리스트(people, land)를 리셋시킴
            // Opens the wait room in room mode and marks it as a re-wait.
            Scene012WaitRoom.OpenState = WAIT_ROOM_MODE.eWaitRoom;
            Scene012WaitRoom.m_bRewait = true;
            
            // The scene change runs in a callback passed to LoadUI, which is started as a
            // coroutine on the main frame.
            MBGlobal.Instance().m_MainFrame.StartCoroutine(MBCommonUIManager.LoadUI(() => 
            {
                MBSceneManager.Instance().ChangeScene(MB_SCENE._012_WAIT_ROOM, null);
            }));
        }
        else
        {
            // In this branch, reason 0 disconnects and switches scene at once, reasons 2 and 3 set
            // the channel flags, and reason 1 or any other code only clears the flag.
            MBSceneManager.Instance().m_bChannelChange = false;
            if (nREason == 0)
            {
                // Init comes before Disconnect, as in the room-ban handler.
                MBNetworkTcpManager.Instance().Init();
                MBNetworkTcpManager.Instance().Disconnect();

                // The reason code is stored on the scene manager before the scene switch.
                MBSceneManager.Instance().m_nBanReason = nREason;

                Scene012WaitRoom.OpenState = WAIT_ROOM_MODE.eChannel;
                // Changes to the wait room in channel mode directly, without the LoadUI coroutine
                // used below.
                MBSceneManager.Instance().ChangeScene(MB_SCENE._012_WAIT_ROOM, null);
            }
            else if (nREason == 2 || nREason == 3)
            {
                // Reasons 2 and 3 set the flag that drives the block below; the grade-up flag is
                // true only for 3.
                MBSceneManager.Instance().m_bChannelChange = true;
                MBGamePlayManager.Instance().m_bGradeUp = nREason == 3 ? true : false;
            }

            //우리는 바로쏜다
            if (MBSceneManager.Instance().m_bChannelChange)
            {
                // Runs only when reason 2 or 3 set the flag just above. It disconnects, stores the
                // reason and opens the wait room in channel mode once the UI has loaded.
                MBNetworkTcpManager.Instance().Init();
                MBNetworkTcpManager.Instance().Disconnect();

                MBSceneManager.Instance().m_nBanReason = nREason;

                Scene012WaitRoom.OpenState = WAIT_ROOM_MODE.eChannel;

                MBGlobal.Instance().m_MainFrame.StartCoroutine(MBCommonUIManager.LoadUI(() =>
                {
                    MBSceneManager.Instance().ChangeScene(MB_SCENE._012_WAIT_ROOM, null);
                }));
            }
        }

        // Runs on every path, so the waiting dim is closed whichever branch was taken.
        MBGlobal.Instance().m_MainFrame.PopWaiting();         // 통신 완료되므로 딤 열린 상태일시 닫아준다.
    }
}

/*
 * Static helpers on MBUtil for serialising values into byte buffers and reading them back, pricing
 * building upgrades, classifying cards and shop items by type codes and id suffixes, grouping
 * chessmen into teams, and checking inventory space, currency, names and connectivity. Byte
 * readers share a ref offset that each call advances, so calls must follow the buffer's field
 * order. Inventory and purchase checks read the MBUserInfo singleton. Team checks read the play
 * type from MBGamePlayManager and only pair teams in TEAM play. Some failed checks push a popup
 * through MBUIStateManager and run the caller's callback later, from the popup button.
 */
using System;using System.IO;using System.Text;using System.Xml;using UnityEngine;using System.Collections;using System.Collections.Generic;using System.Reflection;
public static partial class MBUtil{public static float GetPlayTimeInAnimator(Animator anim,string clipName,float defaultTime = 0){float nReturn = defaultTime;RuntimeAnimatorController ac = anim.runtimeAnimatorController;for(int i=0;i<ac.animationClips.Length;i++){AnimationClip clip=ac.animationClips[i];if( clip != null && clip.name.CompareTo(clipName)==0){nReturn = clip.length;Debug.Log4("Animation:"+clipName+":" + nReturn.ToString());return nReturn;}}return nReturn;}
/// <summary>
/// Card kind codes compared with MBInfoCard.m_blnChanceCard by the Is*Card checks below: user 0,
/// bonus 1, free 2, super 3.
/// </summary>
public static int GetCardInfoUserNum(){return 0;}
public static int GetCardInfoBonusNum(){return 1;}public static int GetCardInfoSuperNum(){return 3;}
public static int GetCardInfoFreeNum(){return 2;}
/// <summary>
/// Price is floor((grade+1) * sqrt(level+1) * 500), rounded to the nearest hundred by dividing by
/// 100, applying Mathf.Round and multiplying back. Example: grade 1, level 2 gives floor(2 * 1.732
/// * 500) = 1732, then 17.32 rounds to 17, returning 1700. Grade 0, level 0 gives 500. Mathf.Round
/// sends an exact .5 to the even neighbour, so 1750 becomes 1800 and 1650 becomes 1600.
/// </summary>
public static double GetBuildingUpgradePrice(int grade, int level){ float charge = (Mathf.Floor((grade+1)*Mathf.Sqrt(Convert.ToSingle(level+1))*500)); Debug.LogRed(string.Format("빌딩 업그레이드 가격: 등급{0} 레벨{1} 가격{2}", grade+1, level+1,charge)); charge = charge/100; charge = Mathf.Round(charge); Debug.LogRed(string.Format("백단위 반올림: {0}", charge)); return (Convert.ToDouble( charge*100));}
/// <summary>
/// Same formula with a factor of 1500. Grade 1, level 2 gives 5196, and 51.96 rounds to 52,
/// returning 5200. StringToTempNumber reads the first four UTF-8 bytes of the string as a uint.
/// BitConverter.ToUInt32 throws if the encoding is shorter than four bytes.
/// </summary>
public static double GetSpecialMarkBuildingUpgradePrice(int grade, int level){ float charge = (Mathf.Floor((grade+1)*Mathf.Sqrt(Convert.ToSingle(level+1))*1500)); Debug.LogRed(string.Format("빌딩 업그레이드 가격: 등급{0} 레벨{1} 가격{2}", grade+1, level+1,charge)); charge = charge/100; charge = Mathf.Round(charge); Debug.LogRed(string.Format("백단위 반올림: {0}", charge)); return (Convert.ToDouble( charge*100));}public static uint StringToTempNumber( string s ){System.Text.UTF8Encoding utf8= new UTF8Encoding();Byte[] encodedBytes = utf8.GetBytes( s );return BitConverter.ToUInt32( encodedBytes, 0 );}
/// <summary>
/// Each overload copies the value's bytes into writeBuffer at index and returns the byte count, so
/// the caller adds it to index for the next field. The buffer must already be large enough, or
/// Array.Copy throws. The byte overload widens to short and copies only the first of its two bytes,
/// so it returns 1. The int, uint, double and ulong overloads run ConvertEndian first. WriteData2
/// and the char and string overloads skip it. The string overload writes UTF-8 with no length
/// prefix or terminator. StringToByte decodes Base64 and throws FormatException on invalid text.
/// </summary>
public static int WriteData(ref byte[] writeBuffer, int index, byte data){byte[] buffer = BitConverter.GetBytes((short)data);  int size = 1;	System.Array.Copy(buffer, 0, writeBuffer, index, size);return size;}public static int WriteData(ref byte[] writeBuffer, int index, char data){	byte[] buffer = BitConverter.GetBytes(data);  int size = buffer.Length;	System.Array.Copy(buffer, 0, writeBuffer, index, size);return size;}public static int WriteData(ref byte[] writeBuffer, int index, int data){	ConvertEndian(ref data); byte[] buffer = BitConverter.GetBytes(data);  int size = buffer.Length;	System.Array.Copy(buffer, 0, writeBuffer, index, size);return size; }public static int WriteData(ref byte[] writeBuffer, int index, uint data){	ConvertEndian(ref data);byte[] buffer = BitConverter.GetBytes(data);	int size = buffer.Length;	System.Array.Copy(buffer, 0, writeBuffer, index, size); return size;}public static int WriteData(ref byte[] writeBuffer, int index, double data){	ConvertEndian(ref data);byte[] buffer = BitConverter.GetBytes(data);	int size = buffer.Length;	System.Array.Copy(buffer, 0, writeBuffer, index, size);return size;}public static int WriteData2(ref byte[] writeBuffer, int index, double data){byte[] buffer = BitConverter.GetBytes(data);	int size = buffer.Length;	System.Array.Copy(buffer, 0, writeBuffer, index, size);return size;}public static int WriteData(ref byte[] writeBuffer, int index, ulong data){	ConvertEndian(ref data);byte[] buffer = BitConverter.GetBytes(data);	int size = buffer.Length;	System.Array.Copy(buffer, 0, writeBuffer, index, size); return size;}public static int WriteData(ref byte[] writeBuffer, int index, string data){	byte[] buffer = System.Text.Encoding.UTF8.GetBytes(data);	int size = buffer.Length;	System.Array.Copy(buffer, 0,writeBuffer, index, size);	return size;}public static byte[] StringToByte(string str_Src){byte[] retByte =  Convert.FromBase64String(str_Src);return retByte;}
/// <summary>
/// On null data or too few bytes, logs "Array Error", still advances the offset by the field size
/// and returns 0, keeping later reads aligned. Example: length 5, offset 5 logs, sets the offset to
/// 6 and returns 0. Otherwise it returns data[offset] and moves the offset to offset+1.
/// </summary>
public static byte GetUInt8(byte[] data, ref int n_OffsetRef){int n_Offset = n_OffsetRef;int n_Size = 1; if(data == null || data.Length < n_Offset + n_Size){LogError("Array Error"); n_OffsetRef += n_Size; 	 return 0;}n_OffsetRef = n_Offset + n_Size; return (data[n_Offset]);}
public static ushort GetUInt16(byte[] data, ref int n_OffsetRef){int n_Offset = n_OffsetRef;int n_Size = 2;if(data == null || data.Length < n_Offset + n_Size){LogError("Array Error"); n_OffsetRef += n_Size; return 0;}ushort n_Return = BitConverter.ToUInt16(data, n_Offset);ConvertEndian(ref n_Return);n_OffsetRef = n_Offset + n_Size;return n_Return;}public static short GetInt16(byte[] data, ref int n_OffsetRef){int n_Offset = n_OffsetRef;int n_Size = 2;if(data == null || data.Length < n_Offset + n_Size){LogError("Array Error"); n_OffsetRef += n_Size; return 0;	}short n_Return = BitConverter.ToInt16(data, n_Offset);ConvertEndian(ref n_Return);n_OffsetRef = n_Offset + n_Size;return n_Return;}public static uint GetUInt32(byte[] data, ref int n_OffsetRef){int n_Offset = n_OffsetRef;int n_Size = 4;if(data == null || data.Length < n_Offset + n_Size){LogError("Array Error"); n_OffsetRef += n_Size; return 0;	}uint n_Return = BitConverter.ToUInt32(data, n_Offset);ConvertEndian(ref n_Return);n_OffsetRef = n_Offset + n_Size;return n_Return;	}public static int GetInt32(byte[] data, ref int n_OffsetRef){int n_Offset = n_OffsetRef;int n_Size = 4;if(data == null || data.Length < n_Offset + n_Size){LogError("Array Error"); n_OffsetRef += n_Size; return 0;}int n_Return = BitConverter.ToInt32(data, n_Offset);ConvertEndian(ref n_Return);n_OffsetRef = n_Offset + n_Size;return n_Return;}public static double GetUInt64(byte[] data, ref int n_OffsetRef){int n_Offset = n_OffsetRef;int n_Size = 8;if(data == null || data.Length < n_Offset + n_Size){LogError("Array Error"); n_OffsetRef += n_Size; return 0;	}double n_Return = BitConverter.ToDouble(data, n_Offset);ConvertEndian(ref n_Return);n_OffsetRef = n_Offset + n_Size;return n_Return;	}public static double GetInt64(byte[] data, ref int n_OffsetRef){int n_Offset = n_OffsetRef;int n_Size = 8;if(data == null || data.Length < n_Offset + n_Size){LogError("Array Error"); n_OffsetRef += n_Size; return 0;	}double n_Return = BitConverter.ToDouble(data, n_Offset);ConvertEndian(ref n_Return);n_OffsetRef = n_Offset + n_Size;return n_Return;	}public static double GetDouble(byte[] data, ref int n_OffsetRef){int n_Offset = n_OffsetRef;int n_Size = 8;if(data == null || data.Length < n_Offset + n_Size){LogError("Array Error"); n_OffsetRef += n_Size; return 0;	}double n_Return = BitConverter.ToDouble(data, n_Offset);ConvertEndian(ref n_Return);n_OffsetRef = n_Offset + n_Size;return n_Return;}
/// <summary>
/// Maps a reward item type to a ShopItemUInum value. Several types share one number: CHARACTER_CARD
/// and CHARACTER both give ITEM_UINUM_CHARACTER, BUILDING_CARD_BY_PARTS reuses the building number,
/// and each FREE pack reuses its paid pack's number. Any type without a case, such as
/// CHARACTER_CARD_PACK_KPOP, falls through to return 0.
/// </summary>
public static int GetUINumByRewardType(MB_SHOP_TYPE_ITEM type){switch(type){case MB_SHOP_TYPE_ITEM.GOLD:return (int)ShopItemUInum.ITEM_UINUM_GOLD;case MB_SHOP_TYPE_ITEM.DIAMOND:return (int)ShopItemUInum.ITEM_UINUM_DIAMOND;case MB_SHOP_TYPE_ITEM.FRIENDPOINT:return (int)ShopItemUInum.ITEM_UINUM_FRIENDPOINT;case MB_SHOP_TYPE_ITEM.TICKET:return (int)ShopItemUInum.ITEM_UINUM_TICKET;case MB_SHOP_TYPE_ITEM.ENERGY:return (int)ShopItemUInum.ITEM_UINUM_ENERGY;case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK:return (int)ShopItemUInum.ITEM_UINUM_CHACARPACK;case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK:return (int)ShopItemUInum.ITEM_UINUM_BUICARPACK;case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_PREMIUM:return (int)ShopItemUInum.ITEM_UINUM_CHACARPACKPREMIU;case MB_SHOP_TYPE_ITEM.CHARACTER_CARD:return (int)ShopItemUInum.ITEM_UINUM_CHARACTER;case MB_SHOP_TYPE_ITEM.CHARACTER:return (int)ShopItemUInum.ITEM_UINUM_CHARACTER;case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_PREMIUM:return (int)ShopItemUInum.ITEM_UINUM_BUIPACKPREMIUM;case MB_SHOP_TYPE_ITEM.BUILDING_CARD:return (int)ShopItemUInum.ITEM_UIMUN_BUILDING;case MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_1:return (int)ShopItemUInum.MITEM_UINUM_BUIPACK1;case MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_2:return (int)ShopItemUInum.MITEM_UINUM_BUIPACK2;case MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_3:return (int)ShopItemUInum.MITEM_UINUM_BUIPACK3;case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_LEGEND:return (int)ShopItemUInum.ITEM_UINUM_CHACARLEGEND;case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_LEGEND:return (int)ShopItemUInum.ITEM_UINUM_BUIPACKLEGEND;case MB_SHOP_TYPE_ITEM.BUILDING_CARD_BY_PARTS:return (int)ShopItemUInum.ITEM_UIMUN_BUILDING;case MB_SHOP_TYPE_ITEM.BUILDING_PARTS:return (int)ShopItemUInum.ITEM_UINUM_BUILDING_PARTS;case MB_SHOP_TYPE_ITEM.FREE_CHARACTER_CARD_PACK:return (int)ShopItemUInum.ITEM_UINUM_CHACARPACK;case MB_SHOP_TYPE_ITEM.FREE_CHARACTER_PRIMIUM_CARD_PACK:return (int)ShopItemUInum.ITEM_UINUM_CHACARPACKPREMIU;case MB_SHOP_TYPE_ITEM.FREE_BUILDING_CARD_PACK:return (int)ShopItemUInum.ITEM_UINUM_BUICARPACK;case MB_SHOP_TYPE_ITEM.FREE_BUILDING_PRIMIUM_CARD_PACK:return (int)ShopItemUInum.ITEM_UINUM_BUIPACKPREMIUM;case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP1_CARD_PACK:
return (int)ShopItemUInum.ITEM_UINUM_BUIPACKNATIONGROUP1;
			// Each of the four nation-group building packs has its own UI number.
			case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP2_CARD_PACK:
			return (int)ShopItemUInum.ITEM_UINUM_BUIPACKNATIONGROUP2;
			case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP3_CARD_PACK:
			return (int)ShopItemUInum.ITEM_UINUM_BUIPACKNATIONGROUP3;
			case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP4_CARD_PACK:
			// INGAME_MONEY is the last mapped type; anything else returns 0 below.
			return (int)ShopItemUInum.ITEM_UINUM_BUIPACKNATIONGROUP4;case MB_SHOP_TYPE_ITEM.INGAME_MONEY:return (int)ShopItemUInum.ITEM_UINUM_INGAMEMONEY;
}return 0;}
/// <summary>
/// Counts how many of six currency-like reward types have a positive summed amount. Example: gold
/// 100, gold 50 and diamond 5 give 2. Other item types are ignored, a type whose amounts sum to
/// zero or less is not counted, an empty list gives 0, and a null list throws in the foreach.
/// </summary>
public static int GetMailRewardResultTypeCount(List<MBRewardInfo> list){double nEnergy=0;double nFriendPoint=0;double nDiamond=0;double nGold=0;double nBuildingParts = 0; double nBuildingToParts = 0;foreach(MBRewardInfo item in list){if(item.itemType == MB_SHOP_TYPE_ITEM.ENERGY){nEnergy +=item.amount;}else if(item.itemType == MB_SHOP_TYPE_ITEM.FRIENDPOINT){nFriendPoint +=item.amount;}else if(item.itemType == MB_SHOP_TYPE_ITEM.DIAMOND){nDiamond +=item.amount;}else if(item.itemType == MB_SHOP_TYPE_ITEM.GOLD){nGold +=item.amount;}else if(item.itemType == MB_SHOP_TYPE_ITEM.BUILDING_PARTS){nBuildingParts += item.amount;}else if(item.itemType == MB_SHOP_TYPE_ITEM.BUILDING_CARD_BY_PARTS){nBuildingToParts += item.amount;}}int nCount = 0;if(nEnergy > 0){nCount += 1;}if(nFriendPoint > 0){nCount += 1;}if(nDiamond > 0){nCount += 1;}if(nGold > 0){nCount += 1;}if (nBuildingParts > 0) {nCount += 1;}if (nBuildingToParts > 0) {nCount += 1;}return nCount;}
/// <summary>
/// Plain UTF-8 encoding of the string; a null string throws.
/// </summary>
public static byte[] StrToByteArray(string str) {System.Text.UTF8Encoding utf8= new System.Text.UTF8Encoding();return utf8.GetBytes(str);}
/// <summary>
/// layer is 1-based: layer 3 tests bit 2 (value 4) of the cameraLayer mask.
/// </summary>
public static bool IsCameraLayer(int cameraLayer, int layer){if ((1 << (layer-1) & cameraLayer) > 0){return true;}return false;}
/// <summary>
/// A null card is never a user card. Otherwise the card's m_blnChanceCard is compared with code 0.
/// </summary>
public static bool IsUserCard(MBInfoCard cardInfo){if(cardInfo == null){return false;	}if(cardInfo.m_blnChanceCard == GetCardInfoUserNum()){return true;}return false;}
/// <summary>
/// True when the card carries bonus code 1 or super code 3.
/// </summary>
public static bool IsBonusANDSuperCard(MBInfoCard cardInfo){if(cardInfo == null){return false;	}if(IsBonusCard(cardInfo) || IsSuperCard(cardInfo)){return true;}return false;}
public static bool IsBonusCard(MBInfoCard cardInfo){if(cardInfo == null){return false;	}if(cardInfo.m_blnChanceCard == GetCardInfoBonusNum()){return true;}return false;}
public static bool IsSuperCard(MBInfoCard cardInfo){if(cardInfo == null){return false;	}if(cardInfo.m_blnChanceCard == GetCardInfoSuperNum()){return true;}return false;}
/// <summary>
/// Building kind is the last two decimal digits of the id, for example 1234 gives 34, compared with
/// BUILD_LAND values. IsLandMarkCard counts anything except villa, building and hotel, so basic
/// counts as a landmark. IsDefaultBuilding accepts all four kinds and has no null check, so a null
/// card throws.
/// </summary>
public static bool IsLandMarkCard(int nId){int buildNumber = nId%100;if(buildNumber == (int)BUILD_LAND.villa||buildNumber == (int)BUILD_LAND.building||buildNumber == (int)BUILD_LAND.hotel){			return false;		}return true;}public static bool IsBasicLandMarkCard(MBInfoCard cardInfo){if(cardInfo == null){return false;}int buildNumber = cardInfo.m_nId%100;if(buildNumber == (int)BUILD_LAND.basic){return true;		}return false;}public static bool IsHotelCard(MBInfoCard cardInfo){if(cardInfo == null){return false;}int buildNumber = cardInfo.m_nId%100;if(buildNumber == (int)BUILD_LAND.hotel){return true;}return false;}public static bool IsBuildingCard(MBInfoCard cardInfo){	if(cardInfo == null){return false;}int buildNumber = cardInfo.m_nId%100;if(buildNumber == (int)BUILD_LAND.building){return true;}return false;}public static bool IsVillaCard(MBInfoCard cardInfo){if(cardInfo == null){return false;}int buildNumber = cardInfo.m_nId%100;if(buildNumber == (int)BUILD_LAND.villa){return true;}return false;}public static bool IsDefaultBuilding(MBCard curCard){int buildNumber = curCard.m_nId % 100;if( (buildNumber == (int)(BUILD_LAND.villa)) ||(buildNumber == (int)(BUILD_LAND.building)) ||(buildNumber == (int)(BUILD_LAND.hotel)) ||(buildNumber == (int)(BUILD_LAND.basic))){return true;}return false;}
/// <summary>
/// Matches free code 2.
/// </summary>
public static bool IsFreeCard(MBInfoCard cardInfo){	if(cardInfo == null){		return false;}if(cardInfo.m_blnChanceCard == GetCardInfoFreeNum()){		return true;}return false;}
/// <summary>
/// Scans the "1line" entry of the roulette dictionary and stops at the first entry whose
/// m_bGoldKeyLand is set. If the dictionary is non-empty but has no "1line" key, the indexer throws
/// KeyNotFoundException. A null or empty dictionary, or an empty list, returns false.
/// </summary>
public static bool IsSuperSlot(){bool bRet = false;if(MBGamePlayManager.Instance() .dicRouletteCard != null && MBGamePlayManager.Instance() .dicRouletteCard.Count > 0 && MBGamePlayManager.Instance() .dicRouletteCard["1line"].Count > 0){for(int i=0;i<MBGamePlayManager.Instance() .dicRouletteCard["1line"].Count;i++){MBSimpleRouletteData currRoulleteData = MBGamePlayManager.Instance() .dicRouletteCard["1line"][i];bRet =  currRoulleteData.m_bGoldKeyLand ? true : false;if(bRet){	break;} 			}}return bRet;}
/// <summary>
/// Mathf.Epsilon is the smallest positive float. Away from zero, b - Epsilon and b + Epsilon round
/// back to b, so this acts as a == b there.
/// </summary>
public static bool IsEqual(float a, float b){return (a >= b - Mathf.Epsilon && a <= b + Mathf.Epsilon);}
/// <summary>
/// BASE and TEAM_A_2 form one side, matching the pairing in IsSameTeam(MB_TEAM, MB_TEAM).
/// </summary>
public static bool IsRedTeam(MBChessMan chessMan){        if(chessMan == null){			return false;		}		if(chessMan.e_Team == MB_TEAM.BASE || chessMan.e_Team == MB_TEAM.TEAM_A_2){			return true;		}		return false;}
/// <summary>
/// Like IsSameTeam, but a chessman is not its own teammate: equal orders return false. NULL orders
/// and non-TEAM play also return false.
/// </summary>
public static bool IsSameTeamWithOutMe(MB_CHESSMAN order1, MB_CHESSMAN order2){if(order1 == MB_CHESSMAN.NULL||order2 == MB_CHESSMAN.NULL){return false;}	if(order1 == order2){		return false;	}if(MBGamePlayManager.Instance(). ePlayType != MB_TYPE_PLAY.TEAM){return false;}MBChessMan chessMan1 = MBChessManManager.Instance().GetChessManByOrder(order1);MBChessMan chessMan2 = MBChessManManager.Instance().GetChessManByOrder(order2);return IsSameTeam(chessMan1,chessMan2);}
/// <summary>
/// Equal non-NULL orders return true before the play type is checked, so a chessman matches itself
/// in any mode. Otherwise it resolves both chessmen and compares them.
/// </summary>
public static bool IsSameTeam(MB_CHESSMAN order1, MB_CHESSMAN order2){if(order1 == MB_CHESSMAN.NULL||order2 == MB_CHESSMAN.NULL){return false;}	if(order1 == order2){		return true;	}if(MBGamePlayManager.Instance(). ePlayType != MB_TYPE_PLAY.TEAM){return false;}MBChessMan chessMan1 = MBChessManManager.Instance().GetChessManByOrder(order1);MBChessMan chessMan2 = MBChessManManager.Instance().GetChessManByOrder(order2);return IsSameTeam(chessMan1,chessMan2);}
/// <summary>
/// Same object is true in any mode. Distinct chessmen fall through to the team-enum comparison,
/// which is false outside TEAM play.
/// </summary>
public static bool IsSameTeam(MBChessMan chessMan1, MBChessMan chessMan2){if(chessMan1 == null|| chessMan2 == null){return false;}	if(chessMan1 == chessMan2){		return true;	}if(MBGamePlayManager.Instance(). ePlayType != MB_TYPE_PLAY.TEAM){return false;}return IsSameTeam(chessMan1.e_Team, chessMan2.e_Team);}
/// <summary>
/// Outside TEAM play this always returns false, even for equal teams. Inside it, BASE pairs with
/// TEAM_A_2 and TEAM_B_1 pairs with TEAM_B_2.
/// </summary>
public static bool IsSameTeam(MB_TEAM emTeamType1, MB_TEAM emTeamType2 ){if(MBGamePlayManager.Instance(). ePlayType != MB_TYPE_PLAY.TEAM){return false;}if(emTeamType1 == emTeamType2){	return true;}if(emTeamType1 == MB_TEAM.BASE && emTeamType2 == MB_TEAM.TEAM_A_2){	return true;}if(emTeamType1 == MB_TEAM.TEAM_A_2 && emTeamType2 == MB_TEAM.BASE){	return true;}if(emTeamType1 == MB_TEAM.TEAM_B_1 && emTeamType2 == MB_TEAM.TEAM_B_2){	return true;}if(emTeamType1 == MB_TEAM.TEAM_B_2 && emTeamType2 == MB_TEAM.TEAM_B_1){	return true;}return false;}
/// <summary>
/// Fourteen building card and pack types count. BUILDING_PARTS is excluded and is tested by
/// IsBuildingPartsItem.
/// </summary>
public static bool IsBuildingItem(MB_SHOP_TYPE_ITEM itemType){if(    itemType == MB_SHOP_TYPE_ITEM.BUILDING_CARD ||itemType == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK ||itemType == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_PREMIUM ||itemType == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_LEGEND ||itemType == MB_SHOP_TYPE_ITEM.BUILDING_CARD_BY_PARTS ||itemType == MB_SHOP_TYPE_ITEM.FREE_BUILDING_CARD_PACK ||itemType == MB_SHOP_TYPE_ITEM.FREE_BUILDING_PRIMIUM_CARD_PACK ||itemType == MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_1 ||itemType == MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_2 ||itemType == MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_3 ||
    itemType == MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP1_CARD_PACK ||
	itemType == MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP2_CARD_PACK ||
	itemType == MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP3_CARD_PACK ||
	itemType == MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP4_CARD_PACK ){return true;} 
   return false;}
/// <summary>
/// Only BUILDING_PARTS qualifies.
/// </summary>
public static bool IsBuildingPartsItem(MB_SHOP_TYPE_ITEM itemType){if (itemType == MB_SHOP_TYPE_ITEM.BUILDING_PARTS) {return true;}return false;}
/// <summary>
/// Twelve character types count, including packs such as KPOP, APLUS, RION and TUBE_AP, which
/// GetUINumByRewardType maps to 0.
/// </summary>
public static bool IsCharacterItem(MB_SHOP_TYPE_ITEM itemType){if (    itemType == MB_SHOP_TYPE_ITEM.CHARACTER ||itemType == MB_SHOP_TYPE_ITEM.CHARACTER_CARD || itemType == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK ||itemType == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_PREMIUM ||itemType == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_LEGEND ||itemType == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_KPOP ||itemType == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_APLUS ||itemType == MB_SHOP_TYPE_ITEM.FREE_CHARACTER_CARD_PACK ||itemType == MB_SHOP_TYPE_ITEM.FREE_CHARACTER_PRIMIUM_CARD_PACK ||itemType == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_RION ||itemType == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_RION_AP ||itemType == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_TUBE_AP) {return true;}return false;}
/// <summary>
/// Types with no entry in mDicItemTypeInfo pass at once. Only rewards in the kFRIEND group are
/// checked against character space. On failure it returns false immediately. If visibleAlertPopup
/// is set, it first pushes a popup whose button later invokes onFailed; without the popup, onFailed
/// is never called.
/// </summary>
public static bool CheckInven(MB_SHOP_TYPE_ITEM itemType, int amount, bool visibleAlertPopup = true, Action onFailed = null){    if(!MBGlobal.Instance ().mDicItemTypeInfo.ContainsKey((int)itemType))    {		return true;	}	FMItemTypeInfo curItemTypeInfo = MBGlobal.Instance().mDicItemTypeInfo[(int)itemType];	if(PopUpMailBox.GetRewardGroup(itemType) == eREWARDGROUP.kFRIEND){	if(!CheckCharacterCardInven(amount)){			if(visibleAlertPopup){			var popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.reward_lackdeckspace_title,MBText.character_slot_max_text,2,34);			popup.m_onBtn0 = () => {				if (onFailed != null){					onFailed();				}			};			popup.GetComponent<UIPanel>().sortingOrder = 12;			}			return false;		}	}return true;}
/// <summary>
/// Needs room for count plus bonus, for example 3 + 1 = 4 slots, and always shows the popup on
/// failure.
/// </summary>
public static bool CheckInven(MBShopItem item, Action onFailed = null){return CheckInven(item.eTypeItem, item.nCount + item.nCountBonus, true, onFailed);}
public static bool CheckBuildingCardInven(int num){MBUserInfo userInfo = MBUserInfo.Instance;int checkInven = userInfo.listCard.Count + num - userInfo.m_nCardSlotNumber;return true;}
/// <summary>
/// Fails when owned parts plus num would exceed the parts slot number. Reaching the limit exactly
/// passes, for example 47 + 3 against 50 slots.
/// </summary>
public static bool CheckBuildingPartsInven(int num){MBUserInfo userInfo = MBUserInfo.Instance;if(userInfo.listBuildingParts.Count + num > userInfo.m_nBuildingPartsSlotNumber){	return false;}return true;}
/// <summary>
/// The character limit is the slot number plus MBConst.CHARACTER_DECK_COUNT. Reaching it exactly
/// passes.
/// </summary>
public static bool CheckCharacterCardInven(int num){MBUserInfo userInfo = MBUserInfo.Instance;if(userInfo.listCharacter.Count + num > userInfo.m_nCharacterSlotNumber + MBConst.CHARACTER_DECK_COUNT){	return false;}return true;}
/// <summary>
/// The message-box variant applies the same limit as CheckCharacterCardInven and, on failure,
/// pushes a popup whose button runs onFailed. CheckForBuyV2 passes CASH and SNS_INVITE at once and
/// truncates diamonds and gold to int. A price type without a case keeps a balance of 0, so it
/// passes only when price is 0 or less. Example: 1000 gold against price 1000 leaves 0 and returns
/// true.
/// </summary>
public static bool CheckCharacterCardInvenMessageBox(int num, Action onFailed = null){MBUserInfo userInfo = MBUserInfo.Instance;int checkInven = userInfo.listCharacter.Count + num - userInfo.m_nCharacterSlotNumber;if(userInfo.listCharacter.Count + num > userInfo.m_nCharacterSlotNumber + MBConst.CHARACTER_DECK_COUNT){var popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.reward_lackdeckspace_title,MBText.character_slot_max_text,2,34);		popup.m_onBtn0 = () => {			if (onFailed != null){				onFailed();			}		};		popup.GetComponent<UIPanel>().sortingOrder = 12;return false;}return true;}public static bool CheckForBuyV2(MB_SHOP_TYPE_PRICE ePriceType, int price){MBUserInfo userInfo = MBUserInfo.Instance;int checkPrice = 0;switch(ePriceType){case MB_SHOP_TYPE_PRICE.DIAMOND:checkPrice = (int)userInfo.nDiamond.Val;break;case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:checkPrice = userInfo.nGiftBox;break;case MB_SHOP_TYPE_PRICE.GOLD:checkPrice = (int)userInfo.nGold.Val;break;case MB_SHOP_TYPE_PRICE.CASH:return true;case MB_SHOP_TYPE_PRICE.SNS_INVITE:return true;}checkPrice = checkPrice - price;if(checkPrice >= 0){	return true;}return false;}
/// <summary>
/// CheckForBuyV3 works in double and adds GAME_MONEY, which sums regular and safe money, and
/// TROPHY, which reads design data. Names must be 2 to 10 characters. CheckAvailablecharacters
/// accepts an empty string and needs every character to pass IsKoreanComplete, IsEnglish or IsNum.
/// CheckSpecialCharacter returns true when a listed symbol is present. CheckSlang returns true when
/// the lowercased name contains no list entry. Coupons must be 4 to 16 characters.
/// ConnectCheckProcess returns the connection state; when offline, its popup button later runs
/// action and closes the popup.
/// </summary>
public static bool CheckForBuyV3(MB_SHOP_TYPE_PRICE ePriceType, double price){MBUserInfo userInfo = MBUserInfo.Instance;double checkPrice = 0;switch(ePriceType){case MB_SHOP_TYPE_PRICE.DIAMOND:checkPrice = Convert.ToDouble(userInfo.nDiamond.Val);break;case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:checkPrice = Convert.ToDouble(userInfo.nGiftBox);break;case MB_SHOP_TYPE_PRICE.GOLD:checkPrice = Convert.ToDouble(userInfo.nGold.Val);break;case MB_SHOP_TYPE_PRICE.CASH:return true;case MB_SHOP_TYPE_PRICE.SNS_INVITE:return true;case MB_SHOP_TYPE_PRICE.GAME_MONEY:checkPrice = (userInfo.dGame_Money) + (userInfo.dGame_Safe_Money);break;case MB_SHOP_TYPE_PRICE.TROPHY:checkPrice = MBDesignData.m_CompetitionDesign.trophy;break;}checkPrice = checkPrice - price;if (checkPrice >= 0){	return true;}return false;}public static bool CheckNameLength(string name){if (name != null && name.Length > 1 && name.Length <= 10) {return true;}return false;}public static bool CheckAvailablecharacters(string name){bool bRet = true;char[] nameInputs = name.ToCharArray ();for(int i=0 ; i<nameInputs.Length ; i++){if(IsKoreanComplete(nameInputs[i]) == false	&& IsEnglish(nameInputs[i]) == false && IsNum(nameInputs[i]) == false){bRet = false;}}return bRet;}public static bool CheckNameBanned(string name){return true;}public static bool CheckSpecialCharacter(string code){string RegExpression = "[~!@\\#$%^&*\\()\\=+|\\\\/:;?\"<>']";System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(RegExpression);if (regex.IsMatch(code) == true){return true;}return false;}public static bool CheckSlang(string strName){string tempString = strName.ToLower();bool bRet = true;List<string> l_SlangList = MBSlangData.Instance().l_Slang;for (int i=0;i<l_SlangList.Count;i++){if(tempString.Contains(l_SlangList[i])){bRet = false;}	}return bRet;}public static bool CheckCouponLength(string code){if (code != null && 4 <= code.Length && code.Length <= 16) {return true;}return false;}public static bool ConnectCheckProcess(System.Action action,string strMessage){bool isConnected = MBNetworkTcpManager.Instance().IsConnected();if(isConnected == false){	var popup1 = MBUIStateManager.Instance.PushPopupNetworkError(strMessage);		popup1.m_onBtn0 = () => {			if (action != null){				action();			}			popup1.CloseStart();		};}return isConnected;}
//빌딩 패시브 스킬 발동하는 타이밍에 걸리는지 체크여부
public static bool IsBuildingPassiveSkill(GAME_SKILL_BUILDING_CARD buildSkill){bool bRet = false;switch(buildSkill){case GAME_SKILL_BUILDING_CARD.BDSKILL_DEFENCE:case GAME_SKILL_BUILDING_CARD.BDSKILL_BLACKOUT:case GAME_SKILL_BUILDING_CARD.BDSKILL_WALL:case GAME_SKILL_BUILDING_CARD.BDSKILL_TEAM_PLUS_ROLL_DICE:bRet = true;break;default:bRet = false;break;}return bRet;}
//더블 클릭 체크
public static bool IsDuplicateClick(){if( (Time.realtimeSinceStartup - lastClickedTime) < 0.2f){lastClickedTime = Time.realtimeSinceStartup;return true;}lastClickedTime = Time.realtimeSinceStartup;return false;}
/// <summary>
/// Five currency types count as money. The Contains* methods scan the user's card or parts list and
/// stop at the first match. ContainsBuildingPartsId compares the card id, not the inventory id.
/// </summary>
public static bool IsMoneyItem(MB_SHOP_TYPE_ITEM type){if( type == MB_SHOP_TYPE_ITEM.GOLD ||type == MB_SHOP_TYPE_ITEM.DIAMOND ||type == MB_SHOP_TYPE_ITEM.ENERGY ||type == MB_SHOP_TYPE_ITEM.FRIENDPOINT ||type == MB_SHOP_TYPE_ITEM.TICKET) return true;return false;}public static bool ContainsBuilding(long invenId) {foreach( MBInfoCard item in MBUserInfo.Instance.listCard ){if(item.m_i64InvenId == invenId) return true;}return false;}public static bool ContainsBuildingParts(long invenId) {foreach(MBInfoCard item in MBUserInfo.Instance.listBuildingParts) {if(item.m_i64InvenId == invenId) return true;}return false;}public static bool ContainsBuildingPartsId(long buildingPartsId) {foreach(MBInfoCard item in MBUserInfo.Instance.listBuildingParts) {if(item.m_nId == buildingPartsId) return true;}return false;}
/// <summary>
/// The scene getters cast the current scene state with as, so they return null when another scene
/// is active. GetGameObject finds the game scene's root object by name and throws if that object or
/// its Scene013Game component is missing.
/// </summary>
public static Transform GetTransformInParent(GameObject parent, string childName){return parent.transform.Find (childName);}public static Scene010MainMenu GetScene010MainMenu() {return MBSceneManager.Instance ().GetCurrentSceneState () as Scene010MainMenu;}public static Scene030Competition GetScene030Competition() {return MBSceneManager.Instance ().GetCurrentSceneState () as Scene030Competition;}public static Scene012WaitRoom GetScene012WaitRoom() {return MBSceneManager.Instance ().GetCurrentSceneState () as Scene012WaitRoom;}public static Scene013Game GetScene013Game() {return MBSceneManager.Instance ().GetCurrentSceneState () as Scene013Game;}public static Scene100CharacterManageNew GetScene100Charater() {return MBSceneManager.Instance ().GetCurrentSceneState () as Scene100CharacterManageNew;}public static GameObject GetGameObject() {Scene013Game sceneGame = GameObject.Find ("/" + MBSceneManager.Instance ().GetSceneName (MB_SCENE._013_GAME)).GetComponent<Scene013Game>();return sceneGame.m_objGame;}
}

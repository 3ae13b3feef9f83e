/*
 * Maps a team value, a user-info index, a card grade, a land tile or a money amount to a UI color
 * or to a sprite or image name string. Every method is a stateless switch with its own fallback
 * for input that matches no case. Index-based methods first convert the index through
 * MBUtil.GetWaitPosition and switch on that position. Methods that take both an index and a team
 * read MBGamePlayManager.Instance().ePlayType on each call: they use the team in TEAM play and the
 * wait position otherwise. In many paired index and team tables, TEAM_A_1 and TEAM_B_1 reuse the
 * entries for positions 0 and 1, and TEAM_A_2 and TEAM_B_2 reuse those for positions 4 and 5.
 */
using UnityEngine;

/* 전체적으로 사용되는 유틸 함수 Class */
public static partial class MBUtil
{

	/* 커플관련 컬러 획득함수 */

	// eTeam의 커플 폰트 컬러 획득
	public static Color GetCoupleFontColorTeam(MB_TEAM eTeam)
	{
		// Each 0–255 channel is divided by 255f to get Unity's 0–1 float range, e.g. 231 / 255f ≈
		// 0.906. The three-argument Color constructor leaves alpha at 1. An unmatched team falls
		// back to the TEAM_A_1 value.
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
				return new Color(231 / 255f, 126 / 255f, 126 / 255f);
			case MB_TEAM.TEAM_A_2:
				return new Color(245 / 255f, 187 / 255f, 208 / 255f);
			case MB_TEAM.TEAM_B_1:
				return new Color(127 / 255f, 168 / 255f, 230 / 255f);
			case MB_TEAM.TEAM_B_2:
				return new Color(134 / 255f, 210 / 255f, 232 / 255f);
			default:
				return new Color(231 / 255f, 126 / 255f, 126 / 255f);
		}
	}

	// eTeam의 Circle 색상 Name 취득
	public static string GetCoupleCircleColorNameTeam(MB_TEAM eTeam)
	{
		// Starts empty, so a team outside the four cases returns an empty string instead of a
		// frame name. The color lookups here fall back to a real value, but this one does not.
		string strName = string.Empty;

		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
				strName = "user_frame_red";
				break;
			case MB_TEAM.TEAM_A_2:
				strName = "user_frame_pink";
				break;
			case MB_TEAM.TEAM_B_1:
				strName = "user_frame_blue";
				break;
			case MB_TEAM.TEAM_B_2:
				strName = "user_frame_sky";
				break;
			default:
				break;
		}

		return strName;
	}

	// eTeam의 커플 BG에 해당하는 컬러 획득
	public static Color GetCoupleBgColorTeam(MB_TEAM eTeam)
	{
		// Uses the same four-team layout as the couple font color, with TEAM_A_1's value as the
		// fallback.
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
				return new Color(159 / 255f, 40 / 255f, 24 / 255f);
			case MB_TEAM.TEAM_A_2:
				return new Color(215 / 255f, 65 / 255f, 119 / 255f);
			case MB_TEAM.TEAM_B_1:
				return new Color(45 / 255f, 81 / 255f, 137 / 255f);
			case MB_TEAM.TEAM_B_2:
				return new Color(28 / 255f, 120 / 255f, 145 / 255f);
			default:
				return new Color(159 / 255f, 40 / 255f, 24 / 255f);
		}
	}

	// 지목 전투시 사용되는 BG 칼러 획득
	public static Color GetConFireBgSingleColor(int userInfoIndex)
	{
		// The result depends only on the wait position for this index. The team is not consulted,
		// whatever the play type.
		int nWaitPosition = MBUtil.GetWaitPosition(userInfoIndex);

		// A negative position skips the switch. It and any position above 3 reach the final
		// return, which repeats the position-0 color.
		if (0 <= nWaitPosition)
		{
			switch (nWaitPosition)
			{
				case 0:
					return new Color(250 / 255f, 72 / 255f, 70 / 255f);
				case 1:
					// A bare 1 is a full channel, equal to 255 / 255f.
					return new Color(62 / 255f, 124 / 255f, 1);
				case 2:
					return new Color(1, 166 / 255f, 12 / 255f);
				case 3:
					return new Color(211 / 255f, 80 / 255f, 244 / 255f);
				default:
					break;
			}
		}

		return new Color(250 / 255f, 72 / 255f, 70 / 255f);
	}

	// 지목 전투에서 하나의 TEAM 칼러를 가져옴 (배경색에 이용)
	public static Color GetConFireBgTeamColor(MB_TEAM eTeam)
	{
		// Collapses the four teams into two sides: both A teams share one color and both B teams
		// share another. These equal the position-0 and position-1 colors of
		// GetConFireBgSingleColor.
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
			case MB_TEAM.TEAM_A_2:
				return new Color(250 / 255f, 72 / 255f, 70 / 255f);
			case MB_TEAM.TEAM_B_1:
			case MB_TEAM.TEAM_B_2:
				return new Color(62 / 255f, 124 / 255f, 1);
			default:
				return new Color(250 / 255f, 72 / 255f, 70 / 255f);
		}
	}

	// 지목 전투에서 배경에 사는 문자열
	public static string GetConTeamColorName(MB_TEAM eTeam)
	{
		// Two-sided like GetConFireBgTeamColor: A teams give "red", B teams give "blue", and
		// anything else gives "red".
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
			case MB_TEAM.TEAM_A_2:
				return "red";
			case MB_TEAM.TEAM_B_1:
			case MB_TEAM.TEAM_B_2:
				return "blue";
			default:
				return "red";
		}
	}
	// eTeam의 이름 획득
	public static string GetUserTeamColorName(MB_TEAM eTeam)
	{
		// Each team gets its own name, and an unmatched team falls back to TEAM_A_1's "red".
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
				return "red";
			case MB_TEAM.TEAM_A_2:
				return "pink";
			case MB_TEAM.TEAM_B_1:
				return "blue";
			case MB_TEAM.TEAM_B_2:
				return "sky";
			default:
				return "red";
		}
	}

	/// <summary>
	/// The int overload. An MB_TEAM variable binds to the team overload, because enums do not
	/// implicitly convert to int. Here position 1 gives "pink", while in GetUserColorName(int)
	/// position 1 gives "blue".
	/// </summary>
	public static string GetUserTeamColorName(int userInfoIndex)
	{
		int nWaitPosition = MBUtil.GetWaitPosition(userInfoIndex);

		// Only positions 0–3 are named. Negative and larger positions fall to "red" below.
		if (0 <= nWaitPosition)
		{
			switch (nWaitPosition)
			{
				case 0:
					return "red";
				case 1:
					return "pink";
				case 2:
					return "blue";
				case 3:
					return "sky";
				default:
					break;
			}
		}

		return "red";
	}

	// userInfoIndex의 이름 획득
	public static string GetUserColorName(int userInfoIndex)
	{
		// Names six positions (0–5). The extra check on a negative position only skips the switch,
		// and the result is the same "red" as the switch default.
		int nWaitPosition = MBUtil.GetWaitPosition(userInfoIndex);

		if (0 <= nWaitPosition)	
		{
			switch (nWaitPosition)
			{
				case 0:
					return "red";
				case 1:
					return "blue";
				case 2:
					return "yellow";
				case 3:
					return "cobal";
				case 4:
					return "pink";
				case 5:
					return "sky";
				default:
					break;
			}
		}

		return "red";
	}

	// grade의 이름 획득
	public static string GetUserColorName(MB_CARD_GRADE grade)
	{
		// Grades share names in groups: LV_3 and LV_4 give "red", LV_5 and LV_6 give "cobal", and
		// LV_7 through LV_10 give "yellow". LV_1 and any unmatched grade both give "sky".
		switch (grade)
		{
			case MB_CARD_GRADE.LV_1:
				return "sky";
			case MB_CARD_GRADE.LV_2:
				return "blue";
			case MB_CARD_GRADE.LV_3:
				return "red";
			case MB_CARD_GRADE.LV_4:
				return "red";
			case MB_CARD_GRADE.LV_5:
				return "cobal";
			case MB_CARD_GRADE.LV_6:
				return "cobal";
			case MB_CARD_GRADE.LV_7:
				return "yellow";
			case MB_CARD_GRADE.LV_8:
				return "yellow";
			case MB_CARD_GRADE.LV_9:
				return "yellow";
			case MB_CARD_GRADE.LV_10:
				return "yellow";
			default:
				break;
		}

		return "sky";
	}

	/// <summary>
	/// Returns a name for each tile from ID_0 to ID_8. Any other tile value gets the same "normal"
	/// as ID_0.
	/// </summary>
	public static string GetTileColorName(MB_LAND_TILE eTile)
	{
		switch (eTile)
		{
			case MB_LAND_TILE.ID_0:
				return "normal";
			case MB_LAND_TILE.ID_1:
				return "green";
			case MB_LAND_TILE.ID_2:
				return "red";
			case MB_LAND_TILE.ID_3:
				return "bule";
			case MB_LAND_TILE.ID_4:
				return "yellow";
			case MB_LAND_TILE.ID_5:
				return "cobal";
			case MB_LAND_TILE.ID_6:
				return "pink";
			case MB_LAND_TILE.ID_7:
				return "sky";
			case MB_LAND_TILE.ID_8:
				return "Festival";
			default:
				return "normal";
		}
	}

	// 지목 전투에 사용되는 Team의 이미지 팀별 연동용
	public static string GetConTeamImg(MB_TEAM team)
	{
		// The number appended below selects the side's image.
		string strName = "con_statue_";

		switch(team)
		{
			case MB_TEAM.TEAM_A_1:
			case MB_TEAM.TEAM_A_2:
				// Using += with an int appends the number's text, giving "con_statue_1". A team
				// outside the four cases keeps the bare prefix with no number.
				strName += 1;
				break;
			case MB_TEAM.TEAM_B_1:
			case MB_TEAM.TEAM_B_2:
				strName += 2;
				break;
		}

		return strName;
	}

	// 지목 전투에 사용되는 Single의 이미지 유저별 연동용
	public static string GetConSingleImg(int userInfoIndex)
	{
		string strName = "con_statue_";

		int nWaitPosition = MBUtil.GetWaitPosition(userInfoIndex);
		// Position p becomes suffix p + 1, so position 0 gives "con_statue_1" and position 1 gives
		// "con_statue_2". These are the same names GetConTeamImg gives the A and B sides. Whatever
		// position comes back is appended after the increment, e.g. -1 gives "con_statue_0".
		nWaitPosition++;

		strName += nWaitPosition;

		return strName;
	}

	public static string GetMissionSpriteName(MB_LAND_TILE e_Tile)
	{
		// Tiles ID_2 to ID_7 add a color suffix, e.g. ID_4 gives "mission_star_icon1_yellow".
		// Every other tile, including ID_0, ID_1 and ID_8, keeps the unsuffixed base name.
		string strResult = "mission_star_icon1";

		switch (e_Tile)
		{
			case MB_LAND_TILE.ID_2:
				strResult += "_red";
				break;
			case MB_LAND_TILE.ID_3:
				strResult += "_blue";
				break;
			case MB_LAND_TILE.ID_4:
				strResult += "_yellow";
				break;
			case MB_LAND_TILE.ID_5:
				strResult += "_cobal";
				break;
			case MB_LAND_TILE.ID_6:
				strResult += "_pink";
				break;
			case MB_LAND_TILE.ID_7:
				strResult += "_sky";
				break;
			default:
				break;
		}

		return strResult;
	}

	public static string GetMissionArrowName(MB_LAND_TILE e_Tile)
	{
		// Uses the same tile-to-suffix table as GetMissionSpriteName, on the "mission_star_icon2"
		// base.
		string strResult = "mission_star_icon2";

		switch (e_Tile)
		{
			case MB_LAND_TILE.ID_2:
				strResult += "_red";
				break;
			case MB_LAND_TILE.ID_3:
				strResult += "_blue";
				break;
			case MB_LAND_TILE.ID_4:
				strResult += "_yellow";
				break;
			case MB_LAND_TILE.ID_5:
				strResult += "_cobal";
				break;
			case MB_LAND_TILE.ID_6:
				strResult += "_pink";
				break;
			case MB_LAND_TILE.ID_7:
				strResult += "_sky";
				break;
			default:
				break;
		}

		return strResult;
	}

	/// <summary>
	/// Returns a building image number from 1 to 6 for a chess piece, taken from its team in TEAM
	/// play or from the wait position of its nUserInfoIndex otherwise.
	/// </summary>
	public static int GetBuildingImageNumFromChessman(MBChessMan chessMan)
	{
		// A null piece returns 1, the same number as TEAM_A_1 and position 0.
		if(chessMan == null)
			return 1;

		// The play type is read from the MBGamePlayManager singleton on every call, so the same
		// piece can map differently if the play type changes.
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
		{
			// Team numbers match the index branch: A_1 matches position 0 (1), B_1 position 1 (3),
			// A_2 position 4 (6) and B_2 position 5 (4).
			switch (chessMan.e_Team)
			{
				case MB_TEAM.TEAM_A_1:
					return 1;
				case MB_TEAM.TEAM_A_2:
					return 6;
				case MB_TEAM.TEAM_B_1:
					return 3;
				case MB_TEAM.TEAM_B_2:
					return 4;
				default:
					break;
			}
		}
		else
		{
			// Positions 0–5 map to a permutation of 1–6, e.g. position 2 gives 5 and position 3
			// gives 2.
			switch (MBUtil.GetWaitPosition(chessMan.nUserInfoIndex))
			{
				case 0:
					return 1;
				case 1:
					return 3;
				case 2:
					return 5;
				case 3:
					return 2;
				case 4:
					return 6;
				case 5:
					return 4;
				default:
					break;
			}
		}

		// In TEAM play an unmatched team does not try the wait position. It falls through to here
		// and gets 1.
		return 1;
	}

	/// <summary>
	/// Outside TEAM play only userInfoIndex is read, and in TEAM play only team is read. The
	/// argument that is not used has no effect on the result.
	/// </summary>
	public static string GetBgRibbonImageName(int userInfoIndex, MB_TEAM team)
	{
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
		{
			switch (team)
			{
				case MB_TEAM.TEAM_A_1:
					return "ladder_reward_ribbon_red";
				case MB_TEAM.TEAM_A_2:
					return "ladder_reward_ribbon_pink";
				case MB_TEAM.TEAM_B_1:
					return "ladder_reward_ribbon_blue";
				case MB_TEAM.TEAM_B_2:
					return "ladder_reward_ribbon_sky";
				default:
					break;
			}
		}
		else
		{
			// Only positions 0–3 have ribbons. Positions 4 and 5, negative positions and unmatched
			// teams all get the "normal" ribbon below.
			switch (MBUtil.GetWaitPosition(userInfoIndex))
			{
				case 0:
					return "ladder_reward_ribbon_red";
				case 1:
					return "ladder_reward_ribbon_blue";
				case 2:
					return "ladder_reward_ribbon_orange";
				case 3:
					return "ladder_reward_ribbon_violet";
				default:
					break;
			}
		}

		return "ladder_reward_ribbon_normal";
	}

	/// <summary>
	/// Unlike the ribbon, positions 4 and 5 have names here. The fallback is the red name, not a
	/// "normal" one.
	/// </summary>
	public static string GetNameBgImageName(int userInfoIndex, MB_TEAM team)
	{
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
		{
			switch (team)
			{
				case MB_TEAM.TEAM_A_1:
					return "ladder_select_name_red";
				case MB_TEAM.TEAM_A_2:
					return "ladder_select_name_pink";
				case MB_TEAM.TEAM_B_1:
					return "ladder_select_name_blue";
				case MB_TEAM.TEAM_B_2:
					return "ladder_select_name_sky";
				default:
					break;
			}
		}
		else
		{
			switch (MBUtil.GetWaitPosition(userInfoIndex))
			{
				case 0:
					return "ladder_select_name_red";
				case 1:
					return "ladder_select_name_blue";
				case 2:
					return "ladder_select_name_orange";
				case 3:
					return "ladder_select_name_violet";
				case 4:
					return "ladder_select_name_pink";
				case 5:
					return "ladder_select_name_sky";
				default:
					break;
			}
		}

		return "ladder_select_name_red";
	}

	/// <summary>
	/// Covers six positions plus a "normal" fallback. GetSelectBoxTopImageName keeps the same
	/// layout with the "ladder_box1_" prefix in place of "ladder_box2_".
	/// </summary>
	public static string GetSelectBoxBottomImageName(int userInfoIndex, MB_TEAM team)
	{
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
		{
			switch (team)
			{
				case MB_TEAM.TEAM_A_1:
					return "ladder_box2_red";
				case MB_TEAM.TEAM_A_2:
					return "ladder_box2_pink";
				case MB_TEAM.TEAM_B_1:
					return "ladder_box2_blue";
				case MB_TEAM.TEAM_B_2:
					return "ladder_box2_sky";
				default:
					break;
			}
		}
		else
		{
			switch (MBUtil.GetWaitPosition(userInfoIndex))
			{
				case 0:
					return "ladder_box2_red";
				case 1:
					return "ladder_box2_blue";
				case 2:
					return "ladder_box2_orange";
				case 3:
					return "ladder_box2_violet";
				case 4:
					return "ladder_box2_pink";
				case 5:
					return "ladder_box2_sky";
				default:
					break;
			}
		}

		return "ladder_box2_normal";
	}

	/// <summary>
	/// A change to the position or team order here should be mirrored in
	/// GetSelectBoxBottomImageName so the top and bottom of a box stay the same color.
	/// </summary>
	public static string GetSelectBoxTopImageName(int userInfoIndex, MB_TEAM team)
	{
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
		{
			switch (team)
			{
				case MB_TEAM.TEAM_A_1:
					return "ladder_box1_red";
				case MB_TEAM.TEAM_A_2:
					return "ladder_box1_pink";
				case MB_TEAM.TEAM_B_1:
					return "ladder_box1_blue";
				case MB_TEAM.TEAM_B_2:
					return "ladder_box1_sky";
				default:
					break;
			}
		}
		else
		{
			switch (MBUtil.GetWaitPosition(userInfoIndex))
			{
				case 0:
					return "ladder_box1_red";
				case 1:
					return "ladder_box1_blue";
				case 2:
					return "ladder_box1_orange";
				case 3:
					return "ladder_box1_violet";
				case 4:
					return "ladder_box1_pink";
				case 5:
					return "ladder_box1_sky";
				default:
					break;
			}
		}

		return "ladder_box1_normal";
	}

	/// <summary>
	/// In the index branch, positions 2 and 3 use "yellow" and "cobal", where the ladder images use
	/// "orange" and "violet". Any unmatched value gets the red balloon.
	/// </summary>
	public static string GetBalloonBgImageName(int userInfoIndex, MB_TEAM team)
	{
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
		{
			switch (team)
			{
				case MB_TEAM.TEAM_A_1:
					return "bg_emoticon_balloon_red";
				case MB_TEAM.TEAM_A_2:
					return "bg_emoticon_balloon_pink";
				case MB_TEAM.TEAM_B_1:
					return "bg_emoticon_balloon_blue";
				case MB_TEAM.TEAM_B_2:
					return "bg_emoticon_balloon_sky";
				default:
					break;
			}
		}
		else
		{
			switch (MBUtil.GetWaitPosition(userInfoIndex))
			{
				case 0:
					return "bg_emoticon_balloon_red";
				case 1:
					return "bg_emoticon_balloon_blue";
				case 2:
					return "bg_emoticon_balloon_yellow";
				case 3:
					return "bg_emoticon_balloon_cobal";
				case 4:
					return "bg_emoticon_balloon_pink";
				case 5:
					return "bg_emoticon_balloon_sky";
				default:
					break;
			}
		}

		return "bg_emoticon_balloon_red";
	}

	/// <summary>
	/// Picks a reward image by amount band. The bounds are checked in ascending order, so each
	/// branch only sees amounts above the previous bound. The bands are 1–50 for money1, 51–299 for
	/// money2, 300–400 for money3, 401–500 for money4, 501–1500 for money5, and 1501 and up for
	/// money6. For example, 350 fails &lt; 51 and &lt; 300, then passes &lt; 401 and gives money3.
	/// </summary>
	public static string GetMoneyImageName(int money)
	{
		// Zero and negative amounts both give the bomb image.
		if (money <= 0)
		{
			return "ladder_reward_bomb";
		}
		else if (money < 51)
		{
			return "ladder_reward_money1";
		}
		else if (money < 300)
		{
			return "ladder_reward_money2";
		}
		else if (money < 401)
		{
			return "ladder_reward_money3";
		}
		else if (money < 501)
		{
			return "ladder_reward_money4";
		}
		else if (money < 1501)
		{
			return "ladder_reward_money5";
		}
		else if (money < 3001)
		{
			return "ladder_reward_money6";
		}
		else
		{
			return "ladder_reward_money6";
		}
	}

	/// <summary>
	/// Covers six wait positions. Any other position returns Color.red, which is pure (1, 0, 0) and
	/// not the position-0 entry.
	/// </summary>
	public static Color GetComboColor(int userInfoIndex)
	{
		switch (MBUtil.GetWaitPosition(userInfoIndex))
		{
			case 0:
				return new Color(240 / 255f, 97 / 255f, 97 / 255f);
			case 1:
				return new Color(90 / 255f, 146 / 255f, 1);
			case 2:
				return new Color(1, 188 / 255f, 69 / 255f);
			case 3:
				return new Color(217 / 255f, 121 / 255f, 238 / 255f);
			case 4:
				return new Color(1, 139 / 255f, 213 / 255f);
			case 5:
				return new Color(78 / 255f, 191 / 255f, 248 / 255f);
			default:
				break;
		}
		return Color.red;
	}

	/// <summary>
	/// Two-sided: both A teams get the position-0 combo color and both B teams get the position-1
	/// color. Anything else gets Color.red.
	/// </summary>
	public static Color GetComboTeamColor(MB_TEAM eTeam)
	{
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
			case MB_TEAM.TEAM_A_2:
				return new Color(240 / 255f, 97 / 255f, 97 / 255f);
			case MB_TEAM.TEAM_B_1:
			case MB_TEAM.TEAM_B_2:
				return new Color(90 / 255f, 146 / 255f, 1);
			default:
				break;
		}
		return Color.red;
	}


	/// <summary>
	/// A second combo tier for positions 0–5, with Color.red for any other position.
	/// </summary>
	public static Color GetComboColor2(int userInfoIndex)
	{
		switch (MBUtil.GetWaitPosition(userInfoIndex))
		{
			case 0:
				return new Color(246 / 255f, 190 / 255f, 190 / 255f);
			case 1:
				return new Color(173 / 255f, 201 / 255f, 246 / 255f);
			case 2:
				return new Color(1, 229 / 255f, 173 / 255f);
			case 3:
				return new Color(228 / 255f, 183 / 255f, 229 / 255f);
			case 4:
				return new Color(253 / 255f, 201 / 255f, 239 / 255f);
			case 5:
				return new Color(170 / 255f, 214 / 255f, 225 / 255f);
			default:
				break;
		}
		return Color.red;
	}

	/// <summary>
	/// Unlike the first and third tiers, these team values are not copies of the position-0 and
	/// position-1 entries of GetComboColor2.
	/// </summary>
	public static Color GetComboTeamColor2(MB_TEAM eTeam)
	{
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
			case MB_TEAM.TEAM_A_2:
				return new Color(251 / 255f, 172 / 255f, 172 / 255f);
			case MB_TEAM.TEAM_B_1:
			case MB_TEAM.TEAM_B_2:
				return new Color(141 / 255f, 165 / 255f, 1);
			default:
				break;
		}
		return Color.red;
	}

	/// <summary>
	/// A third combo tier for positions 0–5. GetComboTeamColor3 reuses its position-0 and
	/// position-1 entries for the two sides.
	/// </summary>
	public static Color GetComboColor3(int userInfoIndex)
	{
		switch (MBUtil.GetWaitPosition(userInfoIndex))
		{
			case 0:
				return new Color(111 / 255f, 32 / 255f, 32 / 255f);
			case 1:
				return new Color(32 / 255f, 55 / 255f, 111 / 255f);
			case 2:
				return new Color(126 / 255f, 76 / 255f, 12 / 255f);
			case 3:
				return new Color(88 / 255f, 22 / 255f, 78 / 255f);
			case 4:
				return new Color(96 / 255f, 13 / 255f, 73 / 255f);
			case 5:
				return new Color(17 / 255f, 73 / 255f, 112 / 255f);
			default:
				break;
		}
		return Color.red;
	}

	public static Color GetComboTeamColor3(MB_TEAM eTeam)
	{
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
			case MB_TEAM.TEAM_A_2:
				return new Color(111 / 255f, 32 / 255f, 32 / 255f);
			case MB_TEAM.TEAM_B_1:
			case MB_TEAM.TEAM_B_2:
				return new Color(32 / 255f, 55 / 255f, 111 / 255f);
			default:
				break;
		}
		return Color.red;
	}

	public static Color GetMissionNationTextColor(int userInfoIndex)
	{
		// An unmatched position returns white from inside the switch, not red.
		switch (MBUtil.GetWaitPosition(userInfoIndex))
		{
			case 0:
				return new Color(137 / 255f, 11 / 255f, 21 / 255f);
			case 1:
				return new Color(23 / 255f, 66 / 255f, 110 / 255f);
			case 2:
				return new Color(136 / 255f, 70 / 255f, 0 / 255f);
			case 3:
				return new Color(109 / 255f, 32 / 255f, 128 / 255f);
			case 4:
				return new Color(188 / 255f, 16 / 255f, 78 / 255f);
			case 5:
				return new Color(18 / 255f, 80 / 255f, 97 / 255f);
			default:
				return Color.white;
		}
	}

	public static Color GetMissionNationTextTeamColor(MB_TEAM eTeam)
	{
		// The cases are listed A_1, B_1, A_2, B_2. They match positions 0, 1, 4 and 5 of
		// GetMissionNationTextColor, and an unmatched team gives white.
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
				return new Color(137 / 255f, 11 / 255f, 21 / 255f);
			case MB_TEAM.TEAM_B_1:
				return new Color(23 / 255f, 66 / 255f, 110 / 255f);
			case MB_TEAM.TEAM_A_2:
				return new Color(188 / 255f, 16 / 255f, 78 / 255f);
			case MB_TEAM.TEAM_B_2:
				return new Color(18 / 255f, 80 / 255f, 97 / 255f);
			default:
				break;
		}
		return Color.white;
	}

	public static Color GetMissionLineTextColor(int userInfoIndex)
	{
		switch (MBUtil.GetWaitPosition(userInfoIndex))
		{
			case 0:
				return new Color(255 / 255f, 212 / 255f, 211 / 255f);
			case 1:
				return new Color(208 / 255f, 227 / 255f, 1);
			case 2:
				return new Color(1, 246 / 255f, 223 / 255f);
			case 3:
				return new Color(245 / 255f, 207 / 255f, 1);
			case 4:
				return new Color(1, 224 / 255f, 236 / 255f);
			case 5:
				return new Color(219 / 255f, 247 / 255f, 1);
			default:
				// This fallback is not any of the six position colors. GetMissionLineTextTeamColor
				// uses the same fallback.
				return new Color(31 / 255f, 0.69863015f, 1);
		}
	}

	public static Color GetMissionLineTextTeamColor(MB_TEAM eTeam)
	{
		// The team values match positions 0, 1, 4 and 5 of GetMissionLineTextColor.
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
				return new Color(255 / 255f, 212 / 255f, 211 / 255f);
			case MB_TEAM.TEAM_B_1:
				return new Color(208 / 255f, 227 / 255f, 1);
			case MB_TEAM.TEAM_A_2:
				return new Color(1, 224 / 255f, 236 / 255f);
			case MB_TEAM.TEAM_B_2:
				return new Color(219 / 255f, 247 / 255f, 1);
			default:
				break;
		}
		return new Color(31 / 255f, 0.69863015f, 1);
	}

	public static Color GetLadderGameUserUIColor(int userInfoIndex)
	{
		var nWaitPosition = MBUtil.GetWaitPosition(userInfoIndex);

		// Starts as the position-0 color, so an unmatched position keeps it. The Color32 local
		// converts implicitly to Color on return, with each byte divided by 255, e.g. 91 becomes
		// about 0.357.
		var color = new Color32(255, 91, 92, 255);
		switch (nWaitPosition)
		{
			case 0:
				color = new Color32(255, 91, 92, 255);
				break;
			case 1:
				color = new Color32(55, 125, 229, 255);
				break;
			case 2:
				color = new Color32(249, 172, 25, 255);
				break;
			case 3:
				color = new Color32(190, 63, 223, 255);
				break;
			case 4:
				color = new Color32(238, 83, 160, 255);
				break;
			case 5:
				color = new Color32(40, 189, 230, 255);
				break;
			default:
				break;
		}
		return color;
	}

	public static Color GetLadderGameUserUITeamColor(MB_TEAM eTeam)
	{
		// Returns the same color per team as the MB_TEAM overload of GetLadderGameUserUIColor.
		// Only the case order differs.
		var color = new Color32(255, 91, 92, 255);
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
				color = new Color32(255, 91, 92, 255);
				break;
			case MB_TEAM.TEAM_B_1:
				color = new Color32(55, 125, 229, 255);
				break;
			case MB_TEAM.TEAM_A_2:
				color = new Color32(238, 83, 160, 255);
				break;
			case MB_TEAM.TEAM_B_2:
				color = new Color32(40, 189, 230, 255);
				break;
			default:
				break;
		}
		return color;
	}
	/// <summary>
	/// The MB_TEAM overload of GetLadderGameUserUIColor. An MB_TEAM argument binds here, not to the
	/// int overload.
	/// </summary>
	public static Color GetLadderGameUserUIColor(MB_TEAM team)
	{
		var color = new Color32(255, 91, 92, 255);
		switch (team)
		{
			case MB_TEAM.TEAM_A_1:
				color = new Color32(255, 91, 92, 255);
				break;
			case MB_TEAM.TEAM_A_2:
				color = new Color32(238, 83, 160, 255);
				break;
			case MB_TEAM.TEAM_B_1:
				color = new Color32(55, 125, 229, 255);
				break;
			case MB_TEAM.TEAM_B_2:
				color = new Color32(40, 189, 230, 255);
				break;
			default:
				break;
		}
		return color;
	}

	public static Color GetLandmarkPreviewColor(MBChessMan chessMan)
	{
		// chessMan must not be null, because both branches read its fields.
		var color = new Color32(255, 91, 92, 255);
		if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
		{
			switch (chessMan.e_Team)
			{
				case MB_TEAM.TEAM_A_1:
					color = new Color32(255, 91, 92, 255);
					break;
				case MB_TEAM.TEAM_A_2:
					color = new Color32(238, 83, 160, 255);
					break;
				case MB_TEAM.TEAM_B_1:
					color = new Color32(55, 125, 229, 255);
					break;
				case MB_TEAM.TEAM_B_2:
					color = new Color32(40, 189, 230, 255);
					break;
				default:
					break;
			}
		}
		else
		{
			// Only positions 0–3 set a color. Positions 4 and 5 keep the position-0 default,
			// although GetLadderGameUserUIColor(int) has its own entries for them.
			switch (MBUtil.GetWaitPosition(chessMan.nUserInfoIndex))
			{
				case 0:
					color = new Color32(255, 91, 92, 255);
					break;
				case 1:
					color = new Color32(55, 125, 229, 255);
					break;
				case 2:
					color = new Color32(249, 172, 25, 255);
					break;
				case 3:
					color = new Color32(190, 63, 223, 255);
					break;
				default:
					break;
			}
		}
		return color;
	}

	public static Color GetUserInfoRankTextColor(int userInfoIndex)
	{
		// The starting value matches none of the six entries, so it only appears for an unmatched
		// position.
		var color = new Color32(204, 44, 41, 255);
		switch (MBUtil.GetWaitPosition(userInfoIndex))
		{
			case 0:
				color = new Color32(255, 206, 205, 255);
				break;
			case 1:
				color = new Color32(192, 223, 255, 255);
				break;
			case 2:
				color = new Color32(255, 241, 187, 255);
				break;
			case 3:
				color = new Color32(235, 175, 250, 255);
				break;
			case 4:
				color = new Color32(255, 205, 223, 255);
				break;
			case 5:
				color = new Color32(194, 246, 255, 255);
				break;
			default:
				break;
		}
		return color;
	}

	public static Color GetUserInfoRankTextTeamColor(MB_TEAM eTeam)
	{
		// The team values match positions 0, 1, 4 and 5 of GetUserInfoRankTextColor, and the
		// fallback is the same shared starting value.
		var color = new Color32(204, 44, 41, 255);
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
				color = new Color32(255, 206, 205, 255);
				break;
			case MB_TEAM.TEAM_B_1:
				color = new Color32(192, 223, 255, 255);
				break;
			case MB_TEAM.TEAM_A_2:
				color = new Color32(255, 205, 223, 255);
				break;
			case MB_TEAM.TEAM_B_2:
				color = new Color32(194, 246, 255, 255);
				break;
			default:
				break;
		}
		return color;
	}

	public static Color GetUserInfoRankTextOutlineColor(int userInfoIndex)
	{
		// Uses the same starting value as the rank text colors. Here it serves only as the
		// fallback for an unmatched position.
		var color = new Color32(204, 44, 41, 255);
		switch (MBUtil.GetWaitPosition(userInfoIndex))
		{
			case 0:
				color = new Color32(128, 20, 17, 255);
				break;
			case 1:
				color = new Color32(30, 72, 115, 255);
				break;
			case 2:
				color = new Color32(136, 70, 0, 255);
				break;
			case 3:
				color = new Color32(109, 32, 128, 255);
				break;
			case 4:
				color = new Color32(146, 27, 70, 255);
				break;
			case 5:
				color = new Color32(18, 80, 97, 255);
				break;
			default:
				break;
		}
		return color;
	}

	public static Color GetUserInfoRankTextOutlineTeamColor(MB_TEAM eTeam)
	{
		// The team values match positions 0, 1, 4 and 5 of GetUserInfoRankTextOutlineColor.
		var color = new Color32(204, 44, 41, 255);
		switch (eTeam)
		{
			case MB_TEAM.TEAM_A_1:
				color = new Color32(128, 20, 17, 255);
				break;
			case MB_TEAM.TEAM_B_1:
				color = new Color32(30, 72, 115, 255);
				break;
			case MB_TEAM.TEAM_A_2:
				color = new Color32(146, 27, 70, 255);
				break;
			case MB_TEAM.TEAM_B_2:
				color = new Color32(18, 80, 97, 255);
				break;
			default:
				break;
		}
		return color;
	}

	public static Color GetUserNameTextColor(int userInfoIndex)
	{
		// The starting value equals the position-0 entry, so position 0 and any unmatched position
		// give the same color.
		var color = new Color32(118, 27, 18, 255);
		switch (MBUtil.GetWaitPosition(userInfoIndex))
		{
			case 0:
				color = new Color32(118, 27, 18, 255);
				break;
			case 1:
				color = new Color32(37, 71, 134, 255);
				break;
			case 2:
				color = new Color32(130, 70, 0, 255);
				break;
			case 3:
				color = new Color32(123, 35, 122, 255);
				break;
			case 4:
				color = new Color32(127, 40, 71, 255);
				break;
			case 5:
				color = new Color32(37, 94, 134, 255);
				break;
			default:
				break;
		}
		return color;
	}
}

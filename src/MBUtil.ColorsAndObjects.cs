/*
 * Maps game states to Unity colors and offers a few GameObject helpers. Most color methods come in
 * pairs: one picks a color from the value GetWaitPosition returns for a user index, the other from
 * an MB_TEAM value or a card grade, and the matching cases of a pair return the same RGB values.
 * Some methods read the current play type from MBGamePlayManager to decide which of the two keys
 * applies. The remaining helpers reparent, swap or destroy GameObjects and change a UISprite's
 * sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

static public partial class MBUtil
{
    static public Color GetUserNameTextTeamColor(MB_TEAM eTeam)
    {
        // The initial value equals the TEAM_A_1 case, so any team the switch does not list gets
        // the TEAM_A_1 color.
        Color32 col = new Color32(118, 27, 18, 255);
        switch (eTeam)
        {
            case MB_TEAM.TEAM_A_1:      col = new Color32(118, 27, 18, 255);        break;
            case MB_TEAM.TEAM_B_1:      col = new Color32(37, 71, 134, 255);        break;
            case MB_TEAM.TEAM_A_2:      col = new Color32(127, 40, 71, 255);        break;
            case MB_TEAM.TEAM_B_2:      col = new Color32(37, 94, 134, 255);        break;
        }
        return col;
    }
    static public Color GetUserMoneyTextColor(int userInfoIndex)
    {
        // This fallback (241,104,101) differs from every case, so it only appears when
        // GetWaitPosition returns something outside 0 to 5.
        Color32 col = new Color32(241, 104, 101, 255);
        switch (GetWaitPosition(userInfoIndex))
        {
            case 0: col = new Color32(255, 156, 156, 255);	break;
            case 1: col = new Color32(164, 203, 244, 255);	break;
            case 2: col = new Color32(255, 218, 127, 255);	break;
            case 3: col = new Color32(235, 175, 250, 255);	break;
            case 4: col = new Color32(255, 185, 210, 255);	break;
            case 5: col = new Color32(168, 234, 246, 255);	break;
        }
        return col;
    }
    /// <summary>
    /// The team colors reuse the position colors of GetUserMoneyTextColor: TEAM_A_1 matches
    /// position 0, TEAM_B_1 position 1, TEAM_A_2 position 4 and TEAM_B_2 position 5.
    /// </summary>
    static public Color GetUserMoneyTextTeamColor(MB_TEAM eTeam)
    {
        Color32 col = new Color32(241, 104, 101, 255);
        switch (eTeam)
        {
            case MB_TEAM.TEAM_A_1:      col = new Color32(255, 156, 156, 255);  break;
            case MB_TEAM.TEAM_B_1:      col = new Color32(164, 203, 244, 255);  break;
            case MB_TEAM.TEAM_A_2:      col = new Color32(255, 185, 210, 255);  break;
            case MB_TEAM.TEAM_B_2:      col = new Color32(168, 234, 246, 255);  break;
        }
        return col;
    }
    static public Color GetLadderGameTextEffectColor(int userInfoIndex, MB_TEAM team)
    {
        // The starting color can only survive in the non-team branch, when the wait position is
        // outside 0 to 5, because the team switch has a default case.
        Color32 col = new Color32(97, 13, 0, 255);
        // The global play type decides the key: in TEAM play the team argument picks the color and
        // userInfoIndex is ignored, otherwise the team argument is ignored and the wait position
        // picks it.
        if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
        {
            switch (team)
            {
                // These team colors match the position colors below: TEAM_A_1 as position 0,
                // TEAM_B_1 as 1, TEAM_A_2 as 4 and TEAM_B_2 as 5.
                case MB_TEAM.TEAM_A_1:      col = new Color32(138, 0, 0, 255);     break;
                case MB_TEAM.TEAM_A_2:      col = new Color32(142, 18, 77, 255);   break;
                case MB_TEAM.TEAM_B_1:      col = new Color32(5, 57, 142, 255);    break;
                case MB_TEAM.TEAM_B_2:      col = new Color32(0, 107, 141, 255);   break;
                default:                    col = new Color32(138, 0, 0, 255);     break;
            }
        }
        else
        {
            switch (GetWaitPosition(userInfoIndex))
            {
                case 0: col = new Color32(138, 0, 0, 255);	break;
                case 1: col = new Color32(5, 57, 142, 255);	break;
                case 2: col = new Color32(123, 53, 0, 255);	break;
                case 3: col = new Color32(122, 8, 142, 255);	break;
                case 4: col = new Color32(142, 18, 77, 255);	break;
                case 5: col = new Color32(0, 107, 141, 255);	break;
            }
        }
        return col;
    }
    static public Color GetOutGameUIFriendsGradeBgColor(int nGrade)
    {
        Color32 col;
        // Grades pair up on shared colors (3 with 4, 5 with 6, 7 with 8), and any grade above 8 or
        // below 1 falls to the same orange as 7 and 8.
        switch (nGrade)
        {
            case 1: col = new Color32(98, 177, 215, 255); break;
            case 2: col = new Color32(2, 124, 217, 255); break;
            case 3: col = new Color32(214, 47, 62, 255); break;
            case 4: col = new Color32(214, 47, 62, 255); break;
            case 5: col = new Color32(146, 70, 200, 255); break;
            case 6: col = new Color32(146, 70, 200, 255); break;
            case 7: col = new Color32(255, 156, 0, 255); break;
            case 8: col = new Color32(255, 156, 0, 255); break;
            default: col = new Color32(255, 156, 0, 255); break;
        }
        return col;
    }
    static public Color GetOutGameUIFriendsGradeTextColor(int nGrade)
    {
        Color32 col;
        // The text colors use the same grade pairs and the same default as
        // GetOutGameUIFriendsGradeBgColor, so a grade's text and background change together.
        switch (nGrade)
        {
            case 1: col = new Color32(30, 102, 137, 255); break;
            case 2: col = new Color32(10, 86, 144, 255); break;
            case 3: col = new Color32(137, 11, 21, 255); break;
            case 4: col = new Color32(137, 11, 21, 255); break;
            case 5: col = new Color32(84, 42, 113, 255); break;
            case 6: col = new Color32(84, 42, 113, 255); break;
            case 7: col = new Color32(160, 73, 3, 255); break;
            case 8: col = new Color32(160, 73, 3, 255); break;
            default: col = new Color32(160, 73, 3, 255); break;
        }
        return col;
    }
    /// <summary>
    /// Unlike the other color getters this one returns Color32 rather than Color. A null name
    /// throws when CompareTo is called on it.
    /// </summary>
    static public Color32 GetGradeColor(string gradeBgSpriteName)
    {
        Color32 col;
        // Each test is an exact culture-aware comparison with one string, so "s" and "s+" share a
        // color, as do "a" and "a+", and any other name, including an empty one, yields opaque
        // white.
        if (gradeBgSpriteName.CompareTo("ss") == 0)
        {
            col = new Color32(255, 150, 0, 255);
        }
        else if (gradeBgSpriteName.CompareTo("s") == 0 || gradeBgSpriteName.CompareTo("s+") == 0)
        {
            col = new Color32(146, 70, 200, 255);
        }
        else if (gradeBgSpriteName.CompareTo("a") == 0 || gradeBgSpriteName.CompareTo("a+") == 0)
        {
            col = new Color32(234, 61, 75, 255);
        }
        else if (gradeBgSpriteName.CompareTo("b") == 0)
        {
            col = new Color32(0, 138, 242, 255);
        }
        else if (gradeBgSpriteName.CompareTo("c") == 0)
        {
            col = new Color32(102, 169, 201, 255);
        }
        else
        {
            col = new Color32(255, 255, 255, 255);
        }
        return col;
    }
    static public Color GetTileColor(MB_LAND_TILE eTile)
    {
        switch (eTile)
        {
            // The three-argument Color constructor sets alpha to 1, so every tile color is opaque.
            case MB_LAND_TILE.ID_0: return new Color(1.0f, 1.0f, 1.0f);
            case MB_LAND_TILE.ID_1: return new Color(0.0f, 256.0f / 255.0f, 86.0f / 255.0f);
            case MB_LAND_TILE.ID_2: return new Color(1.0f, 107.0f / 255.0f, 107.0f / 255.0f); // FF6B6B
            case MB_LAND_TILE.ID_3: return new Color(0.0f, 128.0f / 255.0f, 1.0f); // 0080FF
            case MB_LAND_TILE.ID_4: return new Color(1.0f, 16.0f / 255.0f, 0.0f); // FF1000
            // ID_5, ID_8 and unlisted tiles break out of the switch and reach the Color.white
            // return after it, the same color ID_0 returns directly.
            case MB_LAND_TILE.ID_5: break;
            case MB_LAND_TILE.ID_6: return new Color(253.0f / 255.0f, 81.0f / 255.0f, 1.0f);  //FD51FF
            // ID_7 returns the same color as ID_3.
            case MB_LAND_TILE.ID_7: return new Color(0.0f, 128.0f / 255.0f, 1.0f);  //0080FF
            case MB_LAND_TILE.ID_8: break;
            default: break;
        }
        return Color.white;
    }
    static public Color GetCharGradeColor(int userInfoIndex)
    {
        // Position 0 and any position other than 1 to 5 share the default color.
        switch (GetWaitPosition(userInfoIndex))
        {
            case 1: return new Color32(33, 74, 117, 255);
            case 2: return new Color32(116, 38, 0, 255);
            case 3: return new Color32(116, 19, 141, 255);
            case 4: return new Color32(143, 22, 66, 255);
            case 5: return new Color32(18, 80, 97, 255);
            default: return new Color32(117, 0, 0, 255);
        }
    }

    /// <summary>
    /// Grades share colors in pairs from LV_3 on, LV_7 through LV_10 share one color, and the
    /// default matches LV_1.
    /// </summary>
    static public Color GetCharGradeColor(MB_CARD_GRADE grade)
    {
        switch (grade)
        {
            case MB_CARD_GRADE.LV_1: return new Color32(18, 80, 97, 255);
            case MB_CARD_GRADE.LV_2: return new Color32(30, 72, 115, 255);
            case MB_CARD_GRADE.LV_3: return new Color32(128, 20, 17, 255);
            case MB_CARD_GRADE.LV_4: return new Color32(128, 20, 17, 255);
            case MB_CARD_GRADE.LV_5: return new Color32(109, 32, 128, 255);
            case MB_CARD_GRADE.LV_6: return new Color32(109, 32, 128, 255);
            case MB_CARD_GRADE.LV_7: return new Color32(136, 70, 0, 255);
            case MB_CARD_GRADE.LV_8: return new Color32(136, 70, 0, 255);
            case MB_CARD_GRADE.LV_9: return new Color32(136, 70, 0, 255);
            case MB_CARD_GRADE.LV_10: return new Color32(136, 70, 0, 255);
            default: return new Color32(18, 80, 97, 255);
        }
    }
    static public Color GetCharGradeTeamColor(MB_TEAM eTeam)
    {
        // TEAM_A_1 has no case and takes the default, which is the same color position 0 gets from
        // the index overload; TEAM_B_1, TEAM_A_2 and TEAM_B_2 match positions 1, 4 and 5.
        switch (eTeam)
        {
            case MB_TEAM.TEAM_B_1:      return new Color32(33, 74, 117, 255);
            case MB_TEAM.TEAM_A_2:      return new Color32(143, 22, 66, 255);
            case MB_TEAM.TEAM_B_2:      return new Color32(18, 80, 97, 255);
            default:                 return new Color32(117, 0, 0, 255);
        }
    }
    static public Color GetCharBg2ColorByIdx(int userInfoIndex)
    {
        // As in GetCharGradeColor, the default covers position 0 and any position outside 1 to 5.
        switch (GetWaitPosition(userInfoIndex))
        {
            case 1: return new Color32(155, 255, 255, 255);
            case 2: return new Color32(255, 146, 75, 255);
            case 3: return new Color32(210, 36, 255, 255);
            case 4: return new Color32(255, 94, 152, 255);
            case 5: return new Color32(211, 255, 255, 255);
            default: return new Color32(255, 6, 0, 255);
        }
    }
    static public Color GetCharBg2ColorByIdx(MB_CARD_GRADE grade)
    {
        // LV_1 and the default share the position 5 color, LV_2 uses the position 1 color, and the
        // higher grades pair or group exactly as in GetCharGradeColor(MB_CARD_GRADE).
        switch (grade)
        {
            case MB_CARD_GRADE.LV_1: return new Color32(211, 255, 255, 255);
            case MB_CARD_GRADE.LV_2: return new Color32(155, 255, 255, 255);
            case MB_CARD_GRADE.LV_3: return new Color32(255, 6, 0, 255);
            case MB_CARD_GRADE.LV_4: return new Color32(255, 6, 0, 255);
            case MB_CARD_GRADE.LV_5: return new Color32(210, 36, 255, 255);
            case MB_CARD_GRADE.LV_6: return new Color32(210, 36, 255, 255);
            case MB_CARD_GRADE.LV_7: return new Color32(255, 146, 75, 255);
            case MB_CARD_GRADE.LV_8: return new Color32(255, 146, 75, 255);
            case MB_CARD_GRADE.LV_9: return new Color32(255, 146, 75, 255);
            case MB_CARD_GRADE.LV_10: return new Color32(255, 146, 75, 255);
            default: return new Color32(211, 255, 255, 255);
        }
    }
    static public Color GetCharBg2TeamColorByIdx(MB_TEAM eTeam)
    {
        // TEAM_A_1 is handled by the default, which returns the position 0 color of the index
        // overload.
        switch (eTeam)
        {
            case MB_TEAM.TEAM_B_1:      return new Color32(155, 255, 255, 255);
            case MB_TEAM.TEAM_A_2:      return new Color32(255, 94, 152, 255);
            case MB_TEAM.TEAM_B_2:      return new Color32(211, 255, 255, 255);
            default:                    return new Color32(255, 6, 0, 255);
        }
    }
    static public Color GetCharBg1ColorByIdx(int userInfoIndex)
    {
        // The Bg1 colors follow the same position layout as the Bg2 colors, so a position's two
        // background colors are always taken from the same case number.
        switch (GetWaitPosition(userInfoIndex))
        {
            case 1: return new Color32(46, 84, 141, 255);
            case 2: return new Color32(115, 64, 31, 255);
            case 3: return new Color32(110, 24, 132, 255);
            case 4: return new Color32(169, 26, 78, 255);
            case 5: return new Color32(23, 100, 121, 255);
            default: return new Color32(142, 33, 31, 255);
        }
    }
    static public Color GetCharBg1ColorByIdx(MB_CARD_GRADE grade)
    {
        // The grade-to-color grouping here is the same as in GetCharBg2ColorByIdx(MB_CARD_GRADE),
        // using the darker Bg1 values.
        switch (grade)
        {
            case MB_CARD_GRADE.LV_1: return new Color32(23, 100, 121, 255);
            case MB_CARD_GRADE.LV_2: return new Color32(46, 84, 141, 255);
            case MB_CARD_GRADE.LV_3: return new Color32(142, 33, 31, 255);
            case MB_CARD_GRADE.LV_4: return new Color32(142, 33, 31, 255);
            case MB_CARD_GRADE.LV_5: return new Color32(110, 24, 132, 255);
            case MB_CARD_GRADE.LV_6: return new Color32(110, 24, 132, 255);
            case MB_CARD_GRADE.LV_7: return new Color32(115, 64, 31, 255);
            case MB_CARD_GRADE.LV_8: return new Color32(115, 64, 31, 255);
            case MB_CARD_GRADE.LV_9: return new Color32(115, 64, 31, 255);
            case MB_CARD_GRADE.LV_10: return new Color32(115, 64, 31, 255);
            default: return new Color32(23, 100, 121, 255);
        }
    }
    static public Color GetCharBg1TeamColorByIdx(MB_TEAM eTeam)
    {
        // Team mapping mirrors the other team overloads: TEAM_B_1, TEAM_A_2 and TEAM_B_2 match
        // positions 1, 4 and 5, and everything else gets the position 0 color.
        switch (eTeam)
        {
            case MB_TEAM.TEAM_B_1:      return new Color32(46, 84, 141, 255);
            case MB_TEAM.TEAM_A_2:      return new Color32(169, 26, 78, 255);
            case MB_TEAM.TEAM_B_2:      return new Color32(23, 100, 121, 255);
            default:                    return new Color32(142, 33, 31, 255);
        }
    }
    static public Color GetRankBgColorByIdx(int userInfoIndex)
    {
        // No grade overload exists for the rank background, only the position and team versions.
        switch (GetWaitPosition(userInfoIndex))
        {
            case 1: return new Color32(30, 85, 167, 255);
            case 2: return new Color32(220, 140, 0, 255);
            case 3: return new Color32(106, 23, 126, 255);
            case 4: return new Color32(197, 60, 110, 255);
            case 5: return new Color32(21, 93, 112, 255);
            default: return new Color32(131, 30, 28, 255);
        }
    }
    static public Color GetRankBgTeamColorByIdx(MB_TEAM eTeam)
    {
        // The default branch covers TEAM_A_1 and returns the same color as the index overload's
        // default.
        switch (eTeam)
        {
            case MB_TEAM.TEAM_B_1:      return new Color32(30, 85, 167, 255);     
            case MB_TEAM.TEAM_A_2:      return new Color32(197, 60, 110, 255);    
            case MB_TEAM.TEAM_B_2:      return new Color32(21, 93, 112, 255);     
            default:                    return new Color32(131, 30, 28, 255);     
        }
    }

    static public Color GetFestivalBigIconColor(MB_LAND_TILE eTile)
    {
        // ID_0 falls through to ID_1, so both return the same cream color, which ID_8 and unlisted
        // tiles also return.
        switch (eTile)
        {
            case MB_LAND_TILE.ID_0:     
            case MB_LAND_TILE.ID_1:     return new Color32(238, 235, 212, 255);
            case MB_LAND_TILE.ID_2:     return new Color32(234, 86, 86, 255);
            case MB_LAND_TILE.ID_3:     return new Color32(83, 138, 203, 255);
            case MB_LAND_TILE.ID_4:     return new Color32(240, 182, 108, 255);
            case MB_LAND_TILE.ID_5:     return new Color32(171, 99, 166, 255);
            case MB_LAND_TILE.ID_6:     return new Color32(238, 123, 201, 255);
            case MB_LAND_TILE.ID_7:     return new Color32(84, 171, 244, 255);
            case MB_LAND_TILE.ID_8:     return new Color32(238, 235, 212, 255);
            default:                    return new Color32(238, 235, 212, 255);
        }
    }

    static public Color GetFestivalSmallIconColor(MB_LAND_TILE eTile)
    {
        // The small icon uses lighter counterparts of the big icon colors, with the same grouping
        // of ID_0, ID_1, ID_8 and the default.
        switch (eTile)
        {
            case MB_LAND_TILE.ID_0:
            case MB_LAND_TILE.ID_1: return new Color32(255, 243, 225, 255);
            case MB_LAND_TILE.ID_2: return new Color32(255, 150, 150, 255);
            case MB_LAND_TILE.ID_3: return new Color32(154, 196, 255, 255);
            case MB_LAND_TILE.ID_4: return new Color32(255, 231, 98, 255);
            case MB_LAND_TILE.ID_5: return new Color32(230, 166, 231, 255);
            case MB_LAND_TILE.ID_6: return new Color32(255, 169, 228, 255);
            case MB_LAND_TILE.ID_7: return new Color32(146, 235, 248, 255);
            case MB_LAND_TILE.ID_8: return new Color32(255, 243, 225, 255);
            default: return new Color32(255, 243, 225, 255);
        }
    }
    /// <summary>
    /// GetFestivalNationNameColor and GetFestivalNationNameDarkColor take no argument, so a
    /// festival nation name gets one fixed color however the position or team lookups resolve.
    /// </summary>
    static public Color GetFestivalNationNameColor()
    {
        return new Color32(74, 136, 51, 255);
    }
    static public Color GetLandNameColor(int userInfoIndex)
    {
        // Each position color here has a darker partner in GetLandNameDarkColor under the same
        // case number.
        switch (GetWaitPosition(userInfoIndex))
        {
            case 1: return new Color32(50, 81, 109, 255);
            case 2: return new Color32(128, 89, 63, 255);
            case 3: return new Color32(97, 61, 110, 255);
            case 4: return new Color32(119, 64, 85, 255);
            case 5: return new Color32(50, 91, 113, 255);
            default: return new Color32(115, 57, 54, 255);
        }
    }
    static public Color GetLandNameColor(MB_TEAM eTeam)
    {
        // The team overload reuses the position colors for TEAM_B_1 (position 1), TEAM_A_2
        // (position 4) and TEAM_B_2 (position 5), with TEAM_A_1 taking the default.
        switch (eTeam)
        {
            case MB_TEAM.TEAM_B_1:      return new Color32(50, 81, 109, 255);
            case MB_TEAM.TEAM_A_2:      return new Color32(119, 64, 85, 255);
            case MB_TEAM.TEAM_B_2:      return new Color32(50, 91, 113, 255);
            default:                    return new Color32(115, 57, 54, 255);
        }
    }
    static public Color GetFestivalNationNameDarkColor()
    {
        return new Color32(81, 69, 11, 255);
    }
    static public Color GetLandNameDarkColor(int userInfoIndex)
    {
        // The dark colors follow the same position layout as GetLandNameColor, so a label and its
        // dark partner are always picked by the same key.
        switch (GetWaitPosition(userInfoIndex))
        {
            case 1: return new Color32(17, 27, 36, 255);
            case 2: return new Color32(48, 31, 19, 255);
            case 3: return new Color32(33, 20, 37, 255);
            case 4: return new Color32(40, 21, 29, 255);
            case 5: return new Color32(19, 36, 44, 255);
            default: return new Color32(46, 22, 20, 255);
        }
    }
    static public Color GetLandNameDarkColor(MB_TEAM eTeam)
    {
        // Same team mapping as GetLandNameColor(MB_TEAM), using the dark values.
        switch (eTeam)
        {
            case MB_TEAM.TEAM_B_1:      return new Color32(17, 27, 36, 255);
            case MB_TEAM.TEAM_A_2:      return new Color32(40, 21, 29, 255);
            case MB_TEAM.TEAM_B_2:      return new Color32(19, 36, 44, 255);
            default:                    return new Color32(46, 22, 20, 255);
        }
    }
    static public Color GetChessmanTextureColor(int order)
    {
        // Orders 0 and 1 share a red (255/255 is exactly 1.0); orders above 6 or below 0 get
        // white, and every color is opaque.
        switch (order)
        {
            case 0:
            case 1: return new Color(255.0f / 255.0f, 47.0f / 255.0f, 34.0f / 255.0f);
            case 2: return new Color(0.0f, 0.0f, 1.0f);
            case 3: return new Color(1.0f, 1.0f, 0.0f);
            case 4: return new Color(1.0f, 0.0f, 1.0f);
            case 5: return new Color(0.0f, 1.0f, 1.0f);
            case 6: return new Color(1.0f, 0.0f, 0.7f);
            default: return Color.white;
        }
    }

    /// <summary>
    /// 오브젝트의 부모를 다른 오브젝트로 변경함 로컬트랜스폼 값을 변경전의 부모의 값으로 하기 때문에 트랜스폼값이 따로 변하지않음
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="targetObj"></param>
    static public void SetChangeParentOrigTransform(GameObject parent, GameObject targetObj)
    {
        // The local values are read before the parent changes because assigning transform.parent
        // keeps the world pose by rewriting the local values; putting the saved values back makes
        // the object sit at its old offset under the new parent.
        Vector3 _pos = targetObj.transform.localPosition;
        Vector3 _scale = targetObj.transform.localScale;
        Quaternion _qut = targetObj.transform.localRotation;

        // With a null parent nothing is reparented and no layer changes, so restoring the saved
        // local values leaves the object as it was.
        if (parent != null)
        {
            // The layer of the whole hierarchy is set to the new parent's layer before
            // reparenting, so every child ends up on the parent's layer.
            MBUtil.SetLayerIncludeChild(targetObj, parent.layer);

            targetObj.transform.parent = parent.transform;
        }
        targetObj.transform.localPosition = _pos;
        targetObj.transform.localScale = _scale;
        targetObj.transform.localRotation = _qut;
    }

    /// <summary>
    /// Shuffles the list in place by walking from the end and swapping each slot with a random slot
    /// at or before it. For a count of 3: first k is drawn from 0 to 2 and swapped with index 2,
    /// then k from 0 to 1 swapped with index 1. Lists of zero or one element are left unchanged.
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
    {
        int n = list.Count;
        // A new System.Random is created on every call rather than shared between calls.
        System.Random rng = new System.Random();
        while (n > 1)
        {
            // Next(0, n) already returns a value from 0 to n-1, so k is always a valid index into
            // the unshuffled part of the list.
            int k = (rng.Next(0, n) % n);
            // Decrementing before the swap makes n the index of the last unshuffled slot, which
            // becomes final once the swap is done.
            n--;
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    static public void DestroyImmediateObject(GameObject gameObject)
    {
        // Unity's overloaded == also treats an already destroyed object as null, so a second call
        // on the same object returns here.
        if (gameObject == null)
            return;

        // DestroyImmediate removes the object at once, unlike DestroyObject below, which leaves it
        // in place until Unity processes destruction later in the frame.
        Object.DestroyImmediate(gameObject);

        gameObject = null;
    }

    static public void DestroyObject(GameObject gameObject)
    {
        // The same null check as in DestroyImmediateObject, so a missing or already destroyed
        // object is skipped without error.
        if (gameObject == null)
            return;

        // Object.Destroy defers the removal, so the object and its components can still be reached
        // in code for the rest of the current frame.
        Object.Destroy(gameObject);

        gameObject = null;
    }

    /// <summary>
    /// 게임오브젝트의 트랜스폼값, 부모관계를 변경함
    /// </summary>
    /// <param name="srcObject"></param>
    /// <param name="destObject"></param>
    static public void SwapGameObject(GameObject srcObject, GameObject destObject)
    {
        // The source's local values and parent are saved first because the next block overwrites
        // them with the destination's values.
        Vector3 tempPosition = srcObject.transform.localPosition;
        Vector3 tempScale = srcObject.transform.localScale;
        Quaternion tempRotation = srcObject.transform.localRotation;

        Transform tempParent = srcObject.transform.parent;

        // Each object's parent is set before its local values, so the copied position, scale and
        // rotation are applied relative to the new parent. If both objects share a parent, only
        // their local values change places.
        srcObject.transform.parent = destObject.transform.parent;
        srcObject.transform.localPosition = destObject.transform.localPosition;
        srcObject.transform.localScale = destObject.transform.localScale;
        srcObject.transform.localRotation = destObject.transform.localRotation;

        // The destination receives the saved source values rather than reading srcObject, which by
        // now already holds the destination's values.
        destObject.transform.parent = tempParent;
        destObject.transform.localPosition = tempPosition;
        destObject.transform.localScale = tempScale;
        destObject.transform.localRotation = tempRotation;
    }

    static public void SpriteChange(GameObject obj, string name)
    {
        // A GameObject without a UISprite component is left unchanged instead of raising an error.
        UISprite uiSprite = obj.GetComponent<UISprite>();

        if (uiSprite == null)
            return;

        uiSprite.spriteName = name;
    }
}

/*
 * Fills in one player's entry in the order-selection display. It sets a background sprite in the
 * player's team color in team play, or in the personal color otherwise. It shows the name in white
 * with an outline in the given color, shows the landmark use and total counts as used and
 * "/total", and then makes the frame visible.
 */
using UnityEngine;

public class MBOrderSelectUserFrame : MonoBehaviour {
    public UISprite nameBg;
    public UILabel nameText;
    public Transform movePath;
    public UILabel m_usem_nLandMarkUseCnt;
    public UILabel m_nLandMarkTotalCnt;

    public void SetUpColorBright( float bright ) {
        // Multiplies the RGB channels in place, so repeated calls compound; the three-channel
        // Color constructor resets alpha to 1.
        nameBg.color = new Color( nameBg.color.r * bright, nameBg.color.g * bright, nameBg.color.b * bright );

        nameText.color = new Color( nameText.color.r * bright, nameText.color.g * bright, nameText.color.b * bright );
        nameText.effectColor = new Color( nameText.effectColor.r * bright, nameText.effectColor.g * bright, nameText.effectColor.b * bright );
    }

    public void SetUpFrame( Color color, string name, MBChessMan curChessman, float alpha = 1.0f ) {

        string bg = "img_cha_select_1_";
        if ( MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM ) {
            bg = string.Format( "{0}{1}", bg, MBUtil.GetUserTeamColorName( curChessman.e_Team ) );
        } else {
            bg = string.Format( "{0}{1}", bg, MBUtil.GetUserColorName( curChessman.nUserInfoIndex ) );
        }

        nameBg.spriteName = bg;
        nameText.text = name;
        MBNGUIUtil.SetTextColor( nameText.gameObject, Color.white );
        MBNGUIUtil.SetOutlineColor( nameText.gameObject, color );

        if ( m_usem_nLandMarkUseCnt != null ) {
            m_usem_nLandMarkUseCnt.text = curChessman.m_nLandMarkUseCnt.ToString();
        }

        if ( m_nLandMarkTotalCnt != null ) {
            // A leading slash is added, for example "/3", so the total reads after the use count.
            m_nLandMarkTotalCnt.text = string.Format( "/{0}", curChessman.m_nLandMarkTotalCnt.ToString() );
        }

        gameObject.SetActive( true );
    }
}

/*
 * Shows a card in a roulette result frame, built on MBCardFrame2. SetCard fills the base card,
 * picks a building image number from the given chessman order or else the current player's
 * chessman, and loads the matching texture. It then sets the price, grade, buff and level/multi
 * tags. SetBackImg shows a gold card back, and BuffEffect plays a buff animation with an effect
 * prefab that OnDisable removes.
 */
using UnityEngine;

public class MBRouletteFrame : MBCardFrame2 {

	GameObject m_buffEff;

	private MBRouletteFrame() : base()
	{

	}

	public void SetCard(MBInfoCard infoCard, int depth = 20, bool showExp = false, MB_CardFrame_Type cardType = MB_CardFrame_Type.NULL, double dPrice = 0, MB_CHESSMAN e_order = MB_CHESSMAN.NULL
		, bool levelVisible = false, bool isGray = false
		)
	{
		base.SetCard(infoCard, depth, showExp);

		int nBuildingNum = 0;
		// With no order given, the current chessman is used; if there is none, the image number
		// stays 0.
		if (e_order == MB_CHESSMAN.NULL)
		{
			if (MBGamePlayManager.Instance().GetCurrentChessMan() != null)
			{
				nBuildingNum = MBUtil.GetBuildingImageNumFromChessman(MBChessManManager.Instance().GetChessManByOrder(MBGamePlayManager.Instance().GetCurrentChessMan().e_Order));
			}
		}
		else
		{
			nBuildingNum = MBUtil.GetBuildingImageNumFromChessman(MBChessManManager.Instance().GetChessManByOrder(e_order));
		}

		if(infoCard.GetCard().GetCardType() == MBCard.CARD_TYPE.CARD_TYPE_BUILDING)
		{
			MBUtil.LoadCardImgTextureBundleOrPath(m_texBuilding, infoCard.GetCard().GetCardImgType(nBuildingNum), MBResConst.sprites_building);
		}
		else
		{
			// isGray affects only non-building cards, forcing image number 0 for both the texture
			// name and its path.
			nBuildingNum = isGray ? 0 : nBuildingNum;
			MBUtil.LoadCardImgTextureBundleOrPath(m_texBuilding, infoCard.GetCard().GetCardImgType(nBuildingNum),
				string.Format(MBResConst.sprites_player, nBuildingNum));
		}

		if (cardType == MB_CardFrame_Type.LAND_CARD)
		{
			// Land cards lose their root panel and the Rigidbody on m_root.
			Destroy(m_rootPanel);
			Destroy(this.m_root.GetComponent<Rigidbody>());
		}

		// Land cards always get a price label, even a formatted zero price.
		if(dPrice != 0 || cardType == MB_CardFrame_Type.LAND_CARD)
		{
			m_lbPrice.text = MBUtil.GetMoneyStringTwoLayer(dPrice);
		}

		bool isDefaultBuilding = MBUtil.IsDefaultBuilding(infoCard.m_objCard);

		// 기본 땅이면 등급일 나오면 안되서 AddCard에서 등급이 
		if ((int)infoCard.GetCard().m_imgType == (int)MBCard.CARD_IMGTYPE.NORMAL)
		{
			m_lbGrade.gameObject.SetActive(!isDefaultBuilding);
			m_lbShadowGrade.gameObject.SetActive(!isDefaultBuilding);
			m_sprGrade.gameObject.SetActive(!isDefaultBuilding);
		}
		else
		{
			m_lbGrade.gameObject.SetActive(false);
			m_lbShadowGrade.gameObject.SetActive(false);
			m_sprGrade.gameObject.SetActive(false);
		}

		m_objBuff.gameObject.SetActive(false);

		m_lbLevel.gameObject.SetActive(levelVisible);
		// A visible level sits left-pivoted at x=-360; a hidden one is reset to the origin with a
		// right pivot.
		m_lbLevel.transform.localPosition = levelVisible ? new Vector3(-360f, 0, 0) : Vector3.zero;
		m_lbLevel.rawPivot = levelVisible ? UIWidget.Pivot.Left : UIWidget.Pivot.Right;
		if(levelVisible)
			SetMultyTag(infoCard.m_nMultyCount);
		else
			SetMultyTag(infoCard.m_nMultyCount, false);
	}

	public void SetBackImg(bool bActive, bool bSlotResult = false)
	{
		// If the back container is unassigned, an error is logged and the child "InfoOver" is
		// looked up instead.
		if(m_objCardBack == null)
		{
			Debug.LogError("m_objCardBack Null");
			m_objCardBack = this.transform.Find("InfoOver").gameObject;
		}

		// Every back child is hidden first, so only the card back texture is re-enabled.
		for(int i=0; i<m_objCardBack.transform.childCount; ++i)
		{
			m_objCardBack.transform.GetChild(i).gameObject.SetActive(false);
		}

		GameObject objBack = m_objCardBack.transform.Find("Card Back Texture").gameObject;
		objBack.SetActive(true);

		UITexture texBack = objBack.GetComponent<UITexture>();
		UISprite sprBack = objBack.GetComponent<UISprite>();
		// The sprite is turned off so the loaded texture is the only back image drawn.
		sprBack.enabled = false;

			string strName = "gold";
			MBUtil.LoadCardImgTextureBundleOrPath(texBack, strName, MBResConst.sprites_card);

			texBack.enabled = true;

		// bActive false hides both the texture and its container.
		objBack.SetActive(bActive);
		m_objCardBack.SetActive(bActive);
	}

	public void ChanceFlip()
	{

	}
	public void BuffEffect()
	{
        Animator anim = gameObject.transform.GetComponent<Animator>();
        anim.enabled = true;
        anim.Play("100_Card_Move");
        MBSoundManager.Instance().PlayOneEffect("100buy_popup");

        // The buff state is applied half a second after the animation starts.
        MBGlobal.Instance().DelayFunc(0.5f, () => {
            SetCardBuff(true);
        });

        //bulid 프리팹
        if (m_buffEff != null)
        {
            DestroyImmediate(m_buffEff);
        }
        m_buffEff = MBUtil.LoadPrefabInitTransform(MBResConst.BUNDLE_INGAME_PATH+"100_Create_FX", this.Root.gameObject);
        m_buffEff.transform.localPosition = new Vector3(-131.96f, -12f, 1f);

        MeshRenderer reflection = m_buffEff.transform.Find("Card_In_Reflection").GetComponent<MeshRenderer>();
        MeshRenderer highlight = m_buffEff.transform.Find("Card_Glow_Highlight").GetComponent<MeshRenderer>();
        // The reflection renders above the highlight, with sorting order 2 over 0.
        reflection.sortingOrder = 2;
        highlight.sortingOrder = 0;
    }
    private void OnDisable()
    {
        if (m_buffEff != null)
        {
            DestroyImmediate(m_buffEff);
        }
    }
}

/*
 * Fills a card frame's widgets from an MBInfoCard, touching each widget only when it is assigned.
 * SetCardImage is the main entry. It skips reloading an image whose name is unchanged and ends by
 * restoring the nation-matched look, so a dimmed card needs SetNationMatched(false) after it. The
 * main-menu variant fills the frame the same way, then copies colours and sprite names from a
 * template frame.
 */
using UnityEngine;

public class MBBDCardFrame : MonoBehaviour
{
	public MB_CARD_GRADE grade;

	public UIAtlas atlasCardUi;
	public UIAtlas atlasSkill;
	public UITexture texImage;
	public GameObject objLevelMax;
	public UILabel labelLevel;
	public UILabel labelName;
	public UILabel labelNameNoNation;
	public UILabel labelPrice;

	public UISprite spriteNation;
	public UISlider sliderExp;
	public MBGrid gridSkill;

	public GameObject gridSkill2;

	public GameObject objCrown;
	public UIButton btnX;
	public UISprite spriteBar;
	public UISprite spriteFrame;
	public UISprite spriteGradeBG;
	public UILabel labelGrade;

	public UISprite spriteTopBar;
	public UISprite spriteTopLight;
	public UISprite spriteDownBar;

	public UISprite nationImage;

	public MBGrid skillIconGrid;
	public MBGrid skillSlotGrid;

	public GameObject objParts;
	public UILabel labelPartsCount;
	public UILabel labelPartsMaxCount;

	/// <summary>
	/// Image name last applied to texImage; SetCardImage reloads only when the requested name
	/// differs from it.
	/// </summary>
	public string buildingSpriteName;

	// 버프 어시스트 내 최적화 처리를 위한 메소드. 다른 곳에서 쓰지 말 것.
	public void SetCardImageOptimizeForMainMenu(MBInfoCard srcInfoCard, bool isLarge,
		bool isShowXBtn = false, MBBDCardFrame optimizedFrame = null, bool applyCardImage = true,
		MB_DECK_SORT_TYPE sortType = MB_DECK_SORT_TYPE.NULL, bool applyTotalPrice = false)
	{
		// optimizedFrame is read without a null check, so callers must pass one; each widget takes
		// the template's colour (some also its sprite name or text) only when both frames have
		// that widget.
		this.SetCardImage(srcInfoCard, isLarge, isShowXBtn, applyCardImage, sortType, applyTotalPrice);

		if (labelName != null && optimizedFrame.labelName != null)
		{
			labelName.color = optimizedFrame.labelName.color;
		}
		if (labelNameNoNation != null && optimizedFrame.labelName != null)
		{
			labelNameNoNation.color = optimizedFrame.labelName.color;
		}

		if (spriteBar != null && optimizedFrame.spriteBar != null)
		{
			spriteBar.color = optimizedFrame.spriteBar.color;
			spriteBar.spriteName = optimizedFrame.spriteBar.spriteName;
		}

		if (spriteFrame != null && optimizedFrame.spriteFrame != null)
		{
			spriteFrame.color = optimizedFrame.spriteFrame.color;
			spriteFrame.spriteName = optimizedFrame.spriteFrame.spriteName;
		}

		if (spriteGradeBG != null && optimizedFrame.spriteGradeBG != null)
		{
			spriteGradeBG.color = optimizedFrame.spriteGradeBG.color;
		}

		if (spriteTopBar != null && optimizedFrame.spriteTopBar != null)
		{
			spriteTopBar.color = optimizedFrame.spriteTopBar.color;
		}

		if (spriteTopLight != null && optimizedFrame.spriteTopLight != null)
		{
			spriteTopLight.color = optimizedFrame.spriteTopLight.color;
		}

		if (spriteDownBar != null && optimizedFrame.spriteDownBar != null)
		{
			spriteDownBar.color = optimizedFrame.spriteDownBar.color;
		}

		if (labelGrade != null && optimizedFrame.labelGrade != null)
		{
			labelGrade.color = optimizedFrame.labelGrade.color;
			labelGrade.text = optimizedFrame.labelGrade.text;
		}
	}

	public void SetCardImage(MBInfoCard srcInfoCard, bool isLarge,
		bool isShowXBtn = false, bool applyCardImage = true, MB_DECK_SORT_TYPE sortType = MB_DECK_SORT_TYPE.NULL, bool applyTotalPrice = false,
		MB_CHESSMAN eChessMan = MB_CHESSMAN.MAX)
	{
		// A null card or null card data returns early, leaving every widget as it was.
		if (srcInfoCard == null)
		{
			return;
		}

		MBCard cardInfo = srcInfoCard.GetCard();
		if (cardInfo == null)
		{
			return;
		}

		if (objLevelMax != null)
		{
			objLevelMax.SetActive(srcInfoCard.IsLevelMax());
		}

		if (labelLevel != null)
		{
			if (isLarge == true)
			{
				// m_nLevel is zero-based: 4 shows as "5" on large frames and "Lv.5" on small ones,
				// where a max-level card shows "Lv.MAX" with a gradient instead.
				labelLevel.text = (srcInfoCard.m_nLevel + 1).ToString();
			}
			else
			{
				if (srcInfoCard.IsLevelMax() == true)
				{
					labelLevel.text = "Lv.MAX";
					labelLevel.applyGradient = true;
					labelLevel.gradientBottom = MBConstUI.buildingMaxLevelLabel_gradientBottom;
					labelLevel.gradientTop = MBConstUI.buildingMaxLevelLabel_gradientTop;
				}
				else
				{
					labelLevel.text = "Lv." + (srcInfoCard.m_nLevel + 1).ToString();
					labelLevel.applyGradient = false;
					labelLevel.color = MBConstUI.buildingLevelLabel_color;
				}
			}

			// Material and parts cards hide the level.
			labelLevel.enabled = (cardInfo.m_isMaterial || srcInfoCard.isPartsCard) ? false : true;
		}

		// Both name labels get the text, and below only one stays visible: labelNameNoNation when
		// m_objNation is null or NO_NATION, otherwise labelName.
		if (labelName != null)
		{
			labelName.text = cardInfo.StrName;
		}

		if (labelNameNoNation != null)
		{
			labelNameNoNation.text = cardInfo.StrName;
		}

		// 국가가 없는 건물은 국가 표기 변경.
		if (cardInfo.m_objNation == null || cardInfo.m_objNation.m_eNation == MB_NATION.NO_NATION)
		{
			if (labelName != null)
			{
				labelName.gameObject.SetActive(false);
			}

			if (labelNameNoNation != null)
			{
				labelNameNoNation.gameObject.SetActive(true);
			}
		}
		else
		{
			if (labelName != null)
			{
				labelName.gameObject.SetActive(true);
			}

			if (labelNameNoNation != null)
			{
				labelNameNoNation.gameObject.SetActive(false);
			}
		}

		if (labelPrice != null)
		{
			labelPrice.text = MBUtil.GetMoneyStringTwoLayer(srcInfoCard.GetPriceValue(cardInfo));
			labelPrice.enabled = (cardInfo.m_isMaterial == true) ? false : true;
		}

		if (texImage != null && applyCardImage == true)
		{
			// Index 0 unless a chessman is given, MAX meaning none; the index picks the image
			// variant and, for player cards, the sprite path.
			int NationArrayIndex = 0;
			if (eChessMan != MB_CHESSMAN.MAX)
			{
				NationArrayIndex = MBUtil.GetBuildingImageNumFromChessman(MBChessManManager.Instance().GetChessManByOrder(eChessMan));
			}

			if (buildingSpriteName.Equals(cardInfo.GetCardImgType(NationArrayIndex)) == false)
			{
			    // Card type 0 loads from the building sprite path; any other type from the player
			    // path formatted with the index.
			    if (cardInfo.GetCardType() == 0)
				{
					MBUtil.LoadCardImgTextureBundleOrPath(texImage, cardInfo.GetCardImgType(NationArrayIndex), MBResConst.sprites_building);
				}
				else
				{
					MBUtil.LoadCardImgTextureBundleOrPath(texImage, cardInfo.GetCardImgType(NationArrayIndex), string.Format(MBResConst.sprites_player, NationArrayIndex));
				}
			}

			buildingSpriteName = cardInfo.GetCardImgType(NationArrayIndex);
		}

		// Type 1 cards hide the grade background and label.
		if (cardInfo.GetCardType() == 1)
		{
			spriteGradeBG.gameObject.SetActive(false);
			labelGrade.gameObject.SetActive(false);
		}

		if(spriteNation != null)
		{
			if(cardInfo.m_objNation != null)
			{
				spriteNation.spriteName = cardInfo.m_objNation.GetSpriteName();
			}
			else
			{
				spriteNation.spriteName = null;
			}
		}

		if (sliderExp != null)
		{
			float nextExp = srcInfoCard.GetExpToNextLv();
			float curExp = srcInfoCard.m_nExp - srcInfoCard.GetExpCurentLv();
			// Progress within the current level, clamped to 0..1: m_nExp 150, level start 100 and
			// 200 to the next gives 50 / 200 = 0.25.
			sliderExp.value = Mathf.Max(0f, Mathf.Min(1f, (float) curExp / (float) nextExp));
		}

		if (gridSkill != null)
		{
			int maxSkillCount = srcInfoCard.GetSkillNumber();
			for (int i = 0; i < gridSkill.Elements.Count; i++)
			{
				UISprite spr = gridSkill.Elements[i].gameObject.GetComponent<UISprite>();
				// Elements below m_nSlotNum show; the first GetSkillNumber() of them get skill
				// icons from the skill atlas, the rest an empty slot sprite, and later elements
				// hide. With 3 slots and 1 skill that is one icon and two empties.
				if (srcInfoCard.m_nSlotNum > i)
				{
					spr.gameObject.SetActive(true);
					if (i < maxSkillCount)
					{
						spr.atlas = atlasSkill;
						spr.spriteName = "skill_" + srcInfoCard.m_cardSkill[i].m_nSkill.ToString();
					}
					else
					{
						spr.atlas = atlasCardUi;
						spr.spriteName = "Skill_bg_001";
					}
				}
				else
				{
					spr.gameObject.SetActive(false);
				}

			}
		}

		if (objCrown != null)
		{
			// The crown shows only for the grade equal to MBCard.s_OpenGradeMax - 1.
			objCrown.SetActive(cardInfo.m_eGrade == (MB_CARD_GRADE) (int) (MBCard.s_OpenGradeMax - 1));
		}

		if (btnX != null)
		{
			btnX.gameObject.SetActive(isShowXBtn);
		}
		if (nationImage != null)
		{
			if(srcInfoCard.GetCard() != null && srcInfoCard.GetCard().m_objNation != null)
			{
				nationImage.spriteName = srcInfoCard.GetCard().m_objNation.GetSpriteName();
			}
			else
			{
				nationImage.spriteName = null;			
			}
		}
		if (skillIconGrid != null)
		{
			int skillCount = srcInfoCard.GetSkillNumber();
			// Unlike gridSkill this ignores slot count: only the first GetSkillNumber() elements
			// show icons.
			for (int i = 0; i < skillIconGrid.Elements.Count; i++)
			{
				if (i < skillCount)
				{
					UISprite spr = skillIconGrid.Elements[i].gameObject.GetComponent<UISprite>();
					spr.spriteName = "skill_" + srcInfoCard.m_cardSkill[i].m_nSkill.ToString();
					
					skillIconGrid.Elements[i].gameObject.SetActive(true);
				}
				else
				{
					skillIconGrid.Elements[i].gameObject.SetActive(false);
				}
			}
		}
		if (skillSlotGrid != null)
		{
			for (int i = 0; i < skillSlotGrid.Elements.Count; i++)
			{
				if (i < srcInfoCard.m_nSlotNum)
				{
					skillSlotGrid.Elements[i].gameObject.SetActive(true);
				}
				else
				{
					skillSlotGrid.Elements[i].gameObject.SetActive(false);
				}
			}
		}

		// Parts cards show count and "/max", e.g. "3" and "/10"; other cards hide the parts group.
		if (srcInfoCard.isPartsCard)
		{
			if (objParts != null)
			{
				objParts.SetActive(true);
			}

			if (labelPartsCount != null)
			{
				labelPartsCount.text = srcInfoCard.partsCount.ToString();
			}

			if (labelPartsMaxCount != null)
			{
				labelPartsMaxCount.text = "/" + srcInfoCard.partsMaxCount.ToString();
			}
		}
		else
		{
			if (objParts != null)
			{
				objParts.SetActive(false);
			}
		}

		// Restores the matched look on every successful fill.
		SetNationMatched(true);
	}

	/// <summary>
	/// true sets the matched shader and a full-colour nation sprite; false sets the unmatched
	/// shader, a grey nation sprite and a half-grey "card_1" frame. Shaders change only when
	/// configured, and true leaves spriteFrame untouched.
	/// </summary>
	public void SetNationMatched(bool value)
	{
		if (texImage != null)
		{
			if (value == true)
			{
				if (MBGlobal.Instance().config.configBuilding.shaderNationMatched != null)
				{
					texImage.shader = MBGlobal.Instance().config.configBuilding.shaderNationMatched;
				}
			}
			else
			{
				if (MBGlobal.Instance().config.configBuilding.shaderNationUnmatched != null)
				{
					texImage.shader = MBGlobal.Instance().config.configBuilding.shaderNationUnmatched;
				}
			}
		}

		if (spriteNation != null && spriteNation.mainTexture != null)
		{
			spriteNation.GrayScale(!value);
		}

		if (spriteFrame != null && spriteFrame.mainTexture != null)
		{
			if (value == false)
			{
				spriteFrame.spriteName = "card_1";
				spriteFrame.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
		}
	}

	public void VisiblePartsInfo(bool value)
	{
		if (objParts != null)
		{
			objParts.SetActive(value);
		}
	}

	/// <summary>
	/// Writes the parts labels in the same "count" and "/max" form as SetCardImage without
	/// refreshing the rest of the frame.
	/// </summary>
	public void SetPartsCount(int count, int maxCount)
	{
		if (labelPartsCount != null)
		{
			labelPartsCount.text = count.ToString();
		}

		if (labelPartsMaxCount != null)
		{
			labelPartsMaxCount.text = "/" + maxCount.ToString();
		}
	}
}

/*
 * Static helpers that push game data into UI objects and scene hierarchies: they recolor mesh
 * vertices, tint sprites, map stat enums to localized text, download a texture from a URL, toggle
 * tweens and layers across a hierarchy, reparent objects and fill card views. The recursive
 * helpers walk transform children depth first. Some helpers stop at objects tagged StaticLayer,
 * and SetTweenPlay stops at inactive objects. The largest path is SetCardImg. It first copies
 * sprite and label styling from a grade frame template onto a card front, matching MBUIBinder slot
 * numbers. It then fills name, art, experience bars, skills, price, slots and grade markers from
 * the card data. SetTextureFromUrl only takes effect when run as a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static partial class MBUtil
{
	/// <summary>
	/// Paints every vertex of the mesh with the same color. In Unity, reading mFilter.mesh gives
	/// this filter its own mesh instance, so the shared asset is left unchanged.
	/// </summary>
	public static void ChangeMeshColor(MeshFilter mFilter, Color tarColor)
	{
		if (mFilter == null || mFilter.mesh == null)
		{
			return;
		}
		Color[] colors = mFilter.mesh.colors;
		// A mesh without vertex colors returns an empty array, so one entry per vertex is created
		// first. The loop below then sets tarColor on every vertex in either case.
		if (colors.Length == 0)
		{
			colors = new Color[mFilter.mesh.vertices.Length];
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = Color.white;
			}
		}
		for (int j = 0; j < colors.Length; j++)
		{
			colors[j] = tarColor;
		}
		// Mesh.colors hands out a copy, so the new colors only take effect once the array is
		// assigned back.
		mFilter.mesh.colors = colors;
	}

	/// <summary>
	/// A UISprite on the object itself takes the color directly. Any other object is handed to
	/// MBWidgetUtil.SetColor.
	/// </summary>
	public static void SetColor(GameObject obj, Color color)
	{
		UISprite component = obj.GetComponent<UISprite>();
		if (component != null)
		{
			component.color = color;
		}
		else
		{
			MBWidgetUtil.SetColor(obj, color);
		}
	}

	/// <summary>
	/// Maps a stat to its display name through one of three tables, chosen by statType. PLAYER
	/// covers the first fifteen stats and gives null for SKILL_15 to SKILL_18. FRIENDS uses the
	/// char_stat_name texts and also covers the four SKILL stats. Any other type uses player names
	/// for the first fifteen and friend names for the SKILL stats. NULL and unlisted stats give
	/// null, so callers must handle a null string.
	/// </summary>
	public static string GetStatText(MB_STAT eStat, MB_STAT_TYPE statType)
	{
		if (statType == MB_STAT_TYPE.PLAYER)
		{
			switch (eStat)
			{
			// NULL is listed on its own but yields the same null as the default branch.
			case MB_STAT.NULL:
				return null;
			case MB_STAT.DICE_CONTROL:
				return MBText.stat_name_1;
			case MB_STAT.CONSTRUCTION_PROBABILITY:
				return MBText.stat_name_2;
			case MB_STAT.TAX_SALE:
				return MBText.stat_name_3;
			case MB_STAT.TRANSFER_SALE:
				return MBText.stat_name_4;
			case MB_STAT.JAIL_ESCAPE_SALE:
				return MBText.stat_name_5;
			case MB_STAT.PASSAGE_SALE:
				return MBText.stat_name_6;
			case MB_STAT.DONATION_SALE:
				return MBText.stat_name_7;
			case MB_STAT.PURCHASE_COST_DISCOUNT:
				return MBText.stat_name_8;
			case MB_STAT.EXP_BONUS:
				return MBText.stat_name_9;
			case MB_STAT.JAIL_ESCAPE_TICKET:
				return MBText.stat_name_10;
			case MB_STAT.SALARY_BONUS:
				return MBText.stat_name_11;
			case MB_STAT.CON_BONUS:
				return MBText.stat_name_12;
			case MB_STAT.WORLD_TRAVEL_SALE:
				return MBText.stat_name_13;
			case MB_STAT.CONSTRUCTION_LANDMARK:
				return MBText.stat_name_14;
			case MB_STAT.INC_NATION_PASSAGE:
				return MBText.stat_name_15;
			default:
				return null;
			}
		}
		else if (statType == MB_STAT_TYPE.FRIENDS)
		{
			switch (eStat)
			{
			case MB_STAT.NULL:
				return null;
			case MB_STAT.DICE_CONTROL:
				return MBText.char_stat_name_1;
			case MB_STAT.CONSTRUCTION_PROBABILITY:
				return MBText.char_stat_name_2;
			case MB_STAT.TAX_SALE:
				return MBText.char_stat_name_3;
			case MB_STAT.TRANSFER_SALE:
				return MBText.char_stat_name_4;
			case MB_STAT.JAIL_ESCAPE_SALE:
				return MBText.char_stat_name_5;
			case MB_STAT.PASSAGE_SALE:
				return MBText.char_stat_name_6;
			case MB_STAT.DONATION_SALE:
				return MBText.char_stat_name_7;
			case MB_STAT.PURCHASE_COST_DISCOUNT:
				return MBText.char_stat_name_8;
			case MB_STAT.EXP_BONUS:
				return MBText.char_stat_name_9;
			case MB_STAT.JAIL_ESCAPE_TICKET:
				return MBText.char_stat_name_10;
			case MB_STAT.SALARY_BONUS:
				return MBText.char_stat_name_11;
			case MB_STAT.CON_BONUS:
				return MBText.char_stat_name_12;
			case MB_STAT.WORLD_TRAVEL_SALE:
				return MBText.char_stat_name_13;
			case MB_STAT.CONSTRUCTION_LANDMARK:
				return MBText.char_stat_name_14;
			case MB_STAT.INC_NATION_PASSAGE:
				return MBText.char_stat_name_15;
			// The SKILL stats continue the numbering: SKILL_15 maps to entry 16, and SKILL_18 maps
			// to entry 19.
			case MB_STAT.SKILL_15:
				return MBText.char_stat_name_16;
			case MB_STAT.SKILL_16:
				return MBText.char_stat_name_17;
			case MB_STAT.SKILL_17:
				return MBText.char_stat_name_18;
			case MB_STAT.SKILL_18:
				return MBText.char_stat_name_19;
			default:
				return null;
			}
		}
		else
		{
			// Fallback for any statType other than PLAYER and FRIENDS.
			switch (eStat)
			{
			case MB_STAT.NULL:
				return null;
			case MB_STAT.DICE_CONTROL:
				return MBText.stat_name_1;
			case MB_STAT.CONSTRUCTION_PROBABILITY:
				return MBText.stat_name_2;
			case MB_STAT.TAX_SALE:
				return MBText.stat_name_3;
			case MB_STAT.TRANSFER_SALE:
				return MBText.stat_name_4;
			case MB_STAT.JAIL_ESCAPE_SALE:
				return MBText.stat_name_5;
			case MB_STAT.PASSAGE_SALE:
				return MBText.stat_name_6;
			case MB_STAT.DONATION_SALE:
				return MBText.stat_name_7;
			case MB_STAT.PURCHASE_COST_DISCOUNT:
				return MBText.stat_name_8;
			case MB_STAT.EXP_BONUS:
				return MBText.stat_name_9;
			case MB_STAT.JAIL_ESCAPE_TICKET:
				return MBText.stat_name_10;
			case MB_STAT.SALARY_BONUS:
				return MBText.stat_name_11;
			case MB_STAT.CON_BONUS:
				return MBText.stat_name_12;
			case MB_STAT.WORLD_TRAVEL_SALE:
				return MBText.stat_name_13;
			case MB_STAT.CONSTRUCTION_LANDMARK:
				return MBText.stat_name_14;
			case MB_STAT.INC_NATION_PASSAGE:
				return MBText.stat_name_15;
			// Only this table mixes the two sources: SKILL_15 to SKILL_18 take char_stat_name_16
			// to char_stat_name_19.
			case MB_STAT.SKILL_15:
				return MBText.char_stat_name_16;
			case MB_STAT.SKILL_16:
				return MBText.char_stat_name_17;
			case MB_STAT.SKILL_17:
				return MBText.char_stat_name_18;
			case MB_STAT.SKILL_18:
				return MBText.char_stat_name_19;
			default:
				return null;
			}
		}
	}

	/// <summary>
	/// Same three-way mapping and the same stat coverage as GetStatText, but it returns the
	/// descriptive stat_substance texts. When a stat is added, the case lists of both methods need
	/// the same change.
	/// </summary>
	public static string GetStatContentText(MB_STAT eStat, MB_STAT_TYPE statType)
	{
		if (statType == MB_STAT_TYPE.PLAYER)
		{
			switch (eStat)
			{
			case MB_STAT.NULL:
				return null;
			case MB_STAT.DICE_CONTROL:
				return MBText.stat_substance_1;
			case MB_STAT.CONSTRUCTION_PROBABILITY:
				return MBText.stat_substance_2;
			case MB_STAT.TAX_SALE:
				return MBText.stat_substance_3;
			case MB_STAT.TRANSFER_SALE:
				return MBText.stat_substance_4;
			case MB_STAT.JAIL_ESCAPE_SALE:
				return MBText.stat_substance_5;
			case MB_STAT.PASSAGE_SALE:
				return MBText.stat_substance_6;
			case MB_STAT.DONATION_SALE:
				return MBText.stat_substance_7;
			case MB_STAT.PURCHASE_COST_DISCOUNT:
				return MBText.stat_substance_8;
			case MB_STAT.EXP_BONUS:
				return MBText.stat_substance_9;
			case MB_STAT.JAIL_ESCAPE_TICKET:
				return MBText.stat_substance_10;
			case MB_STAT.SALARY_BONUS:
				return MBText.stat_substance_11;
			case MB_STAT.CON_BONUS:
				return MBText.stat_substance_12;
			case MB_STAT.WORLD_TRAVEL_SALE:
				return MBText.stat_substance_13;
			case MB_STAT.CONSTRUCTION_LANDMARK:
				return MBText.stat_substance_14;
			case MB_STAT.INC_NATION_PASSAGE:
				return MBText.stat_substance_15;
			default:
				return null;
			}
		}
		else if (statType == MB_STAT_TYPE.FRIENDS)
		{
			switch (eStat)
			{
			case MB_STAT.NULL:
				return null;
			case MB_STAT.DICE_CONTROL:
				return MBText.char_stat_substance_1;
			case MB_STAT.CONSTRUCTION_PROBABILITY:
				return MBText.char_stat_substance_2;
			case MB_STAT.TAX_SALE:
				return MBText.char_stat_substance_3;
			case MB_STAT.TRANSFER_SALE:
				return MBText.char_stat_substance_4;
			case MB_STAT.JAIL_ESCAPE_SALE:
				return MBText.char_stat_substance_5;
			case MB_STAT.PASSAGE_SALE:
				return MBText.char_stat_substance_6;
			case MB_STAT.DONATION_SALE:
				return MBText.char_stat_substance_7;
			case MB_STAT.PURCHASE_COST_DISCOUNT:
				return MBText.char_stat_substance_8;
			case MB_STAT.EXP_BONUS:
				return MBText.char_stat_substance_9;
			case MB_STAT.JAIL_ESCAPE_TICKET:
				return MBText.char_stat_substance_10;
			case MB_STAT.SALARY_BONUS:
				return MBText.char_stat_substance_11;
			case MB_STAT.CON_BONUS:
				return MBText.char_stat_substance_12;
			case MB_STAT.WORLD_TRAVEL_SALE:
				return MBText.char_stat_substance_13;
			case MB_STAT.CONSTRUCTION_LANDMARK:
				return MBText.char_stat_substance_14;
			case MB_STAT.INC_NATION_PASSAGE:
				return MBText.char_stat_substance_15;
			// As in GetStatText, SKILL_15 maps to entry 16 and SKILL_18 to entry 19.
			case MB_STAT.SKILL_15:
				return MBText.char_stat_substance_16;
			case MB_STAT.SKILL_16:
				return MBText.char_stat_substance_17;
			case MB_STAT.SKILL_17:
				return MBText.char_stat_substance_18;
			case MB_STAT.SKILL_18:
				return MBText.char_stat_substance_19;
			default:
				return null;
			}
		}
		else
		{
			switch (eStat)
			{
			case MB_STAT.NULL:
				return null;
			case MB_STAT.DICE_CONTROL:
				return MBText.stat_substance_1;
			case MB_STAT.CONSTRUCTION_PROBABILITY:
				return MBText.stat_substance_2;
			case MB_STAT.TAX_SALE:
				return MBText.stat_substance_3;
			case MB_STAT.TRANSFER_SALE:
				return MBText.stat_substance_4;
			case MB_STAT.JAIL_ESCAPE_SALE:
				return MBText.stat_substance_5;
			case MB_STAT.PASSAGE_SALE:
				return MBText.stat_substance_6;
			case MB_STAT.DONATION_SALE:
				return MBText.stat_substance_7;
			case MB_STAT.PURCHASE_COST_DISCOUNT:
				return MBText.stat_substance_8;
			case MB_STAT.EXP_BONUS:
				return MBText.stat_substance_9;
			case MB_STAT.JAIL_ESCAPE_TICKET:
				return MBText.stat_substance_10;
			case MB_STAT.SALARY_BONUS:
				return MBText.stat_substance_11;
			case MB_STAT.CON_BONUS:
				return MBText.stat_substance_12;
			case MB_STAT.WORLD_TRAVEL_SALE:
				return MBText.stat_substance_13;
			case MB_STAT.CONSTRUCTION_LANDMARK:
				return MBText.stat_substance_14;
			case MB_STAT.INC_NATION_PASSAGE:
				return MBText.stat_substance_15;
			// The fallback table takes the friend descriptions for the four SKILL stats, matching
			// GetStatText.
			case MB_STAT.SKILL_15:
				return MBText.char_stat_substance_16;
			case MB_STAT.SKILL_16:
				return MBText.char_stat_substance_17;
			case MB_STAT.SKILL_17:
				return MBText.char_stat_substance_18;
			case MB_STAT.SKILL_18:
				return MBText.char_stat_substance_19;
			default:
				return null;
			}
		}
	}

	/// <summary>
	/// Does nothing unless started with StartCoroutine or iterated by hand. A null URL or a null
	/// target ends it at once, without a request.
	/// </summary>
	public static IEnumerator SetTextureFromUrl(UITexture textureSrc, int nWidth, int nHeight, TextureFormat formatSrc, string strUrl)
	{
		if (strUrl != null && textureSrc != null)
		{
			WWW www = new WWW(strUrl);
			// Suspends until the download finishes, whether or not it succeeds.
			yield return www;
			// A failed download leaves the target's current texture unchanged.
			// LoadImageIntoTexture resizes the new texture to the downloaded image, so nWidth and
			// nHeight only size it before loading.
			if (www.error == null)
			{
				Texture2D texture2D = new Texture2D(nWidth, nHeight, formatSrc, false);
				www.LoadImageIntoTexture(texture2D);
				textureSrc.mainTexture = texture2D;
			}
		}
		yield break;
	}

	/// <summary>
	/// Enables or disables every UITweener on the object and, recursively, on its children. An
	/// inactive object is skipped together with its whole subtree, so tweens under a hidden parent
	/// keep their current state.
	/// </summary>
	public static void SetTweenPlay(GameObject gameObject, bool bPlay)
	{
		if (gameObject == null || !gameObject.activeSelf)
		{
			return;
		}
		UITweener[] components = gameObject.GetComponents<UITweener>();
		foreach (UITweener uitweener in components)
		{
			uitweener.enabled = bPlay;
		}
		for (int j = 0; j < gameObject.transform.childCount; j++)
		{
			MBUtil.SetTweenPlay(gameObject.transform.GetChild(j).gameObject, bPlay);
		}
	}

	/// <summary>
	/// A target with no parent, such as a root object, is moved like any other target. A
	/// null parent throws at the assignment.
	/// </summary>
	public static void ChangeParent(GameObject parent, GameObject target, bool bChangeLayer = true)
	{
		if (target == null)
		{
			return;
		}
		// Returns early when target already sits under parent, so the layer change and the widget
		// refresh are not repeated. The parent null test comes first because a root object has no
		// parent GameObject to compare against.
		if (target.transform.parent != null && parent == target.transform.parent.gameObject)
		{
			return;
		}
		// Setting transform.parent keeps the world position, rotation and scale, and adjusts the
		// local values to match.
		target.transform.parent = parent.transform;
		if (bChangeLayer)
		{
			// The new parent's layer is pushed to the whole subtree, except at objects tagged
			// StaticLayer.
			MBUtil.SetLayerIncludeChild(target, parent.layer);
		}
		// Runs last, after both the hierarchy and the layers have changed.
		MBWidgetUtil.ParentHasChanged(target);
	}

	/// <summary>
	/// Writes the same text into every UILabel on the object and its descendants.
	/// GetComponentsInChildren without an argument skips inactive children.
	/// </summary>
	public static void SetTextMultiLabel(GameObject label, string str)
	{
		UILabel[] componentsInChildren = label.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].text = str;
		}
	}

	/// <summary>
	/// Only a UILabel on the object itself is updated. Labels on children are left alone, unlike in
	/// SetTextMultiLabel.
	/// </summary>
	public static void SetTextLabel(GameObject label, string str)
	{
		UILabel component = label.GetComponent<UILabel>();
		if (component != null)
		{
			component.text = str;
		}
	}

	/// <summary>
	/// Assigns nLayer to the object and all its descendants, depth first. An object tagged
	/// StaticLayer keeps its layer and ends the walk there, so its children keep theirs too.
	/// </summary>
	public static void SetLayerIncludeChild(GameObject objSrc, int nLayer)
	{
		if (objSrc == null || objSrc.CompareTag("StaticLayer"))
		{
			return;
		}
		objSrc.layer = nLayer;
		for (int i = 0; i < objSrc.transform.childCount; i++)
		{
			MBUtil.SetLayerIncludeChild(objSrc.transform.GetChild(i).gameObject, nLayer);
		}
	}

	/// <summary>
	/// Same as the overload above, but any child whose name contains exceptString is skipped along
	/// with its subtree. The name test applies only to children, so the starting object changes
	/// even if its own name matches. An empty exceptString matches every name, so only the starting
	/// object changes. exceptString must not be null once a child exists, since string.Contains
	/// throws on null.
	/// </summary>
	public static void SetLayerIncludeChild(GameObject objSrc, int nLayer, string exceptString)
	{
		if (objSrc == null || objSrc.CompareTag("StaticLayer"))
		{
			return;
		}
		objSrc.layer = nLayer;
		for (int i = 0; i < objSrc.transform.childCount; i++)
		{
			GameObject gameObject = objSrc.transform.GetChild(i).gameObject;
			if (!gameObject.name.Contains(exceptString))
			{
				MBUtil.SetLayerIncludeChild(gameObject, nLayer, exceptString);
			}
		}
	}

	/// <summary>
	/// Only objects currently on nFromLayer move to nToLayer. The walk still continues through
	/// objects on other layers, so matching descendants under a non-matching parent are changed. A
	/// StaticLayer tag still ends the walk.
	/// </summary>
	public static void SetLayerIncludeChild(GameObject objSrc, int nFromLayer, int nToLayer)
	{
		if (objSrc == null || objSrc.CompareTag("StaticLayer"))
		{
			return;
		}
		if (objSrc.layer == nFromLayer)
		{
			objSrc.layer = nToLayer;
		}
		for (int i = 0; i < objSrc.transform.childCount; i++)
		{
			MBUtil.SetLayerIncludeChild(objSrc.transform.GetChild(i).gameObject, nFromLayer, nToLayer);
		}
	}

	public static void SetItemImg(int nItemID, GameObject srcObj)
	{
		if (srcObj == null)
		{
			return;
		}
	}

	/// <summary>
	/// Fills a card front from srcInfoCard, addressing its parts by MBUIBinder slot number. Styling
	/// comes from the grade's frame template, and content comes from the card data. Most slots are
	/// read without a null check, so both binders must provide them. bSpecialCardCheck makes bonus,
	/// super, friend and free cards show "-" as their level and hides their experience bars. A
	/// nonzero byAddExpValue switches to a two-bar view. bCardLVUp and bIsIngame choose how the
	/// price is derived.
	/// </summary>
	public static void SetCardImg(MBInfoCard srcInfoCard, GameObject srcFront, bool isShowXbtn = false, byte byAddExpValue = 0, bool bSpecialCardCheck = false, bool bCardLVUp = false, bool bIsIngame = false)
	{
		// This constant is compared with m_isMaterial at slot 22, so that mark shows only on
		// material cards.
		bool bMaterialMark = true;
		if (srcInfoCard == null || srcFront == null)
		{
			return;
		}
		MBCard card = srcInfoCard.GetCard();
		if (card == null)
		{
			return;
		}
		bool bSpecialCard = false;
		// Special status is only computed when the caller asks for it. Otherwise bonus, friend and
		// free cards are drawn like normal ones.
		if (bSpecialCardCheck && (MBUtil.IsBonusANDSuperCard(srcInfoCard) || srcInfoCard.m_blnFriendCard || MBUtil.IsFreeCard(srcInfoCard)))
		{
			bSpecialCard = true;
		}
		// The sprites and colors of slots 0 to 2, the grade outline color and the name label style
		// all come from this frame. That way one card front serves every grade.
		GameObject cardFrame = MBUtil.GetCardFrame(srcInfoCard.grade);
		MBUIBinder frameBinder = cardFrame.GetComponent<MBUIBinder>();
		MBUIBinder frontBinder = srcFront.GetComponent<MBUIBinder>();
		frontBinder.GetUI<UISprite>(0).spriteName = frameBinder.GetUI<UISprite>(0).spriteName;
		frontBinder.GetUI<UISprite>(0).color = frameBinder.GetUI<UISprite>(0).color;
		frontBinder.GetUI<UISprite>(1).spriteName = frameBinder.GetUI<UISprite>(1).spriteName;
		frontBinder.GetUI<UISprite>(1).color = frameBinder.GetUI<UISprite>(1).color;
		// Slots 7 and 8 are optional and are hidden whenever present.
		if (frontBinder.GetUI(7) != null)
		{
			frontBinder.GetUI(7).SetActive(false);
		}
		if (frontBinder.GetUI(8) != null)
		{
			frontBinder.GetUI(8).SetActive(false);
		}
		frontBinder.GetUI(2).SetActive(true);
		frontBinder.GetUI<UISprite>(2).color = frameBinder.GetUI<UISprite>(2).color;
		UILabel gradeLabel = frontBinder.GetUI<UILabel>(3);
		// grade is zero-based, so grade 2 displays as "3". The same +1 later picks the Grade_3
		// child under slot 18.
		gradeLabel.text = ((int)(srcInfoCard.grade + 1)).ToString();
		gradeLabel.effectColor = frameBinder.GetUI(3).GetComponent<UILabel>().effectColor;
		gradeLabel.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
		if (bSpecialCard)
		{
			frontBinder.GetUI<UILabel>(4).text = "-";
		}
		else
		{
			// m_nLevel is zero-based as well: level 0 displays as 1.
			frontBinder.GetUI<UILabel>(4).text = (srcInfoCard.m_nLevel + 1).ToString();
		}
		// Material cards keep the level text but have the label disabled.
		if (frontBinder.GetUI<UILabel>(4) != null)
		{
			frontBinder.GetUI<UILabel>(4).enabled = !srcInfoCard.GetCard().m_isMaterial;
		}
		UILabel nameLabel = frontBinder.GetUI<UILabel>(5);
		UILabel frameNameLabel = frameBinder.GetUI<UILabel>(5);
		nameLabel.text = card.StrName;
		nameLabel.effectStyle = frameNameLabel.effectStyle;
		nameLabel.effectColor = frameNameLabel.effectColor;
		nameLabel.effectDistance = frameNameLabel.effectDistance;
		nameLabel.color = frameNameLabel.color;
		// Slot 21 is an optional second name label. The nation check below picks which of the two
		// name labels shows.
		UILabel noNationNameLabel = frontBinder.GetUI<UILabel>(21);
		if (noNationNameLabel)
		{
			noNationNameLabel.text = card.StrName;
			noNationNameLabel.effectStyle = frameNameLabel.effectStyle;
			noNationNameLabel.effectColor = frameNameLabel.effectColor;
			noNationNameLabel.effectDistance = frameNameLabel.effectDistance;
			noNationNameLabel.color = frameNameLabel.color;
		}
		// A card with no nation object, or with the ALL nation, shows slot 21 and hides slot 5.
		// Every other card does the opposite.
		if (card.m_objNation == null || card.m_objNation.m_eNation == MB_NATION.ALL)
		{
			if (nameLabel)
			{
				nameLabel.gameObject.SetActive(false);
			}
			if (noNationNameLabel)
			{
				noNationNameLabel.gameObject.SetActive(true);
			}
		}
		else
		{
			if (nameLabel)
			{
				nameLabel.gameObject.SetActive(true);
			}
			if (noNationNameLabel)
			{
				noNationNameLabel.gameObject.SetActive(false);
			}
		}
		// npcDirection stays 0 when no chessman is current. Otherwise it comes from the current
		// chessman and selects both the image variant and the player sprite path.
		int npcDirection = 0;
		if (MBGamePlayManager.Instance().GetCurrentChessMan() != null)
		{
			npcDirection = MBUtil.GetBuildingImageNumFromChessman(MBChessManManager.Instance().GetChessManByOrder(MBGamePlayManager.Instance().GetCurrentChessMan().e_Order));
		}
		// Card type 0 loads its art from the building sprite path. Any other type uses
		// MBResConst.sprites_player with npcDirection formatted into it.
		if (card.GetCardType() == 0)
		{
			MBUtil.LoadCardImgTextureBundleOrPath(frontBinder.GetUI<UITexture>(6), card.GetCardImgType(npcDirection), MBResConst.sprites_building);
		}
		else
		{
			MBUtil.LoadCardImgTextureBundleOrPath(frontBinder.GetUI<UITexture>(6), card.GetCardImgType(npcDirection), string.Format(MBResConst.sprites_player, npcDirection));
		}
		if (card.m_objNation != null)
		{
			frontBinder.GetUI<UISprite>(9).spriteName = card.m_objNation.GetSpriteName();
		}
		else
		{
			// A card without a nation gets its flag sprite name cleared.
			frontBinder.GetUI<UISprite>(9).spriteName = null;
		}
		// Special cards hide both experience bars. In the two-bar view, slot 17 shows progress
		// with the added experience and slot 10 shows progress before it.
		if (bSpecialCard)
		{
			frontBinder.GetUI(17).gameObject.SetActive(false);
			frontBinder.GetUI(10).gameObject.SetActive(false);
		}
		else
		{
			if (byAddExpValue != 0)
			{
				// Both ratios are clamped to 0..1. Example: a card 30 experience into a level that
				// needs 100, with byAddExpValue 20, gives 0.3 on slot 17 and 0.1 on slot 10.
				float expToNextLv = srcInfoCard.GetExpToNextLv();
				float curExp = (float)(srcInfoCard.m_nExp - srcInfoCard.GetExpCurentLv());
				float ratio = Mathf.Max(0f, Mathf.Min(1f, curExp / expToNextLv));
				frontBinder.GetUI<UIProgressBar>(17).value = ratio;
				curExp = (float)(srcInfoCard.m_nExp - srcInfoCard.GetExpCurentLv()) - (float)byAddExpValue;
				ratio = Mathf.Max(0f, Mathf.Min(1f, curExp / expToNextLv));
				frontBinder.GetUI<UIProgressBar>(10).value = ratio;
				// A maxed card gets a full slot 10 bar. Slot 17 is hidden when its bar is empty,
				// when the card is a material, or when it is at max level.
				if (srcInfoCard.IsLevelMax())
				{
					frontBinder.GetUI<UIProgressBar>(10).value = 1f;
				}
				frontBinder.GetUI(17).gameObject.SetActive(frontBinder.GetUI<UIProgressBar>(17).value != 0f && !srcInfoCard.isMaterial && !srcInfoCard.IsLevelMax());
			}
			else
			{
				// Single-bar view: only slot 10 is used. It fills completely at max level and is
				// hidden when empty or on a material.
				float expToNextLv = srcInfoCard.GetExpToNextLv();
				float curExp = (float)(srcInfoCard.m_nExp - srcInfoCard.GetExpCurentLv());
				float ratio;
				if (!srcInfoCard.IsLevelMax())
				{
					ratio = Mathf.Max(0f, Mathf.Min(1f, curExp / expToNextLv));
				}
				else
				{
					ratio = 1f;
				}
				frontBinder.GetUI<UIProgressBar>(10).value = ratio;
				frontBinder.GetUI(10).gameObject.SetActive(frontBinder.GetUI<UIProgressBar>(10).value != 0f && !srcInfoCard.isMaterial);
				frontBinder.GetUI(17).gameObject.SetActive(false);
			}
		}
		// Grid elements past the card's skill count have their sprite disabled. Element j shows
		// "skill_" plus m_cardSkill[j].m_nSkill, so m_cardSkill must hold at least skillNumber
		// entries.
		int skillNumber = srcInfoCard.GetSkillNumber();
		for (int j = 0; j < frontBinder.GetUI(11).GetComponent<MBGrid>().Elements.Count; j++)
		{
			if (j < skillNumber)
			{
				UISprite skillSprite = frontBinder.GetUI(11).GetComponent<MBGrid>().Elements[j].gameObject.GetComponent<UISprite>();
				skillSprite.enabled = true;
				skillSprite.spriteName = "skill_" + srcInfoCard.m_cardSkill[j].m_nSkill.ToString();
			}
			else
			{
				UISprite emptySprite = frontBinder.GetUI(11).GetComponent<MBGrid>().Elements[j].gameObject.GetComponent<UISprite>();
				emptySprite.enabled = false;
			}
		}
		// Slot 12 takes the frame's sprite and color and is disabled on material cards.
		frontBinder.GetUI<UISprite>(12).spriteName = frameBinder.GetUI<UISprite>(12).spriteName;
		frontBinder.GetUI<UISprite>(12).color = frameBinder.GetUI<UISprite>(12).color;
		if (frontBinder.GetUI<UISprite>(12) != null)
		{
			frontBinder.GetUI<UISprite>(12).enabled = !srcInfoCard.GetCard().m_isMaterial;
		}
		// Transform.Find with a plain name searches direct children only. If found, this price
		// frame is hidden on every call.
		Transform priceFrameTransform = frontBinder.gameObject.transform.Find("InfoFrame_Large_Price");
		GameObject priceFrame = (priceFrameTransform != null) ? priceFrameTransform.gameObject : null;
		if (priceFrame != null)
		{
			priceFrame.SetActive(false);
		}
		// In the level-up view, MBCard.GetLevelGardeValue for the card's grade and level is
		// subtracted from m_basePrice. The in-game view uses m_basePrice as is. Otherwise
		// GetPriceValue decides the price.
		double price;
		if (bCardLVUp)
		{
			price = (double)srcInfoCard.m_basePrice - MBCard.GetLevelGardeValue(srcInfoCard.grade, srcInfoCard.m_nLevel);
		}
		else if (bIsIngame)
		{
			price = (double)srcInfoCard.m_basePrice;
		}
		else
		{
			price = srcInfoCard.GetPriceValue();
		}
		frontBinder.GetUI<UILabel>(13).text = MBUtil.GetMoneyStringTwoLayer(price, false);
		frontBinder.GetUI(13).SetActive(true);
		if (frontBinder.GetUI<UILabel>(13) != null)
		{
			frontBinder.GetUI<UILabel>(13).enabled = !srcInfoCard.GetCard().m_isMaterial;
		}
		// Slot 14 shows only when m_eGrade equals the highest open grade, s_OpenGradeMax - 1.
		frontBinder.GetUI(14).SetActive(card.m_eGrade == MBCard.s_OpenGradeMax - 1);
		frontBinder.GetUI(15).SetActive(isShowXbtn);
		// Slot 16 needs children named Icon_1, Icon_2 and so on, and the first m_nSlotNum of them
		// show. Example: with four children and m_nSlotNum 2, Icon_1 and Icon_2 show while Icon_3
		// and Icon_4 hide.
		Transform slotRoot = frontBinder.GetUI(16).transform;
		for (int k = 0; k < slotRoot.childCount; k++)
		{
			if (srcInfoCard.m_nSlotNum <= k)
			{
				slotRoot.Find("Icon_" + (k + 1)).gameObject.SetActive(false);
			}
			else
			{
				slotRoot.Find("Icon_" + (k + 1)).gameObject.SetActive(true);
			}
		}
		// Slot 18 is optional. Only its child named after the one-based grade stays active.
		GameObject gradeRoot = frontBinder.GetUI(18);
		if (gradeRoot != null)
		{
			for (int l = 0; l < gradeRoot.transform.childCount; l++)
			{
				if (gradeRoot.transform.GetChild(l).name == "Grade_" + ((int)(srcInfoCard.grade + 1)).ToString())
				{
					gradeRoot.transform.GetChild(l).gameObject.SetActive(true);
				}
				else
				{
					gradeRoot.transform.GetChild(l).gameObject.SetActive(false);
				}
			}
		}
		// Parts cards show a count such as "3/10", with the count in slot 19 and the slash and
		// maximum in slot 20. The skill, skill slot and level parts, looked up by name, are
		// hidden. An active Price label reads "-".
		if (srcInfoCard.isPartsCard)
		{
			UILabel partsCountLabel = frontBinder.GetUI<UILabel>(19);
			if (partsCountLabel != null)
			{
				partsCountLabel.text = srcInfoCard.partsCount.ToString();
				partsCountLabel.transform.parent.gameObject.SetActive(true);
			}
			UILabel partsMaxLabel = frontBinder.GetUI<UILabel>(20);
			if (partsMaxLabel != null)
			{
				partsMaxLabel.text = "/" + srcInfoCard.partsMaxCount.ToString();
			}
			if (frontBinder != null)
			{
				GameObject skillObj = frontBinder.GetUI("Skill");
				if (skillObj != null)
				{
					skillObj.SetActive(false);
				}
				GameObject skillSlotObj = frontBinder.GetUI("SkillSlot");
				if (skillSlotObj != null)
				{
					skillSlotObj.SetActive(false);
				}
				GameObject lvObj = frontBinder.GetUI("Lv");
				if (lvObj != null)
				{
					lvObj.SetActive(false);
				}
				GameObject priceObj = frontBinder.GetUI("Price");
				if (priceObj != null && priceObj.activeSelf)
				{
					UILabel priceLabel = priceObj.GetComponent<UILabel>();
					if (priceLabel != null)
					{
						priceLabel.text = "-";
					}
				}
			}
		}
		// Slot 22 is the material mark.
		if (frontBinder.GetUI<UISprite>(22))
		{
			frontBinder.GetUI<UISprite>(22).gameObject.SetActive(srcInfoCard.GetCard().m_isMaterial == bMaterialMark);
		}
		// Optional slot 23 shows only for maxed cards that are neither material nor special.
		if (frontBinder.GetUI(23) != null)
		{
			frontBinder.GetUI(23).gameObject.SetActive(srcInfoCard.IsLevelMax() && !srcInfoCard.isMaterial && !bSpecialCard);
		}
		// Card type 1 and the card with id 71021 hide slots 2 and 3. This runs last, so it
		// overrides the earlier activation of slot 2.
		int cardType = card.GetCardType();
		if (srcInfoCard.m_nId == 71021 || cardType == 1)
		{
			frontBinder.GetUI(2).SetActive(false);
			frontBinder.GetUI(3).SetActive(false);
		}
		else
		{
			frontBinder.GetUI(2).SetActive(true);
			frontBinder.GetUI(3).SetActive(true);
		}
	}

	/// <summary>
	/// Writes the plain integer, without the money formatting SetCardImg uses, to the label
	/// registered under the name Price. A binder without one is left as is.
	/// </summary>
	public static void SetBuildingPrice(MBUIBinder binder, int price)
	{
		if (binder == null)
		{
			return;
		}
		UILabel ui = binder.GetUI<UILabel>("Price");
		if (ui != null)
		{
			ui.text = price.ToString();
		}
	}

	/// <summary>
	/// Fills the skill grid at slot 11 the same way SetCardImg does, but from a bare skill array.
	/// MBCardSkill.GetSkillCount decides how many leading entries show, so skills must hold at
	/// least that many. Grid elements past that count are hidden.
	/// </summary>
	public static void SetBuildingSkills(MBUIBinder binder, MBCardSkill[] skills)
	{
		if (binder == null)
		{
			return;
		}
		if (skills == null)
		{
			return;
		}
		int skillCount = MBCardSkill.GetSkillCount(skills);
		for (int i = 0; i < binder.GetUI(11).GetComponent<MBGrid>().Elements.Count; i++)
		{
			if (i < skillCount)
			{
				UISprite skillSprite = binder.GetUI(11).GetComponent<MBGrid>().Elements[i].gameObject.GetComponent<UISprite>();
				skillSprite.enabled = true;
				skillSprite.spriteName = "skill_" + skills[i].m_nSkill.ToString();
			}
			else
			{
				UISprite emptySprite = binder.GetUI(11).GetComponent<MBGrid>().Elements[i].gameObject.GetComponent<UISprite>();
				emptySprite.enabled = false;
			}
		}
	}

	/// <summary>
	/// Places the card at a fixed local x of -170 and height MBConst.FRIEND_CARD_HEIGHT, with no
	/// rotation, and shows the nickname. It then asks MBImageDownload for the profile picture at
	/// 128 by 128, passing its default profile. Direct children named friendName and friendImage
	/// must exist.
	/// </summary>
	public static void SetFriendCard(GameObject ObjFriend, MB_CARD_GRADE emGrade, string strFriendNickName, string strFriendURL)
	{
		ObjFriend.transform.localPosition = new Vector3(-170f, MBConst.FRIEND_CARD_HEIGHT, 0f);
		ObjFriend.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		UILabel nameLabel = ObjFriend.transform.Find("friendName").GetComponent<UILabel>();
		nameLabel.text = strFriendNickName;
		UITexture profileTexture = ObjFriend.transform.Find("friendImage").GetComponent<UITexture>();
		MBImageDownload.Instance.RequestProfileFromURLOrCache(profileTexture, 128, 128, TextureFormat.RGB565, strFriendURL, MBImageDownload.Instance.GetDefaultProfile());
	}

	/// <summary>
	/// objChance needs a direct child named Label. The count is shown as "x" followed by
	/// nCardCount, for example "x3", or "x0" by default. The rotation is then reset.
	/// </summary>
	public static void SetChanceCard(GameObject objChance, MB_CARD_GRADE emGrade, bool bChanceCard, bool bBigCard = false, int nCardCount = 0)
	{
		UILabel component = objChance.transform.Find("Label").GetComponent<UILabel>();
		if (component != null)
		{
			component.text = "x" + nCardCount;
		}
		objChance.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
	}
}

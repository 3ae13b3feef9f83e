/*
 * Shows a single card during pack opening, extending the base card frame with a fan of duplicate
 * copies, an animated experience gauge, a max-coin reward display and a flip-to-reveal effect.
 * SetCard resets the frame. After unfoldCardDelay it fans copies out behind the original card and
 * updates the gauge. Copies live in m_listCopyInfo as "posRoot" wrappers under m_copyDeck, and
 * index 0 wraps the original frame root. SetReadyCopy must run before each rebuild, because it
 * puts that root back and returns pooled copies. SetOpenCardEffect, SelectCard and the iTween
 * callbacks handle the flip and call the open callback at its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MBPackOpenCardFrame : MBCardFrame2
{
	GameObject obj_bdCardFrameBack		= null;
	GameObject obj_bdCardFrameFinger	= null;

	System.Action<MBCardFrame2>	m_openCardAction;
	System.Action				m_onClick;

	GameObject m_copyDeck = null;
	/// <summary>
	/// Holds "posRoot" wrappers built by CopyCardInfo; entry 0 parents m_root itself, and later
	/// entries parent pooled simple cards.
	/// </summary>
	List<GameObject> m_listCopyInfo = new List<GameObject>();
	UILabel m_lbUp = null;
	UILabel m_lbNew = null;
	GameObject m_newEff = null;
	GameObject m_card = null;
	public GameObject m_changeEff = null;

	public GameObject m_objMaxCoin = null;
	public GameObject m_objCoinEffect = null;
	protected UILabel m_objMaxCoinText = null;
	protected UILabel m_objMaxCoinTextBg = null;

	public GameObject m_newIcon = null;
	public GameObject m_VIP = null;

	/// <summary>
	/// Supplies copy cards for every fan entry after the first, so SetSimpleCardPool must be called
	/// before any CopyCardInfo with a count above zero.
	/// </summary>
	MBGameObjectPool m_poolSimpleCard = null;

	public bool NewEffect
	{
		set
		{
			if(null != m_newEff)
				m_newEff.SetActive(value);
		}
	}

	protected override void Init()
	{
		base.Init();

		// Both labels are assigned only when both paths resolve, so PlayMaxEffect and
		// MaxConImgVisible see either both or neither.
		Transform trText = m_expGaugeRoot.Find("MaxCon/Con_number");
		Transform trTextBg = m_expGaugeRoot.Find("MaxCon/Con_number/Gold_text (1)");
		if(null != trText && null != trTextBg)
		{
			m_objMaxCoinText = trText.GetComponent<UILabel>();
			m_objMaxCoinTextBg = trTextBg.GetComponent<UILabel>();
		}

		Transform trMaxCon = m_expGaugeRoot.Find("MaxCon");
		if(null != trMaxCon)
		{
			m_objMaxCoin = trMaxCon.gameObject;
			m_objMaxCoin.SetActive(false);
		}

		if(null != m_objMaxCoin)
		{

			// The coin effect is looked up only when MaxCon exists, so PlayMaxEffect does nothing
			// on frames without that node.
			Transform tr2 = m_expGaugeRoot.Find("MaxCon/Con_Effect");
			if(null != tr2)
			{
				m_objCoinEffect = tr2.gameObject;
				m_objCoinEffect.gameObject.SetActive(false);
			}
		}


		// Text_up and Text_new are read without null checks, so the gauge root must contain both.
		m_lbUp = m_expGaugeRoot.Find("Text_up").GetComponent<UILabel>();
		m_lbNew = m_expGaugeRoot.Find("Text_new").GetComponent<UILabel>();


		m_card = transform.Find("InfoFrame").gameObject;
		m_changeEff = transform.Find("Change_Fx").gameObject;
		SetFxEffect(false);
	}

	public void UpgradeTextVisible(bool bVisible)
	{
		if(null != m_lbUp)
			m_lbUp.gameObject.SetActive(bVisible);
	}

	public bool GetUpGradePossible( )
	{
	    return  m_bUpdateAble;
	}

	public void SetSimpleCardPool(MBGameObjectPool pool)
	{
		m_poolSimpleCard = pool;
	}

	public override void  SetCard(MBInfoCard infoCard, int depth = 20, bool showExp = false, eFrameType type = eFrameType.Normal, bool bGrayScale = false, int channelMultyple = 1, bool startGrade = false, float unfoldCardDelay = 0.0f, bool bMix = false)
	{

		if(null != m_objMaxCoin)
		{
			m_objMaxCoin.SetActive(false);
			if(null != m_objCoinEffect)
				m_objCoinEffect.gameObject.SetActive(false);
		}

		// Always passes a zero delay and no mix to the base, because this class runs its own
		// delayed step with unfoldCardDelay below.
		base.SetCard(infoCard, depth, showExp, type, bGrayScale, channelMultyple, startGrade , 0.0f, false);
		if(null != m_lbUp)
			UpgradeTextVisible(m_bUpdateAble);

		if(null != m_lbNew)
			m_lbNew.gameObject.SetActive(infoCard.isNewTag);

		ShowVIP(infoCard.isVIPcard);

		SetMultyTag(infoCard.m_nAddExpValue, true);

		m_lbLevel.text = string.Empty;
		OffNewEffect();
		// Clears copies left from an earlier card before the delayed step builds new ones.
		SetReadyCopy();

		// Runs after unfoldCardDelay. With m_nAddExpValue 3 it fans 3 cards (count 2). With 0 it
		// builds no copies, and SetNewBuffEff then returns early because the list is empty.
		// startGrade true skips the new-tag and gauge updates.
		System.Action doNext = delegate()
		{
			if(infoCard.m_nAddExpValue > 0)
			{
				CopyCardInfo(infoCard.m_nAddExpValue - 1, infoCard.isNewTag);
				SetNewBuffEff(MBUserInfo.Instance.CheckBuffList(infoCard.m_nId) || infoCard.isNewTagForServer);
			}
			else
			{
				SetNewBuffEff(MBUserInfo.Instance.CheckBuffList(infoCard.m_nId) || infoCard.isNewTagForServer);
			}

			if(startGrade == false)
			{
				if(infoCard.isNewTag == false)
				{
					RemoveNewTag();
				}

				if(null != m_lbNew)
					m_lbNew.gameObject.SetActive(infoCard.isNewTag);

				UpdateGauge(infoCard);
			}

		};
		MBGlobal.Instance().DelayFunc(unfoldCardDelay, doNext);

		m_texBuilding.material = null;
		MaxConImgVisible(false);
		SetFxEffect(false);
	}

	public void ShowVIP(bool bVIP)
	{
		if(null != m_VIP)
			m_VIP.SetActive(MBGlobal.Instance().IsOpenVIP && bVIP);
	}

	public void SetFxEffect(bool bVisible)
	{
		if(null != m_changeEff)
			m_changeEff.SetActive(bVisible);
	}

	public void MaxConImgVisible(bool _bVisible)
	{
		if(null != m_objMaxCoin)
		{
			m_objMaxCoin.SetActive(_bVisible);
		}

		if(null != m_objMaxCoinText)
		{
			m_objMaxCoinText.gameObject.SetActive(_bVisible);
		}

		if(null != m_objMaxCoinTextBg)
		{
			m_objMaxCoinTextBg.gameObject.SetActive(_bVisible);
		}

	}

	/// <summary>
	/// After fTime seconds, shows the max-coin node 65 units lower unless bMaxGauge is set, writes
	/// "x" plus m_nMaxRewardAmount into both labels and plays the gold sound. Nothing happens when
	/// Con_Effect was not found in Init.
	/// </summary>
	public void PlayMaxEffect(float fTime , bool bMaxGauge = false)
	{
		if(null != m_objCoinEffect)
		{
			MBGlobal.Instance().DelayFunc(fTime, 
				delegate()
				{
					if(null != m_objMaxCoin)
					{
						m_objMaxCoin.SetActive(true);
						if(bMaxGauge == false)
							m_objMaxCoin.transform.localPosition = new Vector3(0f,-65f);
						else
							m_objMaxCoin.transform.localPosition = new Vector3(0f,0f);

					}

					if(null != m_objMaxCoinText)
					{
						MaxConImgVisible(true);
						
						m_objMaxCoinText.text = 
							string.Format("x{0}",m_infoCard.m_nMaxRewardAmount);
						m_objMaxCoinTextBg.text = 
							string.Format("x{0}",m_infoCard.m_nMaxRewardAmount);
						
					}

					if(null != m_objCoinEffect)
						m_objCoinEffect.SetActive(true);

					MBSoundManager.Instance().PlayOneShot("get_present_gold", 1f);
				}
				);


		}
	}

	public void SetFrameImageNew(MB_CARD_GRADE grade, FM_IMG_TYPE imgType)
	{
	}

	/// <summary>
	/// Overlays a cloned snapshot of the current fan while the real cards are rebuilt underneath
	/// with the new grade image. It then shrinks the snapshot's clip height away. m_copyDeck must
	/// already exist from an earlier CopyCardInfo.
	/// </summary>
	public IEnumerator ActionShowOrigCard(MB_CARD_GRADE grade, FM_IMG_TYPE imgType)
	{		
		GameObject copyDeckFrame = Instantiate( m_copyDeck) as GameObject;
		copyDeckFrame.name = string.Format("{0}_copy", m_copyDeck.name);
		copyDeckFrame.transform.parent = m_copyDeck.transform.parent;
		copyDeckFrame.transform.localScale = Vector3.one;
		copyDeckFrame.transform.localPosition = m_copyDeck.transform.localPosition;
		// Lifts each clone's panel to depth 301 so the snapshot draws above the rebuilt cards.
		for (int i = 0; i < copyDeckFrame.transform.childCount ; ++i) {
			Transform cardObjTr = copyDeckFrame.transform.GetChild(i);

			if(null != cardObjTr && null != cardObjTr.GetChild(0))
			{
				UIPanel objPanel = cardObjTr.GetChild(0).GetComponent<UIPanel>();
				if(null != objPanel)
					objPanel.depth  = 301;			
			}
		}
		copyDeckFrame.SetActive(true);

		UIPanel[] copyPanel = copyDeckFrame.GetComponentsInChildren<UIPanel>();
		for (int i = 0;  i < copyPanel.Length; ++i) {
			copyPanel[i].sortingOrder = m_rootPanel.sortingOrder +1;
			copyPanel[i].clipping = UIDrawCall.Clipping.SoftClip;
			// Clips every clone panel to a 600 by 800 soft region, which the loop below shrinks.
			copyPanel[i].baseClipRegion = new Vector4(0,0,600,800);
		}

		yield return new WaitForSeconds(0.1f);
		SetReadyCopy();

		base.SetFrameImageNew(grade, imgType);

		// 복사 작업.
		CopyCardInfo(m_infoCard.m_nAddExpValue-1, m_infoCard.isNewTag, 0.0f);
		SetNewBuffEff(MBUserInfo.Instance.CheckBuffList(m_infoCard.m_nId) || m_infoCard.isNewTagForServer);
		yield return new WaitForSeconds(0.1f);
		SetFxEffect(true);

		// Height drops by 40 each frame and is clamped to 1, so 800 takes 20 frames: 760, 720 …
		// 40, then 1. The centre moves to 800 minus the height as it shrinks.
		if(copyPanel.Length > 0)
		{
			float sizeY = copyPanel[0].baseClipRegion.w;
			while( sizeY > 1.0f )
			{			
				sizeY -= 40;
				if(sizeY < 1.0f)
					sizeY = 1.0f;

				
				for (int i = 0;  i < copyPanel.Length; ++i) {
					if(null != copyPanel[i])
						copyPanel[i].baseClipRegion = new Vector4(0,800-sizeY,600,sizeY);
				}
				yield return null;
			}
		}

		DestroyObject(copyDeckFrame);
	}

	/// <summary>
	/// Chooses start and end experience values and either sets the bar at once or steps it through
	/// DoExpProgressBar. If a max reward was paid, start equals end, so nothing animates. For a new
	/// card whose experience equals the amount just added, it starts at 0. Otherwise it starts at
	/// the pre-gain value, for example m_nExp 5 and m_nAddExpValue 2 go from 3 to 5.
	/// </summary>
	public void UpdateGauge(MBInfoCard infoCard, bool animation = false)
	{
		float startExp = 0f;
		float endExp = 0f;
		if(infoCard.isNewTag)
		{
			if(animation)
			{
				if(infoCard.m_nMaxRewardAmount > 0)
				{
					startExp = endExp = System.Convert.ToSingle(infoCard.m_nExp);
				}
				else
				{
					if(infoCard.m_nExp == infoCard.m_nAddExpValue)
					{
						startExp = 0f;
						endExp = System.Convert.ToSingle(infoCard.m_nExp);
					}
					else
					{
						startExp = System.Convert.ToSingle(infoCard.m_nExp - infoCard.m_nAddExpValue); 
						endExp = System.Convert.ToSingle(infoCard.m_nExp);
					}
				}
				Debug.LogRed( string.Format("###[New] 카드:{0}, 시작값:{1} 끝값:{2} 돈받았나?:{3}",
					                      infoCard.GetCard().StrName, startExp, endExp, infoCard.m_nMaxRewardAmount) );
				MBGlobal.Instance().DelayFunc(
					DoExpProgressBar(startExp, endExp)
				);
			}
			else
			{
				SetExpBar( System.Convert.ToSingle(infoCard.m_nExp));
			}
		}
		else
		{
			if(animation)
			{
				MBDataExp expData = MBCard.GetExpData(infoCard.GetCard().m_nExpType, infoCard.GetCard().m_eStartGrade);
				if(infoCard.m_nMaxRewardAmount > 0)
				{
					startExp = endExp = System.Convert.ToSingle(infoCard.m_nExp);
				}
				else
				{
					startExp = System.Convert.ToSingle(infoCard.m_nExp - infoCard.m_nAddExpValue);
					endExp = System.Convert.ToSingle(infoCard.m_nExp);
				}
				Debug.LogRed( string.Format("### 카드:{0}, 시작값:{1} 끝값:{2} 돈받았나?:{3}",
					                       infoCard.GetCard().StrName, startExp, endExp, infoCard.m_nMaxRewardAmount) );			
				MBGlobal.Instance().DelayFunc(
					DoExpProgressBar(startExp, endExp)
				);
			}
			else
			{
				SetExpBar(infoCard.m_nExp);
			}
		}

		if(null != m_lbUp)
			UpgradeTextVisible(m_bUpdateAble);
	}

	public override  void ActiveProgress(bool active, bool animation = false)
	{
		// The base is told not to animate so the gauge animation here is the only one.
		base.ActiveProgress(active, false);
		UpdateGauge(m_infoCard, animation);
	}

	/// <summary>
	/// Redraws the frame for the new grade and rebuilds the fan with a 0.3 second spread before
	/// refreshing the gauge and lighting the buff sprite.
	/// </summary>
	public override void UpdateInfoByUpgrade(MBInfoCard infoCard, int depth = 20, bool showExp = false,  eFrameType type =eFrameType.Normal)
	{
		SetFrameImage(infoCard.grade);

		CopyCardInfo(infoCard.m_nAddExpValue - 1, infoCard.isNewTag, 0.3f);
		UpdateGauge(infoCard);
		SetNewBuffEff(true);
	}

	public override void UpdateInfoByLevelUp(MBInfoCard infoCard, int depth = 20, bool showExp = false,  eFrameType type = eFrameType.Normal)
	{
		UpdateGauge(infoCard);
		SetNewBuffEff(true);
	}

	/// <summary>
	/// Toggles the buff sprite on fan entry 0, which holds the original frame. It does nothing
	/// while no copies exist.
	/// </summary>
	void SetNewBuffEff(bool value)
	{
		if((null == m_listCopyInfo) || (0 == m_listCopyInfo.Count))
			return;
		
		if(null == m_listCopyInfo[0])
			return;
		
		GameObject target = m_listCopyInfo[0].transform.Find("InfoFrame").gameObject;
		
		GameObject obj = target.transform.Find("Card_Common/Sprite Buff").gameObject;
		if(null != obj)
		{
			obj.SetActive(value);
		}
	}

	/// <summary>
	/// Raises the bar in steps of the first level's experience requirement, forced to at least 1.
	/// Each step waits one length of the ExpGauge_ani clip, or no time if that clip is absent.
	/// Example: from 3 to 5 with a step of 1 sets 4, then 5. The last step is clamped to endExp.
	/// </summary>
	IEnumerator DoExpProgressBar( float startExp, float endExp )
	{
		if ( startExp >= endExp )
			yield break;

		float currentExp = startExp;
		MBDataExp expData = MBCard.GetExpData(m_infoCard.GetCard().m_nExpType, m_infoCard.GetCard().m_eStartGrade);
		float gapExp = expData.GetExp(0);
		if( gapExp <= 0 )
			gapExp = 1f;
		
		float animTime = 0f;
		if( m_expAddAnim != null )
		{
			m_expAddAnim.enabled = false;
			AnimationClip[] clips = m_expAddAnim.runtimeAnimatorController.animationClips;
			for( int i=0; i<clips.Length; i++ )
			{
				if( clips[i].name.CompareTo("ExpGauge_ani") == 0 )
				{
					animTime = clips[i].length;
					break;
				}
			}
		}

		while ( currentExp < endExp )
		{
			currentExp += gapExp;
			if ( currentExp > endExp )
				currentExp = endExp;
			
			SetExpBar( currentExp );
			
			// The arrow, the up label and the gauge flash react only while the card can be
			// upgraded.
			if ( m_bUpdateAble && m_animArrowIcon != null && m_animArrowIcon.isPlaying == false )
				m_animArrowIcon.Play();
			
			if(null != m_lbUp)
				UpgradeTextVisible(m_bUpdateAble);

			if( m_expAddAnim != null && m_bUpdateAble )
			{
				m_expAddAnim.enabled = true;
				m_expAddAnim.Play("ExpGauge_ani",0,0);
			}
			
			yield return new WaitForSeconds( animTime );
		}
	}

	/// <summary>
	/// Undoes CopyCardInfo. It stops running tweens, puts the original frame back under this
	/// transform at 0.8 scale, and deactivates and pools every copy card. It then destroys all
	/// wrappers, clears the list and shows m_root.
	/// </summary>
	public void  SetReadyCopy()
	{
		// Brings the new-effect object back first, because OnNewEffect parents it inside entry 0,
		// which is destroyed below.
		if(m_newEff != null)
			m_newEff.transform.parent = transform;
		if((null == m_listCopyInfo) || (0 == m_listCopyInfo.Count))
			m_root.gameObject.SetActive(true);

		if(m_listCopyInfo.Count > 0)
		{
			int count = m_listCopyInfo.Count;
			// Walks the list from the end so that index 0, the original, is handled last.
			while( count-- > 0)
			{

				iTween.Stop( m_listCopyInfo[count] );
				if( count == 0 )
				{
					for (int i = 0; i < m_listCopyInfo[count].transform.childCount; i++) {
						Transform tr = m_listCopyInfo[count].transform.GetChild(i);
						tr.parent = transform;
						tr.localScale = Vector3.one * 0.8f;
						tr.localRotation = Quaternion.identity;
						tr.localPosition = Vector3.zero;
					}



				}
				else
				{
					for (int i = 0; i < m_listCopyInfo[count].transform.childCount; i++) 
					{
						m_listCopyInfo[count].transform.GetChild(i).gameObject.SetActive(false);
						m_poolSimpleCard.Store(m_listCopyInfo[count].transform.GetChild(i).gameObject, true);
					}
				}
				DestroyObject(m_listCopyInfo[count]);
			}
		}

		m_listCopyInfo.Clear();

		m_root.gameObject.SetActive(true);
	}


	/// <summary>
	/// Builds the fan of base_count cards, which is count plus one, capped at 10. Each card has its
	/// own wrapper and a panel depth one lower than the previous card, so later cards sit behind.
	/// Any existing fan is removed first.
	/// </summary>
	void CopyCardInfo(int count, bool _isNew = false, float animTime = 0.3f)
	{
		SetReadyCopy();
		if(null == m_copyDeck)
		{
			m_copyDeck = new GameObject("copyDeck");
			m_copyDeck.transform.parent = transform;
		}
		m_copyDeck.transform.localScale = Vector3.one;
		m_copyDeck.transform.localPosition = Vector3.zero;
		
		GameObject obj = null;
		// A count of 9 or more gives 10 cards. A count of -1 gives 0, so nothing is built.
		int base_count = (count >= 10) ? 10 : count + 1;
		
		for(int i = 0; i < base_count; ++i )
		{
			GameObject obj2 = new GameObject("posRoot");
			GameObject obj3 = null;
			// 0번 인덱스는 원본 카드
			if (i == 0) obj3 = m_root.gameObject;
			else
			{
				obj3 = m_poolSimpleCard.Get(m_copyDeck.transform, true);
				MBUtil.SetLayerIncludeChild(obj3, 10);
				SetSimple(obj3);
				obj = obj3;
			}
			obj3.SetActive(true);
			obj3.name = "InfoFrame";
			obj3.transform.parent = obj2.transform;
			obj3.transform.localScale = Vector3.one;
			
			obj2.transform.parent = m_copyDeck.transform;
			obj2.transform.localScale = Vector3.one * 0.8f;
			obj2.transform.localPosition = Vector3.zero;
			
			
			
			#region CARD POSITION & ROTATION
			// The spread is always 15 degrees in total, since base_count × value is 15. For 3
			// cards, value is 5 and valueZ is 7.5, giving tilts of 7.5, 2.5 and -2.5. Offsets are
			// 5% of the frame height each, centred on zero.
			float value = 15.0f / (float)base_count;
			float valueZ = ((float)base_count * value) / 2;
			
			float dist = (float)value * (float)m_sprFrame.height / 100;
			float startDist = -((float)base_count * dist / 2);

			// A single card is neither moved nor tilted.
			if(base_count > 1 )
			{
				iTween.MoveTo(obj2, iTween.Hash("position", new Vector3(dist * i + startDist, 0f, 0f), "time", animTime, "islocal", true));
				obj3.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -(value * i) + valueZ));
			}

			#endregion
			
			// On the original card, the New and Buff markers are hidden. SetNewBuffEff and
			// OnNewEffect turn them on later.
			if (i == 0)
			{
				obj3.transform.Find("Card_Common/Level/Level Text").gameObject.SetActive(i==0);
				
				UISprite tmpSpr = obj3.transform.Find("Card_Grade/Bg/Sprite Pattern").GetComponent<UISprite>();
				GameObject newObj = obj3.transform.Find("Card_Common/Sprite New").gameObject;
				newObj.SetActive(false);
				
				GameObject buffObj = obj3.transform.Find("Card_Common/Sprite Buff").gameObject;
				buffObj.SetActive(false);
			}
			
			UIPanel objPanel = obj3.transform.GetComponent<UIPanel>();
			if(null != objPanel)
				objPanel.depth = m_root.GetComponent<UIPanel>().depth-i;
			m_listCopyInfo.Add(obj2);
		}
		
		MBUtil.SetLayerIncludeChild(m_copyDeck, 10);
	}

	/// <summary>
	/// Makes a pooled simple card look like the current card. It loads the building or player
	/// texture, using the current chess piece's image number when a piece exists and 0 otherwise.
	/// It also copies the frame sprite and the colours of four corner sprites, so both corner lists
	/// need at least four entries.
	/// </summary>
	void SetSimple(GameObject cardObj)
	{
		MBPackOpenSimpleCard tmpCard = cardObj.GetComponent<MBPackOpenSimpleCard>();

		if(null == tmpCard)
			return;

		int m_nBuildImageNum = 0;
		if(null != MBGamePlayManager.Instance().GetCurrentChessMan())
		{
			m_nBuildImageNum = MBUtil.GetBuildingImageNumFromChessman
				(
					MBChessManManager.Instance().GetChessManByOrder(MBGamePlayManager.Instance().GetCurrentChessMan().e_Order)
				);
		}

		if(m_infoCard.GetCard().GetCardType() == 0)
			MBUtil.LoadCardImgTextureBundleOrPath( tmpCard.texBuilding, m_infoCard.GetCard().GetCardImgType(m_nBuildImageNum) , MBResConst.sprites_building);
		else
			MBUtil.LoadCardImgTextureBundleOrPath( tmpCard.texBuilding, m_infoCard.GetCard().GetCardImgType(m_nBuildImageNum) , string.Format(MBResConst.sprites_player, m_nBuildImageNum) );

		tmpCard.sprFrame.spriteName = m_sprFrame.spriteName;
		for (int i =0; i < 4; ++i)
		{
			tmpCard.sprFrameCorner[i].spriteName = m_sprFrameCorner[i].spriteName;
			tmpCard.sprFrameCorner[i].color = m_sprFrameCorner[i].color;
		}





	}
	/// <summary>
	/// Parks the new effect back under this frame before hiding it, so it survives the copies being
	/// destroyed.
	/// </summary>
	public void OffNewEffect()
	{
		if(null != m_newIcon)
			m_newIcon.gameObject.SetActive(false);
		
		if(null != m_newEff)
		{
			m_newEff.transform.parent = transform;
			m_newEff.SetActive(false);
		}
	}
	/// <summary>
	/// Attaches the NewIcon effect to the New sprite of fan entry 0 and raises that panel's render
	/// queue to start at 3200. It shows the effect 0.3 seconds later. Nothing happens while the fan
	/// is empty.
	/// </summary>
	public void OnNewEffect()
	{
		if(m_listCopyInfo.Count > 0)
		{
			GameObject objNewFrame = m_listCopyInfo[0].transform.Find("InfoFrame/Card_Common/Sprite New").gameObject;
			objNewFrame.SetActive(true);

			if(null == m_newEff)
				m_newEff = transform.Find("NewIcon").gameObject;

			m_newEff.transform.parent = objNewFrame.transform;
			m_newEff.transform.localPosition = Vector3.zero;
			m_newEff.transform.localScale = new Vector3(1.25f, 1.25f, 1.0f);
			m_newEff.transform.localRotation = objNewFrame.transform.localRotation;

			UIPanel tmpPanelBack =  m_listCopyInfo[0].transform.Find("InfoFrame").GetComponent<UIPanel>();
			tmpPanelBack.sortingOrder = 1;

			m_newEff.SetActive(false);
			tmpPanelBack.renderQueue = UIPanel.RenderQueue.StartAt;
			tmpPanelBack.startingRenderQueue = 3200;
			MBGlobal.Instance().DelayFunc(0.3f, delegate(){
				m_newEff.SetActive(true);
			});

		}
	}

	/// <summary>
	/// Loads a card back, rotated 180 degrees and slightly larger than the frame, and a hidden
	/// finger. SelectCard's flip relies on both objects.
	/// </summary>
	public void SetOpenCardEffect( System.Action<MBCardFrame2> openAction = null )
	{
		m_openCardAction	= openAction;

		// Back
		obj_bdCardFrameBack = MBUtil.LoadPrefabInitTransform(MBResConst.IN_GAME_PREFAB_PATH + "Back", gameObject);
		obj_bdCardFrameBack.transform.localScale = new Vector3(1.04f, 1.04f, 1.0f);
		obj_bdCardFrameBack.transform.localRotation = Quaternion.Euler(0,0,180f);

		// 손가락
		obj_bdCardFrameFinger = MBUtil.LoadPrefabInitTransform(MBResConst.IN_GAME_PREFAB_PATH + "finger", gameObject);
		obj_bdCardFrameFinger.transform.localScale = new Vector3(700f, 700f, 1.0f);
		obj_bdCardFrameFinger.transform.localPosition = new Vector3(-48.0f, 0.0f, 0.0f);
		obj_bdCardFrameFinger.SetActive(false);
	}

	public void	SetButtonCallback( System.Action onClick )
	{
		m_onClick	= onClick;
	}

	public void OnClickedCardFrame()
	{
		if( m_onClick != null )
			m_onClick();
	}


	/// <summary>
	/// Grades LV_4 and above count as high grade.
	/// </summary>
	public bool IsHeighGradeCard()
	{
		// 4티어 이상 따로 계산
		return m_infoCard.grade >= MB_CARD_GRADE.LV_4 ? true : false;
	}



	/// <summary>
	/// 빌딩 상세보기 팝업 출력
	/// </summary>
	/// <param name="visibleBuildingInfoPopup">상세보기 팝업을 띄울지 여부</param>
	public void SelectCard( bool visibleBuildingInfoPopup = true )
	{
		// While a back is attached, a call only starts the flip and never opens the popup. The
		// popup can open on a later call, once EndCardFlipRotate has destroyed the back.
		if(null != obj_bdCardFrameBack)
		{

			// 회전시간 
			float flipTime =  0.1f;

			// LV_7 and LV_8 flip with linear easing, and other grades with easeInExpo.
			iTween.EaseType ease	= iTween.EaseType.easeInExpo;
			if( m_infoCard.grade == MB_CARD_GRADE.LV_7 || m_infoCard.grade == MB_CARD_GRADE.LV_8)
			{
				ease = iTween.EaseType.linear;
			}

			iTween.ValueTo(gameObject, iTween.Hash("from", transform.localRotation.eulerAngles.y,
			                                       "to",  	0f,
			                                       "easetype",	ease,
			                                       "time",		flipTime,
			                                       "onupdate",	"UpdateCardFlipRotate",
			                                       "oncomplete",	"EndCardFlipRotate" ) );

			MBSoundManager.Instance().PlayOneShot("card_slow", 1f);
			return;
		}
		else if( null != obj_bdCardFrameFinger )
		{
			obj_bdCardFrameFinger.SetActive(false);
		}
		
		if ( visibleBuildingInfoPopup )
		{
			// 팝업을 보여줍니다.
			MBCardInfoPopupAdded popup =	MBUIStateManager.Instance.PushCardInfoPopupAdded(m_infoCard, null, false);
			if ( popup != null )
				popup.SelectBtn(MBCardInfoPopupAdded.TYPE_BUTTON.none);
		}
	}

	void UpdateCardFlipRotate(float fValue)
	{
		transform.localRotation = Quaternion.Euler(0,fValue,0);
		UpdateFlipState();
	}

	/// <summary>
	/// The back shows while the Y angle is between 90 and 270 degrees, where the card faces away.
	/// Outside that range both the back and the finger are hidden.
	/// </summary>
	void UpdateFlipState()
	{
		Debug.Log5("Flip Update");
		if(transform.localRotation.eulerAngles.y < 90.0f || transform.localRotation.eulerAngles.y > 270.0f)
		{
			obj_bdCardFrameBack.SetActive(false);
			obj_bdCardFrameFinger.SetActive(false);
		}
		else
		{
			obj_bdCardFrameBack.SetActive(true);
		}

	}

	/// <summary>
	/// Called by iTween when the flip ends. It activates a sibling LVUPComplete effect if one
	/// exists, removes the back and finger, and then passes this frame to the open callback.
	/// </summary>
	void EndCardFlipRotate()
	{
		Debug.Log5("End Flip");

		if(null != transform.parent)
		{
			Transform trEffect = transform.parent.Find("LVUPComplete");
			if(null != trEffect)
			{
				trEffect.gameObject.SetActive(true);
			}
		}

		MBUtil.DestroyObject(obj_bdCardFrameBack);
		MBUtil.DestroyObject(obj_bdCardFrameFinger);

		if(m_openCardAction != null)
			m_openCardAction(this);
	}
}

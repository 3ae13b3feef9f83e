/*
 * Helpers of the static MBUtil class for the game scene and for card effects. A group of finders
 * returns named children of the containers of the Scene013Game root; some fall back to an
 * IngameBoardTest on the game camera. Other helpers map pack types to resource paths, pick grade
 * frames, search children, get a reward selector and read the bank's price. Coroutines sync
 * mission lists and raise tickers for newly finished missions, delay activation, scroll a
 * character's grade frame, and play a building card's level-up across grades followed by the price
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using Random = System.Random;

public static partial class MBUtil
{
	// Scene013Game 객체 내에 들어있는 객체들을 얻기 
	public static GameObject GetGameObject(string str_Name)
	{	
		// The root is found by the game scene name with a leading slash, so only a top-level
		// object matches. When that root has no Scene013Game, the child is looked up under the
		// IngameBoardTest of the game camera instead.
		var scene = GameObject.Find ("/" + MBSceneManager.Instance().GetSceneName(MB_SCENE._013_GAME)).GetComponent<Scene013Game>();
		if (scene == null) {
			return MBGamePlayManager.Instance ().GetObjCameraGame ().GetComponent<IngameBoardTest> ().m_objGame.transform.Find (str_Name).gameObject;
		}
		
		return scene.m_objGame.transform.Find(str_Name).gameObject;
	}

	// Scene013Game 객체 내에 들어있는 보드 over 객체들을 얻기 
	public static GameObject GetBoardOverObject(string str_Name)
	{
		// Same lookup and fallback as GetGameObject, under m_objBoardOver.
		var scene = GameObject.Find ("/" + MBSceneManager.Instance().GetSceneName(MB_SCENE._013_GAME)).GetComponent<Scene013Game>();
		if (scene == null) {
			return MBGamePlayManager.Instance ().GetObjCameraGame ().GetComponent<IngameBoardTest> ().m_objBoardOver.transform.Find (str_Name).gameObject;
		}
		return scene.m_objBoardOver.transform.Find(str_Name).gameObject;
	}

	// Scene013Game 객체 내에 들어있는 체스맨 객체들을 얻기 
	public static GameObject GetGameObjectChessMan()
	{
		// This finder, GetGameCardObject, GetGameObject3D and GetGameObjectUiPopup read the
		// Scene013Game directly, with no IngameBoardTest fallback.
		var scene = GameObject.Find ("/" + MBSceneManager.Instance().GetSceneName(MB_SCENE._013_GAME)).GetComponent<Scene013Game>();
		return scene.m_objGameChessMan;
	}

	// Scene013Game 객체 내에 들어있는 카드 객체들을 얻기 
	public static GameObject GetGameCardObject(string str_Name)
	{
		var scene = GameObject.Find ("/" + MBSceneManager.Instance().GetSceneName(MB_SCENE._013_GAME)).GetComponent<Scene013Game>();
		return scene.m_objGameCard.transform.Find(str_Name).gameObject;
	}

	// Scene013Game 객체 내에 들어있는 3d 객체들을 얻기 
	public static GameObject GetGameObject3D(string str_Name)
	{
		var scene = GameObject.Find ("/" + MBSceneManager.Instance().GetSceneName(MB_SCENE._013_GAME)).GetComponent<Scene013Game>();
		return scene.m_objGame3D.transform.Find(str_Name).gameObject;
	}


	// Scene013Game 객체 내에 들어있는 UI 객체들을 얻기 
	public static GameObject GetGameObjectUi(string str_Name)
	{
		var scene = GameObject.Find ("/" + MBSceneManager.Instance().GetSceneName(MB_SCENE._013_GAME)).GetComponent<Scene013Game>();
		if (scene == null) {
			return MBGamePlayManager.Instance ().GetObjCameraGame ().GetComponent<IngameBoardTest> ().m_objGameUI.transform.Find (str_Name).gameObject;
		}
		return scene.m_objGameUI.transform.Find(str_Name).gameObject;
	}

	// Scene013Game 객체 내에 들어있는 팝업 객체들을 얻기 
	public static GameObject GetGameObjectUiPopup(string str_Name)
	{
		var scene = GameObject.Find ("/" + MBSceneManager.Instance().GetSceneName(MB_SCENE._013_GAME)).GetComponent<Scene013Game>();
		return scene.m_objGameUIPopup.transform.Find(str_Name).gameObject;
	}

	// Scene013Game 객체 내에 들어있는 감옥 대기 체스맨 객체들을 얻기 
	public static GameObject GetGameObjectChessManOver(string str_Name)
	{
		// Same fallback pattern as GetGameObject, under m_objChessManOver.
		var scene = GameObject.Find ("/" + MBSceneManager.Instance().GetSceneName(MB_SCENE._013_GAME)).GetComponent<Scene013Game>();
		if (scene == null) {
			return MBGamePlayManager.Instance ().GetObjCameraGame ().GetComponent<IngameBoardTest> ().m_objChessManOver.transform.Find (str_Name).gameObject;
		}
		return scene.m_objChessManOver.transform.Find(str_Name).gameObject;
	}

	/// <summary>
	/// 카드 닫기 버튼 얻기
	/// </summary>
	public static GameObject GetCardCloseBtnObj(GameObject srcFront)
	{
		if(srcFront == null)
		{
			return null;
		}

		// The close button is the direct child named "x" of the front object.
		return srcFront.transform.Find ("x").gameObject;
	}

	public static GameObject GetCardFrame(MB_CARD_GRADE eGrade) {
		// Grades 0 to 9 map to CARD_FRAME_1 plus the grade, so grade 2 gives CARD_FRAME_1 + 2; any
		// other grade gets CARD_FRAME_10.
		if ((int)eGrade > -1 && (int)eGrade < 10) {
			return MBResMng.GetGameObject (MBRES.CARD_FRAME_1 + ((int)eGrade));
		}
		return MBResMng.GetGameObject (MBRES.CARD_FRAME_10);
	}

	// 공수카드 Res 이름 찾기
	public static string GetOpenPackResName(MBOpenPackPopup.PACK_TYPE packType)
	{
		// Pack types without a case return string.Empty.
		string resName = string.Empty;

		switch (packType) {
		case MBOpenPackPopup.PACK_TYPE.BUILDING:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_BD";
			break;

		case MBOpenPackPopup.PACK_TYPE.BUILDING_5:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_BD5";
			break;

		case MBOpenPackPopup.PACK_TYPE.BUILDING_10:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_BD10";
			break;

		case MBOpenPackPopup.PACK_TYPE.BUILDING_30:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_BD30";
			break;

		case MBOpenPackPopup.PACK_TYPE.BUILDING_PREMIUM:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_BD_Premium";
			break;

		case MBOpenPackPopup.PACK_TYPE.BUILDING_PREMIUM_5:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_PD5";
			break;

		case MBOpenPackPopup.PACK_TYPE.BUILDING_PREMIUM_10:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_PD5";
			break;

		case MBOpenPackPopup.PACK_TYPE.BUILDING_PREMIUM_30:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_PD30";
			break;

		case MBOpenPackPopup.PACK_TYPE.BUILDING_LEGEND:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_BD_Legend";
			break;

		case MBOpenPackPopup.PACK_TYPE.CHARACTER:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_CH";
			break;

		case MBOpenPackPopup.PACK_TYPE.CHARACTER_5:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_CH5";
			break;

		case MBOpenPackPopup.PACK_TYPE.CHARACTER_10:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_CH10";
			break;

		case MBOpenPackPopup.PACK_TYPE.CHARACTER_30:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_CH30";
			break;

		case MBOpenPackPopup.PACK_TYPE.CHARACTER_PREMIUM:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_CH_Premium";
			break;

		case MBOpenPackPopup.PACK_TYPE.CHARACTER_PREMIUM_5:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_PH5";
			break;

		case MBOpenPackPopup.PACK_TYPE.CHARACTER_PREMIUM_10:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_PH10";
			break;

		case MBOpenPackPopup.PACK_TYPE.CHARACTER_PREMIUM_30:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_PH30";
			break;

		case MBOpenPackPopup.PACK_TYPE.CHARACTER_LEGEND:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_CH_Legend";
			break;

		case MBOpenPackPopup.PACK_TYPE.BUILDING_NATION_GROUP_1:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_Asia_01_a";
			break;
	
		case MBOpenPackPopup.PACK_TYPE.BUILDING_NATION_GROUP_2:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_Euro_01_a";
			break;
	
		case MBOpenPackPopup.PACK_TYPE.BUILDING_NATION_GROUP_3:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_America_01_a";
			break;
	
		case MBOpenPackPopup.PACK_TYPE.BUILDING_NATION_GROUP_4:
			resName = MBResConst.OPEN_PACK_PATH + "CardPack_MiddleEast_01_a";
			break;

        case MBOpenPackPopup.PACK_TYPE.CHARACTER_PACKAGE:
            resName = MBResConst.OPEN_PACK_PATH + "CardPack_body_CH_kPop";
            break;
		}

		return resName;
	}

	public static GameObject GetChildByName(GameObject gameObj, string name) {
		// Searches the whole subtree, including inactive children and gameObj itself. It returns
		// the first transform with that exact name in GetComponentsInChildren order, or null.
		Transform[] TransformArr = gameObj.GetComponentsInChildren<Transform>(true);
		for(int i = 0; i < TransformArr.Length;i++){
			if(TransformArr[i].name == name){
				return TransformArr[i].gameObject;
			}
		}
		return null;
	}

	public static MBUISelector GetRewardIconSelector(GameObject parent) {
		MBUISelector selector = null;
		
		if(parent != null) {
			// An existing selector anywhere under parent is reused. The RewardTypeSelector prefab
			// is loaded under parent only when none is found, and a null parent gives null.
			selector = parent.GetComponentInChildren<MBUISelector>();
			if(selector == null) {
				var created = LoadPrefabInitTransform(MBResConst.UI_ELEMENT_PATH + "RewardTypeSelector", parent);
				if (created) {
					selector = created.GetComponent<MBUISelector>();
				}
			}
		}

		return selector;
	}

	public static double GetbankPriceMoney()
	{
		double bankMoney = 0;

		// Takes the passage price of the first BANK land and also stores it in the popup manager's
		// m_dSalaryBonus. With no bank land the result is 0 and the bonus is left unchanged.
		List<MBLand> lands = MBLandManager.Instance().GetLandList ();
		for(int i=0;i<lands.Count;i++)
		{
			if(lands[i].e_LandEventType == MB_LAND_EVENT_TYPE.BANK)
			{
				MBPopupManager.Instance().m_dSalaryBonus = lands[i].GetLandPassagePrice();
				bankMoney = lands[i].GetLandPassagePrice();
				break;
			}
		}

		return bankMoney;

	}
	
	/// <summary>
	/// Finds missions the server reports as finished since the last sync, for daily, weekly and
	/// achievement lists in turn. For each list it records the ids already complete, waits for the
	/// list request on the main frame, then adds a ticker for each mission complete now but not
	/// recorded. nAddCnt counts the tickers that AddTicker accepted.
	/// </summary>
	private static IEnumerator SyncMissionsCo(Action onDone = null) {
		List<int> listSucceedIds = new List<int>();

		// Tickers stay off until all three lists are synced and onDone has run.
		MBMissionTickerManager.Instance.isTickerOn = false;
		int nAddCnt = 0;
		bool bAdd = false;

		listSucceedIds.Clear();
		foreach(var d in MBUserInfo.Instance.listDailyMission) {
			if(d.IsComplete) {
				listSucceedIds.Add(d.m_dataId);
			}
		}
		// The record is taken before this request, so the loop after it can tell missions newly
		// complete apart from ones that were already complete.
		yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncDailyMissionList());

		foreach (var d in MBUserInfo.Instance.listDailyMission) {
			if (d.IsComplete == false)
				continue;

			if (listSucceedIds.Contains (d.m_dataId) == true)
				continue;

			// The last argument is true when the mission's contents id lies between
			// NAVIGATION_LUCKYBOX and CHAMPIONSHIP, both ends included.
			bAdd = MBMissionTickerManager.AddTicker(MissionType.dailyMission, d.m_dataId, (d.m_nContentsId >= ((int)CONTENTS_TYPE.NAVIGATION_LUCKYBOX))&&(d.m_nContentsId <= ((int)CONTENTS_TYPE.CHAMPIONSHIP))?true:false);
			if (bAdd) {
				nAddCnt++;
			}
		}


		// The same record, request and compare for weekly missions, reusing the cleared list.
		listSucceedIds.Clear();
		foreach(var d in MBUserInfo.Instance.listWeeklyMission) {
			if(d.IsComplete) {
				listSucceedIds.Add(d.m_dataId);
			}
		}
		yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncWeekMissionList());
		
		foreach (var d in MBUserInfo.Instance.listWeeklyMission) {
			if (d.IsComplete == false)
				continue;

			if (listSucceedIds.Contains (d.m_dataId) == true)
				continue;

			bAdd = MBMissionTickerManager.AddTicker(MissionType.weeklyMission, d.m_dataId, (d.m_nContentsId >= ((int)CONTENTS_TYPE.NAVIGATION_LUCKYBOX))&&(d.m_nContentsId <= ((int)CONTENTS_TYPE.CHAMPIONSHIP))?true:false);
			if (bAdd) {
				nAddCnt++;
			}
		}

		// The same again for achievements.
		listSucceedIds.Clear();
		foreach(var d in MBUserInfo.Instance.listAchievement) {
			if(d.IsComplete) {
				listSucceedIds.Add(d.m_dataId);
			}
		}
		
		yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncAchieveList());

		foreach (var d in MBUserInfo.Instance.listAchievement) {
			if (d.IsComplete == false)
				continue;

			if (listSucceedIds.Contains (d.m_dataId) == true)
				continue;

			bAdd = MBMissionTickerManager.AddTicker(MissionType.Achivement, d.m_dataId, (d.m_nContentsId >= ((int)CONTENTS_TYPE.NAVIGATION_LUCKYBOX))&&(d.m_nContentsId <= ((int)CONTENTS_TYPE.CHAMPIONSHIP))?true:false);
			if (bAdd) {
				nAddCnt++;
			}
		}

		if (onDone != null) onDone();

		MBMissionTickerManager.Instance.isTickerOn = true;

		// The go-to-achievement flags for the main menu and the wait room are set when at least
		// one ticker was added and either s_bAddTickerMission is set or iRewardCountAchievement is
		// above 0.
		if (nAddCnt > 0) {
			if(MBMainFrame.s_bAddTickerMission) {
				MBMissionTickerManager.s_ShowGoAchievement_MainMenu = true;
				MBMissionTickerManager.s_ShowGoAchievement_Waitroom = true;
			} else {
				if (MBUserInfo.Instance.iRewardCountAchievement.Val > 0) {
					MBMissionTickerManager.s_ShowGoAchievement_MainMenu = true;
					MBMissionTickerManager.s_ShowGoAchievement_Waitroom = true;
				}
			}
		}
	}

    #region 오브젝트 활성화 지연

    public static IEnumerator SetActiveGameObject(GameObject obj, bool value, float delay)
    {
        // A null obj ends at once; a delay of zero or less sets the state without waiting.
        if (obj == null)
        {
            yield break;
        }

        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        obj.SetActive(value);
    }

	public static IEnumerator StartCharacterGradeUp(MBCharacterData characterData, GameObject parent, MB_CARD_GRADE from, MB_CARD_GRADE to, float duration, float delay = 0f, Action<MB_CARD_GRADE> onGradeUp = null)
	{
		// The +1 shift cancels out later, because the loop passes i - 1 back as the grade.
		var gradeFrom = (int)from + 1;
		var gradeTo = (int)to + 1;

		// 기존 Obj 있으면 삭제
		var transScrollViewPrice = parent.transform.Find("CharacterFrame_Large_Grade");
		var objScrollViewGrade = (transScrollViewPrice != null) ? transScrollViewPrice.gameObject : null;
		if (objScrollViewGrade != null)
		{
			DestroyImmediateObject(objScrollViewGrade);
			objScrollViewGrade = null;
		}

		// 새로 생성
		if (objScrollViewGrade == null)
		{
			objScrollViewGrade = LoadPrefabInitTransform(MBResConst.IN_GAME_PREFAB_PATH + "CharacterFrame_Large_Grade", parent, true, true);
			objScrollViewGrade.name = "CharacterFrame_Large_Grade";
			// The frame takes parent's layer, and its panel is drawn 10 above the parent panel so
			// it shows over the card.
			SetLayerIncludeChild(objScrollViewGrade, parent.layer);

			var panel = objScrollViewGrade.GetComponent<UIPanel>();
			if (panel != null && panel.parentPanel != null) {
				panel.depth = panel.parentPanel.depth + 10;
			}
		}
		else
		{
			objScrollViewGrade.SetActive(true);
		}

		if (objScrollViewGrade == null) {
			yield break;
		}

		// The tween is reset and disabled and the frame is put at its start position before
		// waiting delay, so nothing moves during the delay.
		var tweenPosition = objScrollViewGrade.GetComponentInChildren<TweenPosition>();
		tweenPosition.tweenFactor = 0f;
		tweenPosition.enabled = false;
		objScrollViewGrade.transform.localPosition = tweenPosition.from;
		yield return new WaitForSeconds(delay);

		// The frame may be destroyed during the wait, for example by a later call, and then the
		// coroutine stops.
		if (objScrollViewGrade == null) {
			yield break;
		}

		var grid = objScrollViewGrade.GetComponentInChildren<UIGrid>();

		var gradeCount = gradeTo - gradeFrom;

		// 스크롤 부드럽게 재생시킴
		var toPositionY = grid.cellHeight * gradeCount;
		var toPositoin = tweenPosition.to;
		toPositoin.y = toPositionY;

		tweenPosition.duration = duration;
		tweenPosition.to = toPositoin;
		tweenPosition.tweenFactor = 0f;
		tweenPosition.PlayForward();

		// 그레이드 변경 전달 처리
		// 그레이드 전환될 때 grade를 전달하는 곳
		var durationEach = tweenPosition.duration / gradeCount;
		var timeBegin = durationEach * 0.5f;
		for (var i = gradeFrom + 1; i <= gradeTo; i++)
		{
			if (i == gradeFrom + 1) {
				yield return new WaitForSeconds(timeBegin);
			}
			else {
				yield return new WaitForSeconds(durationEach);
			}
			if (onGradeUp != null) {
				// i - 1 undoes the shift, so the callback receives from + 1, from + 2, and so on
				// up to to.
				onGradeUp((MB_CARD_GRADE)(i - 1));
			}
		}

		// 변경되는 순간 로직
		yield return new WaitForSeconds(timeBegin);

		var tweenScale = objScrollViewGrade.GetComponent<TweenScale>();
		if (tweenScale == null) {
			tweenScale = TweenScale.Begin(objScrollViewGrade, 0f, objScrollViewGrade.transform.localScale);
		}

		tweenScale.tweenFactor = 0f;
		tweenScale.duration = MBGlobal.Instance().config.configBuilding.levelUpEffect_durationTweenScalePrice;
		tweenScale.from = objScrollViewGrade.transform.localScale;
		tweenScale.to = objScrollViewGrade.transform.localScale * MBGlobal.Instance().config.configBuilding.levelUpEffect_toScaleTweenScalePrice;
		tweenScale.animationCurve = MBGlobal.Instance().config.configBuilding.animationCurveScalePriceLevelUpComplete;
		tweenScale.PlayForward();
	}

	private static IEnumerator StartCharacterGradeUpBackgroundColor(UISprite spriteGradeBackground, Color color, float delay = 0f)
	{
		// With a null sprite nothing waits and nothing changes.
		if (spriteGradeBackground != null)
		{
			yield return new WaitForSeconds(delay);
			spriteGradeBackground.color = color;
		}
	}

	private static IEnumerator PlayChangeBuildingInfo(MBInfoCard buildingInfo, MBUIBinder binder, float delay = 0f)
	{
		yield return new WaitForSeconds(delay);
		SetCardImg(buildingInfo, binder.gameObject);
	}

	public static IEnumerator StartCardBuildingLevelAndGradeUp(MonoBehaviour behaviour, MBUIBinder binder, MBInfoCard buildingInfo, MBInfoCard resultBuildingInfo, MB_CARD_GRADE gradeFrom, MB_CARD_GRADE gradeTo, int expFrom, int expTo, float durationLevelUp = 0.6f, Action onLevelUp = null, Action onEnd = null, bool bIngame = false, bool bFastLevelup = false)
	{
		if (binder == null) {
			yield break;
		}

		// 모든 단계의 리스트 생성
		var listCard = new MBInfoCard[10];
		listCard[(int)buildingInfo.grade] = buildingInfo;
		listCard[(int)resultBuildingInfo.grade] = resultBuildingInfo;
		for (var grade = buildingInfo.grade + 1; grade < resultBuildingInfo.grade; grade++)
		{
			listCard[(int)grade] = new MBInfoCard(MBCard.GetRandomCard(grade, false, resultBuildingInfo.nationCode).m_nId);
		}

		// 경험치 타입을 얻어온다.
		// 해당 경험치는 구역, 빌딩, 캐릭터 모두 사용하고 있으므로, 공통으로 처리한다.
		var card = buildingInfo.GetCard();
		// The exp table is chosen by the starting card's exp type and is used for every grade.
		var expType = card.m_nExpType;

		// 1단계에서 2단계로 업할 때의 레벨,
		// 모두 최고레벨로 맞춘다고 생각하면,
		// 현재 레벨의 카드 베이스에서 최고레벨로 올리는 것과 같을 것이나,
		// 기존 로직대로 처리한다.
		var currentGrade = gradeFrom;

		#region 총 레벨 계산하기

		// Only a climb across grades is shortened. level adds the levels left in the first grade,
		// all levels of middle grades and the target grade's level read from expFrom, minus 10.
		// Each step's duration is divided by it when above 1. Example: with max level 10, a
		// first-grade level of 4 and a target level of 3, three grades give (9 - 4) + 9 + 3 - 10 =
		// 7, so 0.6 s becomes about 0.086 s.
		if (gradeFrom != gradeTo) {
			var level = 0;
			for (var grade = gradeFrom; grade <= gradeTo; grade++) {
				var dataExp = MBCard.GetExpData(expType, grade);
				if (grade == gradeFrom) {
					level += (dataExp.m_nMaxLv - 1) - dataExp.GetLevel(expFrom);
				}
				else if (grade == gradeTo) {
					level += dataExp.GetLevel(expFrom);
				}
				else {
					level += (dataExp.m_nMaxLv - 1);
				}
			}
			level -= 10;

			if (level > 1) {
				durationLevelUp = durationLevelUp / level;
			}
		}

		#endregion

		// The prices at the starting and final levels feed the price animation; the start price is
		// also passed to every grade's level-up.
		var levelFrom = MBCard.GetExpData(expType, buildingInfo.grade).GetLevel(expFrom);
		long priceFrom = (long)buildingInfo.GetPriceValue(buildingInfo.GetCard(), levelFrom);

		var levelTo = MBCard.GetExpData(expType, resultBuildingInfo.grade).GetLevel(expTo);
		long priceTo = (long)resultBuildingInfo.GetPriceValue(resultBuildingInfo.GetCard(), levelTo);

		while (currentGrade <= gradeTo)
		{
			int tempExpFrom = expFrom;
			int tempExpTo = expTo;

			// Each grade plays its own exp range: the first from expFrom to its max-level exp,
			// middle grades from 0 to max, and the last from 0 to expTo. Within a single grade,
			// expFrom to expTo plays once.
			if (gradeFrom != gradeTo)
			{
				var dataExp = MBCard.GetExpData(expType, currentGrade);

				if (currentGrade == gradeFrom)
				{
					tempExpFrom = expFrom;
					tempExpTo = dataExp.GetExp(dataExp.m_nMaxLv - 1);
				}
				else if (currentGrade == gradeTo)
				{
					tempExpFrom = 0;
					tempExpTo = expTo;
				}
				else
				{
					tempExpFrom = 0;
					tempExpTo = dataExp.GetExp(dataExp.m_nMaxLv - 1);
				}
			}
			
			// 레벨업 하는 동안 화폐 변동 계산
			yield return behaviour.StartCoroutine(PlayBuildingLevelUp(listCard[(int)currentGrade]
				, binder, tempExpFrom, tempExpTo, durationLevelUp, onLevelUp, null, onEnd, bIngame, bFastLevelup, false, false, 0f, true, (int)priceFrom));

			// 레벨업이 완료된 후, 다음 이미지만 변경
			var nextGrade = currentGrade + 1;
			// After each grade but the last, the next grade's card image is shown, so the face
			// changes only once that grade's level-up is over.
			if (nextGrade <= gradeTo && gradeFrom != gradeTo)
			{
				MBUtil.SetCardImg(listCard[(int)nextGrade], binder.gameObject);
			}

			currentGrade++;
		}

		// 프라이스 리장프
		var transScrollViewPrice = binder.gameObject.transform.Find("InfoFrame_Large_Price");
		var objScrollViewPrice = (transScrollViewPrice != null) ? transScrollViewPrice.gameObject : null;
		if (objScrollViewPrice == null)
		{
			objScrollViewPrice = LoadPrefabInitTransform(MBResConst.IN_GAME_PREFAB_PATH + "InfoFrame_Large_Price", binder.gameObject, true, true);
			objScrollViewPrice.name = "InfoFrame_Large_Price";

			if (bIngame) {
				SetLayerIncludeChild(objScrollViewPrice, (int)GameObjectLayer.Label_Link);
			}

			else {
				SetLayerIncludeChild(objScrollViewPrice, (int)GameObjectLayer.InfoPrice);
			}
		}
		else
		{
			objScrollViewPrice.SetActive(true);
		}

		var tweenPositionPrices = objScrollViewPrice.GetComponentsInChildren<MBTweenPosition>();
		for (int i = 0; i < tweenPositionPrices.Length; i++) {
			tweenPositionPrices[i].enabled = false;
		}

		if (objScrollViewPrice.GetComponent<TweenScale>() != null) {
			objScrollViewPrice.GetComponent<TweenScale>().enabled = false;
		}

		// 최종 카드 레벨로 화폐 변동 계산
		yield return behaviour.StartCoroutine(PlayCardBuildingLevelUp_PassPrice(resultBuildingInfo, binder, objScrollViewPrice, (int)priceFrom, (int)priceTo));
	}

    #endregion
}

using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameFixture;

/// <summary>
/// The collection jobs (characters, building cards, nation skills, dice), each
/// reached from the main menu through the buttons' own handlers, against the server stand-in.
/// </summary>
[Collection("game")]
public class CollectionTests
{
	readonly GameFixture m_game;

	public CollectionTests(GameFixture game) { m_game = game; }

	static MBSceneManager Scenes => MBSceneManager.Instance();
	static MBUserInfo User => MBUserInfo.Instance;
	GameServer.State Server => m_game.Server.State;

	/// <summary>Runs frames until the condition holds, for at most 20 s of wall time (replies take wall time).</summary>
	void Wait(Func<bool> condition, string what)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		m_game.RunUntil(() => condition() || clock.Elapsed.TotalSeconds > 20);
		Assert.True(condition(), what + " (top: " + Top() + ", scene: " + Scenes.GetCurrentScene() + ")");
	}

	T WaitTop<T>() where T : MBUIState
	{
		Wait(() => Top() is T, "no " + typeof(T).Name + " on top");
		m_game.RunUntil(() => true);
		return (T)Top();
	}

	void CloseAll()
	{
		Wait(() =>
		{
			if (Top() is MBPopupLayer layer && !layer.IsCloseStart()) layer.CloseStart();
			return Top() == null;
		}, "a popup stays open");
	}

	/// <summary>The screen takes touches again: the scene's fade-in has ended.</summary>
	static bool Touchable()
	{
		var frame = MBGlobal.Instance().m_MainFrame;
		return GameFixture.Field<GameObject>(frame, "m_cameraBg").GetComponent<UICamera>().useTouch && !frame.ObjBG.enabled;
	}

	/// <summary>Taps a button that opens a scene and waits until that scene is on top and started.</summary>
	T Open<T>(Action tap, MB_SCENE scene) where T : MBSceneUIState
	{
		// A tap lands only once the screen has settled: no fade pending (a fade-in starts 0.1 s after a scene returns).
		int calm = 0;
		Wait(() => (calm = Touchable() ? calm + 1 : 0) > 10, "the screen takes no touch");
		tap();
		T root = null;
		Wait(() => Scenes.GetCurrentScene() == scene && (root = Scenes.GetCurrentSceneState() as T) != null && Scenes.m_blnSceneChangeCompleted && Touchable(), "scene " + scene + " did not open");
		m_game.RunUntil(() => true);
		return root;
	}

	/// <summary>Closes what is open, then the scene's back key, and waits for the bare main menu (a main menu
	/// loaded again runs its start flow first).</summary>
	void Back(MBSceneUIState scene)
	{
		CloseAll();
		// A back key first closes what the scene has open (level-up panels ...); the player presses again.
		for (int i = 0; i < 3 && Scenes.GetCurrentSceneState() == scene; i++)
		{
			scene.OnClickedBackKey();
			var clock = System.Diagnostics.Stopwatch.StartNew();
			m_game.RunUntil(() => Scenes.GetCurrentSceneState() != scene || clock.Elapsed.TotalSeconds > 2);
		}
		bool fading = false;
		Wait(() =>
		{
			// The main menu fades in a moment after it is back on top; a tap during the fade is lost.
			bool back = Scenes.GetCurrentScene() == MB_SCENE._010_MAIN_MENU && Scenes.m_lScene.Count == 1 && Scenes.m_blnSceneChangeCompleted;
			if (back && MBGlobal.Instance().m_MainFrame.ObjBG.enabled) fading = true;
			return back && fading && Touchable();
		}, "no way back to the main menu");
		CloseAll();
	}

	static Scene010MainMenu MainMenu => Scenes.GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu;

	// A row of the server's state, read under its lock (the server answers on its own threads).
	JsonObject Row(JsonArray list, string key, long id) { lock (m_game.Server.State.Lock) return GameServer.State.Find(list, key, id); }

	/// <summary>Gold on the server, and the client told about it (FuncUserInfo), as after a top-up.</summary>
	void SetGold(double gold)
	{
		Server.User["gold"] = gold;
		bool done = false;
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(new NetResponse(r => done = true)));
		Wait(() => done && User.nGold.Val == (int)gold, "user info not refreshed");
	}

	// ------------------------------------------------------------------ dice

	Scene200DiceManage OpenDice() => Open<Scene200DiceManage>(() => MainMenu.TempDeepLink(16), MB_SCENE._200_DICE_MANAGE);

	[Fact]
	public void DiceLevelUpRaisesTheLevelAndSpendsGold()
	{
		var scene = OpenDice();
		int i = scene.m_listDice.FindIndex(d => d.IsRetain && !d.IsLevelMax);
		Assert.True(i >= 0);
		MBInfoDiceData dice = scene.m_listDice[i];
		int level = dice.m_nLevel, gold = User.nGold.Val, price = dice.GetLevelUpPrice();
		double serverGold = GameServer.State.Num(Server.User["gold"]);

		scene.OnClickedLevelUp(i);
		Wait(() => dice.m_nLevel == level + 1, "the dice did not level up");

		Assert.Equal(level + 1, GameServer.State.Int(Row(Server.Dice, "mydice_id", dice.m_i64InvenId)["level"]));
		Assert.Equal(serverGold - price, GameServer.State.Num(Server.User["gold"]));
		Assert.Equal(gold - price, User.nGold.Val);
		Back(scene);
	}

	[Fact]
	public void DiceLevelUpWithoutGoldAsksToBuyGold()
	{
		int gold = User.nGold.Val;
		var scene = OpenDice();
		int i = scene.m_listDice.FindIndex(d => d.IsRetain && !d.IsLevelMax);
		Assert.True(i >= 0);
		MBInfoDiceData dice = scene.m_listDice[i];
		int level = dice.m_nLevel;
		try
		{
			// Gold short of the level-up by one (a free dice's purchase price is no level-up price).
			SetGold(dice.GetLevelUpPrice() - 1);
			scene.OnClickedLevelUp(i);
			var ask = WaitTop<MBBasicBtn2Popup>();
			Wait(() => GameFixture.Field<UILabel>(ask, "m_lDesc").text == MBText.popup_lack_gold_text, "no lack-of-gold text");
			ask.OnBtn1();
			m_game.RunUntil(() => true);
			Assert.Equal(level, dice.m_nLevel);
			Assert.Equal(level, GameServer.State.Int(Row(Server.Dice, "mydice_id", dice.m_i64InvenId)["level"]));
		}
		finally { SetGold(gold); }
		Back(scene);
	}

	// A dice the player has not got is offered at its price; buying it takes the price on the server, which adds the
	// dice, and the list shows it owned.
	[Fact]
	public void DiceOnOfferIsBought()
	{
		var scene = OpenDice();
		int i = scene.m_listDice.FindIndex(d => !d.IsRetain);
		Assert.True(i >= 0);
		MBInfoDiceData offer = scene.m_listDice[i];
		MBDiceData data = offer.GetDiceData();
		int diamond = User.nDiamond.Val;
		scene.OnClickedBuy(i);
		var popup = WaitTop<MBBuyDicePopup>();
		Assert.Equal(data.m_strName, popup.m_lbName.text);
		Assert.Equal(MBUtil.GetCommaNumber(data.m_nPrice), popup.m_lbPrice.text);
		try
		{
			popup.OnClickedBuy();
			Wait(() => scene.m_listDice.Exists(d => d.m_dataId == data.m_nId && d.IsRetain), "the dice was not bought");
			lock (Server.Lock) Assert.Contains(Server.Dice.OfType<JsonObject>(), d => GameServer.State.Int(d["dice_id"]) == data.m_nId);
			Assert.Equal(MB_SHOP_TYPE_PRICE.DIAMOND, data.m_ePriceType);
			Assert.Equal(diamond - data.m_nPrice, User.nDiamond.Val);
		}
		finally
		{
			// The dice goes again and the diamonds come back, for the tests after this one.
			lock (Server.Lock)
			{
				Server.Dice.Remove(Server.Dice.OfType<JsonObject>().FirstOrDefault(d => GameServer.State.Int(d["dice_id"]) == data.m_nId));
				Server.User["diamond"] = diamond;
			}
			bool done = false;
			MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncDiceInven(false, null, new NetResponse(r => done = true)));
			Wait(() => done, "no dice inventory");
			scene.UpdateNow();
		}
		Back(scene);
	}

	// ------------------------------------------------------------------ characters

	Scene100CharacterManageNew OpenCharacters() => Open<Scene100CharacterManageNew>(() => MainMenu.TempDeepLink(12), MB_SCENE._100_CHARACTER_MANAGE);

	long AddCharacter(int characterId, int level = 1)
	{
		lock (Server.Lock)
		{
			long id = Server.NextId(Server.Characters, "mycharacter_id", 1);
			Server.Characters.Add(new JsonObject { ["mycharacter_id"] = id, ["character_id"] = characterId, ["level"] = level, ["exp"] = 0, ["deck"] = 0, ["is_lock"] = 0, ["get_time"] = 1767225600 });
			return id;
		}
	}

	/// <summary>Characters added on the server reach the client as the inventory is read again.</summary>
	void ReloadCharacters()
	{
		bool done = false;
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterInven(new NetResponse(r => done = true), 0));
		Wait(() => done, "no character inventory");
	}

	/// <summary>Reads the inventory again and opens the character scene at the tab.</summary>
	Scene100CharacterManageNew OpenCharacters(int tab)
	{
		ReloadCharacters();
		var scene = OpenCharacters();
		scene.SetTab(tab);
		return scene;
	}

	// The server charges the price quoted and gives the level previewed from the materials' exp (here more than one).
	[Fact]
	public void CharacterLevelUpSpendsTheMaterialAndGold()
	{
		long mainId = AddCharacter(2), matId = AddCharacter(3, 3);
		var scene = OpenCharacters(1);
		MBInfoCharacterData main = User.GetCharInfoByInvenId(mainId), mat = User.GetCharInfoByInvenId(matId);
		double serverGold = GameServer.State.Num(Server.User["gold"]);
		scene.ClickedCharacter(main);
		scene.ClickedCharacter(mat);
		var panel = GameFixture.Field<MBLevelUpPopupNew>(scene, "m_levelup");
		string quoted = panel.m_lbPrice.text;
		int level = int.Parse(panel.m_lbLevel.text);
		Assert.True(level > main.m_nLevel + 1);
		var expect = main.CreateExpectCharacter(MBInfoCharacterData.GetExpectAddExp(new System.Collections.Generic.List<MBInfoCharacterData> { mat }));
		Assert.Equal($"{expect.m_nExp - expect.GetExpCurentLv()}/{expect.GetExpCurToNextLv()}", panel.m_lbExp.text);
		scene.OnClickedReinforce();

		Wait(() => Row(Server.Characters, "mycharacter_id", matId) == null, "the level-up was not sent");
		Assert.Equal(level, GameServer.State.Int(Row(Server.Characters, "mycharacter_id", mainId)["level"]));
		Assert.Equal(quoted, MBUtil.GetCommaNumber(serverGold - GameServer.State.Num(Server.User["gold"])));
		Wait(() => User.GetCharInfoByInvenId(matId) == null && User.GetCharInfoByInvenId(mainId).m_nLevel == level, "the client kept the old characters");
		Wait(() => !GameFixture.Field<bool>(scene, "isReqCharacterLevelUp"), "the level-up effect did not end");
		Back(scene);
	}

	[Fact]
	public void CharacterSaleSellsTheCharactersNotInUse()
	{
		long id = AddCharacter(3);
		lock (Server.Lock) Row(Server.Characters, "mycharacter_id", id)["exp"] = 200;
		ReloadCharacters();
		var scene = OpenCharacters();
		double gold = GameServer.State.Num(Server.User["gold"]);
		scene.OnClickedOpenSalePopup();
		var sale = WaitTop<SaleFriendsPopup>();
		Wait(() => GameFixture.Field<System.Collections.Generic.List<MBInfoCharacterData>>(sale, "m_listCharacter").Count > 0, "nothing to sell");
		sale.OnClickSelectAll();
		// The blank stand-in of the check mark starts shown, so the first tap unticks it: tick it again.
		if (GameFixture.Field<System.Collections.Generic.List<MBInfoCharacterData>>(sale, "m_listSaleCharacter").Count == 0) sale.OnClickSelectAll();
		double price = GameFixture.Field<double>(sale, "m_totalPrice");
		sale.OnClickedSale();
		var confirm = WaitTop<MBBasicBtn2PopupSell>();
		confirm.OnBtn0();
		var done = WaitTop<MBBasicBtn1Popup>();
		Assert.Null(Row(Server.Characters, "mycharacter_id", id));
		Assert.NotNull(User.usingCharacter);
		Assert.NotNull(Row(Server.Characters, "mycharacter_id", User.usingCharacter.m_i64InvenId));
		// The server pays what the popup quoted.
		Assert.True(price > 0);
		Assert.Equal(gold + price, GameServer.State.Num(Server.User["gold"]));
		Assert.Equal((int)(gold + price), User.nGold.Val);
		Assert.Null(User.GetCharInfoByInvenId(id));
		Back(scene);
	}

	// A character locked meanwhile (here on the server) is refused with the sale's own reason; nothing is sold.
	[Fact]
	public void CharacterSaleOfALockedCharacterIsRefusedWithItsReason()
	{
		long id = AddCharacter(3);
		ReloadCharacters();
		var scene = OpenCharacters();
		lock (Server.Lock) Row(Server.Characters, "mycharacter_id", id)["is_lock"] = 1;
		try
		{
			scene.OnClickedOpenSalePopup();
			var sale = WaitTop<SaleFriendsPopup>();
			Wait(() => GameFixture.Field<System.Collections.Generic.List<MBInfoCharacterData>>(sale, "m_listCharacter").Count > 0, "nothing to sell");
			sale.OnClickSelectAll();
			if (GameFixture.Field<System.Collections.Generic.List<MBInfoCharacterData>>(sale, "m_listSaleCharacter").Count == 0) sale.OnClickSelectAll();
			sale.OnClickedSale();
			WaitTop<MBBasicBtn2PopupSell>().OnBtn0();
			var error = WaitTop<MBBasicBtn1Popup>();
			Wait(() => error.m_lDesc.text != "", "no error text");
			Assert.Equal(MBText.http_error_title + "\n(1053)", error.m_lDesc.text);
			error.OnBtn0();
			Wait(() => Top() is MBBasicBtn1Popup reason && reason.m_lDesc.text == MBText.character_sell_text_result_fail_lock, "no reason given");
			Assert.NotNull(Row(Server.Characters, "mycharacter_id", id));
			Assert.NotNull(User.GetCharInfoByInvenId(id));
		}
		finally { lock (Server.Lock) GameServer.State.Remove(Server.Characters, "mycharacter_id", id); }
		ReloadCharacters();
		Back(scene);
	}

	// A character picked on the info tab is let go on the switch to the grade-up tab, where the main one is picked anew.
	[Fact]
	public void CharacterGradeUpMakesOneOfTheNextGrade()
	{
		long mainId = AddCharacter(2, GameServer.State.Int(Server.Rules["character_max_level"], 10));
		for (int i = 0; i < 3; i++) AddCharacter(2, 1);
		var scene = OpenCharacters(0);
		MBInfoCharacterData main = User.GetCharInfoByInvenId(mainId);
		scene.ClickedCharacter(main);
		scene.SetTab(2);
		Assert.Null(scene.CharMainSelection);
		scene.ClickedCharacter(main);
		scene.OnClickAutoSlotForGradeUp();
		var used = scene.ChaSubSelection.Select(c => c.m_i64InvenId).Append(mainId).ToList();
		Assert.Equal(4, used.Count);
		int gold = User.nGold.Val;
		scene.OnClickedGradeUp();

		var panel = GameFixture.Field<MBGradeUpPopupNew>(scene, "m_gradeup");
		Wait(() => !GameFixture.Field<bool>(scene, "isReqCharacterGradeUp") && !used.Contains(panel.m_mainCharacter.m_i64InvenId), "no grade-up result shown");
		MBInfoCharacterData made = panel.m_mainCharacter;
		Assert.Equal(main.GetCharacterData().m_eGrade + 1, made.GetCharacterData().m_eGrade);
		Assert.Equal(made.m_nId, GameServer.State.Int(Row(Server.Characters, "mycharacter_id", made.m_i64InvenId)["character_id"]));
		Assert.All(used, id => Assert.Null(Row(Server.Characters, "mycharacter_id", id)));
		Assert.All(used, id => Assert.Null(User.GetCharInfoByInvenId(id)));
		Assert.Equal(gold - MBInfoCharacterData.GetGradeUPPrice(main.GetCharacterData().m_eGrade), User.nGold.Val);
		Back(scene);
	}

	[Fact]
	public void CharacterGradeUpWithoutMaterialsIsRefused()
	{
		long mainId = AddCharacter(2, GameServer.State.Int(Server.Rules["character_max_level"], 10));
		var scene = OpenCharacters(2);
		scene.ClickedCharacter(User.GetCharInfoByInvenId(mainId));
		scene.OnClickedGradeUp();

		// The server's refusal (an error popup), then the scene's own failure notice.
		WaitTop<MBBasicBtn1Popup>().OnBtn0();
		Wait(() => GameFixture.Top() is MBBasicBtn1Popup p && GameFixture.Field<UILabel>(p, "m_lDesc").text == MBText.carddeck_evolution_fail_text, "no grade-up failure notice");
		Assert.False(GameFixture.Field<bool>(scene, "isReqCharacterGradeUp"));
		Assert.NotNull(Row(Server.Characters, "mycharacter_id", mainId));
		Assert.NotNull(User.GetCharInfoByInvenId(mainId));
		Back(scene);
	}

	[Fact]
	public void CharacterEquipAndLockAreSavedOnTheServer()
	{
		long id = AddCharacter(1, 1);
		var scene = OpenCharacters(0);
		MBInfoCharacterData character = User.GetCharInfoByInvenId(id);
		scene.ClickedCharacter(character);
		scene.OnClickedEquip();
		Wait(() => !scene.IsCardUsingNeedToSync, "the deck was not saved");
		Assert.Same(character, User.usingCharacter);
		lock (Server.Lock) Assert.Equal(new[] { id }, Server.Characters.OfType<JsonObject>().Where(c => GameServer.State.Int(c["deck"]) == 1).Select(c => GameServer.State.Long(c["mycharacter_id"])));

		// The lock button of the equipped character's card, then its unlock button.
		GameObject card = scene.GetCharacterView().UseCharNew.gameObject;
		scene.OnClickedLock(card);
		Wait(() => character.m_isLockMaterial == 1, "not locked");
		Assert.Equal(1, GameServer.State.Int(Row(Server.Characters, "mycharacter_id", id)["is_lock"]));
		scene.OnClickedUnLock(card);
		Wait(() => character.m_isLockMaterial == 0, "not unlocked");
		Assert.Equal(0, GameServer.State.Int(Row(Server.Characters, "mycharacter_id", id)["is_lock"]));
		Back(scene);
	}

	// ------------------------------------------------------------------ nation skills

	Scene300SkillManage OpenSkills() => Open<Scene300SkillManage>(() => MBGlobal.Instance().m_objBottomMenuUi.OnClickedLandmark_Skill(), MB_SCENE._300_NATION_SKILL_MANAGE);

	void AddSkills(params int[] ids)
	{
		foreach (int id in ids)
			Server.NationItems.Add(new JsonObject { ["my_nation_item_idx"] = Server.NextId(Server.NationItems, "my_nation_item_idx", 1), ["id"] = id, ["level"] = 1, ["exp"] = 0, ["grade"] = 1, ["deck_nation_code"] = 0, ["skill_active_pct"] = 10, ["deck_order_seq"] = 0 });
	}

	[Fact]
	public void NationSkillLevelUpSpendsTheMaterial()
	{
		AddSkills(14002, 14002);
		var scene = OpenSkills();
		Assert.Equal(Server.NationItems.Count, scene.m_listInventory.Count);
		Assert.Equal(Server.NationItems.Count.ToString(), scene.m_lbSkillCount.text);
		Assert.Equal(scene.m_listInventory, scene.m_gridInventory.Elements.Select(e => e.GetComponent<FMElementNationSkill>().GetSkillData()));
		scene.OnClickedTabLevelUp();
		int main = scene.m_listInventory.FindIndex(s => s.deck_nation_code == 0);
		int mat = scene.m_listInventory.FindIndex(main + 1, s => s.deck_nation_code == 0);
		FMNationSkillServerData target = scene.m_listInventory[main], material = scene.m_listInventory[mat];
		int level = target.level;
		scene.OnClickedInventory(main);
		scene.OnClickedInventory(mat);
		scene.OnClickedLevelUp();

		var popup = WaitTop<FMNationSkillLevelUpPopup>();
		Assert.Equal((level + 1).ToString(), popup.m_lbLevel.text);
		Assert.Equal(level + 1, GameServer.State.Int(Row(Server.NationItems, "my_nation_item_idx", target.my_nation_item_idx)["level"]));
		Assert.Null(Row(Server.NationItems, "my_nation_item_idx", material.my_nation_item_idx));
		Assert.DoesNotContain(scene.m_listInventory, s => s.my_nation_item_idx == material.my_nation_item_idx);
		// The tiles, filled again without the material, show each one's own skill icon.
		Assert.Equal(scene.m_listInventory.Select(s => MBDesignData.GetNationSkillData(s.id).img_num.ToString()), scene.m_gridInventory.Elements.Select(e => e.GetComponent<FMElementNationSkill>().m_sprSkill.spriteName));
		popup.OnClickClose();
		Back(scene);
	}

	[Fact]
	public void NationSkillMergeMakesOneOfTheNextGrade()
	{
		AddSkills(14003, 14003);
		var scene = OpenSkills();
		var pair = scene.m_listInventory.Where(s => s.deck_nation_code == 0 && s.id == 14003 && s.grade == 1).Take(2).ToList();
		// A pick on the level-up tab does not carry over to the merge tab.
		scene.OnClickedTabLevelUp();
		scene.OnClickedInventory(scene.m_listInventory.IndexOf(pair[0]));
		scene.OnClickedTabMerge();
		foreach (var s in pair) scene.OnClickedInventory(scene.m_listInventory.IndexOf(s));
		int count = Server.NationItems.Count;
		scene.OnClickedMerge();

		var popup = WaitTop<FMNationSkillMergePopup>();
		Assert.Equal(count - 1, Server.NationItems.Count);
		Assert.All(pair, s => Assert.Null(Row(Server.NationItems, "my_nation_item_idx", s.my_nation_item_idx)));
		Assert.Contains(scene.m_listInventory, s => s.id == 14003 && s.grade == 2);
		popup.OnClickClose();
		Back(scene);
	}

	[Fact]
	public void NationSkillSaleTakesTheSkillsAndPays()
	{
		lock (Server.Lock)
			Server.NationItems.Add(new JsonObject { ["my_nation_item_idx"] = Server.NextId(Server.NationItems, "my_nation_item_idx", 1), ["id"] = 14003, ["level"] = 1, ["exp"] = 0, ["grade"] = 2, ["deck_nation_code"] = 0, ["skill_active_pct"] = 10, ["deck_order_seq"] = 0 });
		var scene = OpenSkills();
		var spare = scene.m_listInventory.Where(s => s.deck_nation_code == 0).Select(s => s.my_nation_item_idx).ToList();
		double gold = GameServer.State.Num(Server.User["gold"]);
		scene.OnClickedSale();
		var sale = (SaleNationSkillPopup)GameFixture.Top();
		Wait(() => GameFixture.Field<System.Collections.Generic.List<FMNationSkillServerData>>(sale, "m_listNationSkill").Count > 0, "nothing to sell");
		// The order of getting, tapped twice: the arrow turns back up and the newest comes first.
		var listed = GameFixture.Field<System.Collections.Generic.List<FMNationSkillServerData>>(sale, "m_listNationSkill");
		sale.m_tab.Set(0, false);
		sale.OnClickedSortingTab(sale.m_tab);
		sale.OnClickedSortingTab(sale.m_tab);
		Assert.Equal(listed.Select(s => s.my_nation_item_idx).OrderByDescending(i => i), listed.Select(s => s.my_nation_item_idx));
		sale.OnClickedSortingGrade(sale.m_toggleGrade);
		sale.OnClickSelectAll();
		// The blank stand-in of the check mark starts shown, so the first tap unticks it: tick it again.
		if (GameFixture.Field<System.Collections.Generic.List<FMNationSkillServerData>>(sale, "m_listSellNationSkill").Count == 0) sale.OnClickSelectAll();
		double price = GameFixture.Field<double>(sale, "m_totalPrice");
		sale.OnClickedSale();
		WaitTop<MBBasicBtn2PopupSell>().OnBtn0();

		var done = WaitTop<MBBasicBtn1Popup>();
		Assert.True(price > 0);
		Wait(() => GameFixture.Field<UILabel>(done, "m_lDesc").text.Contains(MBUtil.GetCommaNumber(price)), "the reward is not shown");
		Assert.Equal(gold + price, GameServer.State.Num(Server.User["gold"]));
		Assert.Equal((int)(gold + price), User.nGold.Val);
		Assert.All(spare, id => Assert.Null(Row(Server.NationItems, "my_nation_item_idx", id)));
		Assert.DoesNotContain(scene.m_listInventory, s => spare.Contains(s.my_nation_item_idx));
		Back(scene);
	}

	// ------------------------------------------------------------------ building cards

	Scene021CardDeck OpenCardDeck() => Open<Scene021CardDeck>(() => MBGlobal.Instance().m_objBottomMenuUi.OnClickedLandmark_BuildingDeck(), MB_SCENE._021_CARD_DECK);

	/// <summary>Opens the deck scene and waits until its nation rows are bound and show a card that passes the test.</summary>
	MBCardFrame2 OpenDeckSlot(out Scene021CardDeck scene, Func<MBInfoCard, bool> which)
	{
		var deck = scene = OpenCardDeck();
		MBCardFrame2 slot = null;
		Wait(() => (slot = GameFixture.Field<System.Collections.Generic.Dictionary<MB_NATION, MBUIBuildingDeck2>>(deck.m_landTab, "m_deckList").Values
			.SelectMany(d => d.buildingSlots).FirstOrDefault(f => f != null && f.m_infoCard != null && which(f.m_infoCard))) != null, "no such card in the deck rows");
		return slot;
	}

	[Fact]
	public void BuildingCardLevelUpFromTheDeckRaisesTheLevel()
	{
		MBCardFrame2 slot = OpenDeckSlot(out var scene, c => !c.IsLevelMax());
		MBInfoCard card = slot.m_infoCard;
		long id = card.m_i64InvenId;
		int level = card.m_nLevel;
		double serverGold = GameServer.State.Num(Server.User["gold"]);

		UIEventListener.Get(slot.gameObject).onClick(slot.gameObject);
		var info = GameFixture.Field<MBUIBuildingInfoPopup>(scene.m_landTab, "m_infoPopup");
		Assert.True(info.gameObject.activeSelf);
		string quoted = info.m_lbBtnPrice.text;
		info.OnClickedBuildingLevelUp();

		Wait(() => User.listCard.Find(c => c.m_i64InvenId == id).m_nLevel == level + 1, "the card did not level up");
		Assert.Equal(level + 1, GameServer.State.Int(Row(Server.Cards, "mycard_id", id)["level"]));
		// The server charges the price on the button.
		Assert.Equal(quoted, (serverGold - GameServer.State.Num(Server.User["gold"])).ToString());
		// The blank stand-in of the mix-card picker starts shown (the prefab keeps it hidden until a mix).
		info.m_goCardSelectPopup.SetActive(false);
		info.OnClickX();
		Back(scene);
	}

	/// <summary>A building card on the server (spare, or in the given nation's deck), read by the client with the inventory.</summary>
	long AddCard(int cardId, int deckNation = 0)
	{
		long id = Server.NextId(Server.Cards, "mycard_id", 1);
		Server.Cards.Add(new JsonObject { ["mycard_id"] = id, ["card_id"] = cardId, ["level"] = 1, ["exp"] = 0, ["grade"] = 1, ["deck"] = deckNation > 0 ? 1 : 0, ["deck_nation"] = deckNation, ["price"] = 80000, ["get_time"] = 1767225600 });
		bool done = false;
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuildingInven(new NetResponse(r => done = true)));
		Wait(() => done && User.listCard.Exists(c => c.m_i64InvenId == id), "no building inventory");
		return id;
	}

	[Fact]
	public void BuildingCardPowerUpSpendsTheMaterials()
	{
		long spare = AddCard(FreeCardId((int)MB_NATION.South_Korea));
		MBCardFrame2 slot = OpenDeckSlot(out var scene, c => !c.IsLevelMax());
		long id = slot.m_infoCard.m_i64InvenId;
		int level = slot.m_infoCard.m_nLevel;
		// The card's info popup (as an inventory card's tap opens it), then its level-up button.
		MBUIStateManager.Instance.PushCardInfoPopupAdded(slot.m_infoCard).OnClickedLevelUp();
		var popup = WaitTop<MBBuildingCardPowerUpPopup>();
		Assert.Same(slot.m_infoCard, popup.m_mainCard);
		var subs = popup.m_listSub.Select(c => c.m_i64InvenId).ToList();
		Assert.Contains(spare, subs);
		popup.OnClickedPowerUp();

		Wait(() => User.listCard.Find(c => c.m_i64InvenId == id).m_nLevel == level + 1, "the card did not level up");
		Assert.Equal(level + 1, GameServer.State.Int(Row(Server.Cards, "mycard_id", id)["level"]));
		Assert.All(subs, m => Assert.Null(Row(Server.Cards, "mycard_id", m)));
		Assert.DoesNotContain(User.listCard, c => subs.Contains(c.m_i64InvenId));
		popup.OnClickClose();
		Back(scene);
	}

	// The deck scene's sell button opens the inventory in sell mode; the picked card is sold for the price quoted,
	// which the server pays.
	[Fact]
	public void BuildingCardSaleFromTheDeckPaysTheQuotedPrice()
	{
		long spare = AddCard(FreeCardId((int)MB_NATION.South_Korea));
		var scene = OpenCardDeck();
		MBInfoCard card = User.listCard.Find(c => c.m_i64InvenId == spare);
		double gold = GameServer.State.Num(Server.User["gold"]);
		int userGold = User.nGold.Val;
		scene.OnClickedSell();
		var sale = WaitTop<MBBuildingCardSellPopup>();
		Wait(() => sale.inventory.m_listCard.Contains(card), "the card is not listed");
		sale.inventory.OnClickedCard(sale.inventory.m_listCard.IndexOf(card));
		Assert.Equal("1", sale.m_lbSellCount.text);
		sale.OnClickedSell();
		int price = ((int)card.grade + 1) * 50;
		var confirm = WaitTop<MBBasicBtn2Popup>();
		Wait(() => confirm.m_lDesc.text == string.Format(MBText.carddeck_user_card_sell_popup_text, price), "the price is not quoted");
		confirm.OnBtn0();

		Wait(() => !sale.inventory.m_listCard.Contains(card), "the card was not sold");
		Assert.DoesNotContain(card, User.listCard);
		Assert.Null(Row(Server.Cards, "mycard_id", spare));
		Assert.Equal(gold + price, GameServer.State.Num(Server.User["gold"]));
		Assert.Equal(userGold + price, User.nGold.Val);
		Back(scene);
	}

	/// <summary>A kind of building card of the nation (0: without one) that the player does not hold: the player
	/// holds one card of each kind (a second one read from the server takes the first one's place).</summary>
	static int FreeCardId(int nation) => MBCard.s_listCard.First(k => k.m_nNationCode == nation && !k.m_isMaterial && !User.listCard.Exists(c => c.m_nId == k.m_nId)).m_nId;

	[Fact]
	public void BuildingCardMixGivesTheSpareCardsExpToADeckCard()
	{
		// The mix picks one of the first three cards of the nation's deck; a spare card of the nation is the material.
		const int korea = (int)MB_NATION.South_Korea;
		while (User.listCard.Count(c => c.m_deckNation == korea) < 3) AddCard(FreeCardId(korea), korea);
		long spare = AddCard(FreeCardId(korea));
		MBCardFrame2 slot = OpenDeckSlot(out var scene, c => c.m_i64InvenId == spare);
		UIEventListener.Get(slot.gameObject).onClick(slot.gameObject);
		var info = GameFixture.Field<MBUIBuildingInfoPopup>(scene.m_landTab, "m_infoPopup");
		info.OnClickedBuildingCardMix();

		// Mixing before a deck card is chosen only asks for one.
		info.OnCardMix();
		var ask = WaitTop<MBBasicBtn1Popup>();
		Wait(() => ask.m_lDesc.text == MBText.manage_building_reinforce_2, "no ask to choose a deck card");
		ask.OnBtn0();
		info.OnClickedSeleCard_1();
		MBInfoCard target = GameFixture.Field<MBCardFrame2>(info, "m_SelectCard").m_infoCard;
		int exp = target.m_nExp;
		info.OnCardMix();
		var confirm = WaitTop<MBBasicBtn2PopupSell>();
		string quote = confirm.m_lSellPrice.text;
		confirm.OnBtn0();

		// The card gains the exp that the confirmation quoted.
		Wait(() => !User.listCard.Exists(c => c.m_i64InvenId == spare) && !info.gameObject.activeSelf, "the mix did not end");
		Assert.Null(Row(Server.Cards, "mycard_id", spare));
		int mixed = GameServer.State.Int(Row(Server.Cards, "mycard_id", target.m_i64InvenId)["exp"]);
		Assert.True(mixed > exp);
		Assert.Equal(string.Format(MBText.landmark_upgrade_count, target.GetCard().StrName, mixed - exp), quote);
		Assert.Equal(mixed, User.listCard.Find(c => c.m_i64InvenId == target.m_i64InvenId).m_nExp);
		Back(scene);
	}

	[Fact]
	public void BuildingCardPutInADeckFromTheInventoryIsSaved()
	{
		// A card without a nation goes into any nation's deck.
		long spare = AddCard(FreeCardId(0));
		var scene = OpenCardDeck();
		Wait(() => scene.GetDeckRow(MB_NATION.South_Korea) != null, "no deck row of the nation");
		// "All lands" again lists the same rows: an odd count keeps its one filler.
		var land = scene.m_landTab;
		int rows = land.m_grid.Elements.Count;
		land.OnClickedLine(land.m_clickedLine[0]);
		Wait(() => GameFixture.Field<bool>(land, "isEnable"), "the lands were not listed again");
		for (int i = 0; i < 3; i++) EngineHost.Frame();
		Assert.Equal(rows, land.m_grid.Elements.Count);
		Assert.True(MBUtilBuilding.IsLackBuildingDeck(MB_NATION.South_Korea));
		scene.OnClickedInven(MB_NATION.South_Korea);
		var inven = scene.m_landTab.InvenPopup;

		// The panel lists every card the player holds.
		Assert.Equal(User.listCard.Count, inven.m_gridInven.Elements.Count);
		GameObject element = inven.m_gridInven.Elements[inven.m_listCard.FindIndex(c => c.m_i64InvenId == spare)];
		Assert.Equal(spare, element.GetComponent<MBCardFrame2>().m_infoCard.m_i64InvenId);
		UIEventListener.Get(element).onClick(element);

		Wait(() => GameServer.State.Int(Row(Server.Cards, "mycard_id", spare)["deck"]) == 1, "the deck was not saved");
		Assert.Equal((int)MB_NATION.South_Korea, GameServer.State.Int(Row(Server.Cards, "mycard_id", spare)["deck_nation"]));
		Wait(() => inven.BuildingDeckBuff.buildingSlots.Exists(f => f.m_infoCard?.m_i64InvenId == spare), "the deck does not show the card");
		inven.OnCloseBtn();
		Back(scene);
	}
}

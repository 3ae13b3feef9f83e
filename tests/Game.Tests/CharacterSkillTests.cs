using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Character grade-up and equip (with the material lock), and the nation-skill sale, each reached
/// from the main menu through the buttons' own handlers, against the server stand-in.
/// </summary>
[Collection("game")]
public class CharacterSkillTests
{
	readonly GameFixture m_game;

	public CharacterSkillTests(GameFixture game) { m_game = game; }

	static MBSceneManager Scenes => MBSceneManager.Instance();
	static MBUserInfo User => MBUserInfo.Instance;
	GameServer.State Server => m_game.Server.State;

	/// <summary>Runs frames until the condition holds, for at most 20 s of wall time (replies take wall time).</summary>
	void Wait(Func<bool> condition, string what)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		m_game.RunUntil(() => condition() || clock.Elapsed.TotalSeconds > 20);
		Assert.True(condition(), what + " (top: " + GameFixture.Top() + ", scene: " + Scenes.GetCurrentScene() + ")");
	}

	T WaitTop<T>() where T : MBUIState
	{
		Wait(() => GameFixture.Top() is T, "no " + typeof(T).Name + " on top");
		m_game.RunUntil(() => true);
		return (T)GameFixture.Top();
	}

	void CloseAll()
	{
		Wait(() =>
		{
			if (GameFixture.Top() is MBPopupLayer layer && !layer.IsCloseStart()) layer.CloseStart();
			return GameFixture.Top() == null;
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
		int calm = 0;
		Wait(() => (calm = Touchable() ? calm + 1 : 0) > 10, "the screen takes no touch");
		tap();
		T root = null;
		Wait(() => Scenes.GetCurrentScene() == scene && (root = Scenes.GetCurrentSceneState() as T) != null && Scenes.m_blnSceneChangeCompleted && Touchable(), "scene " + scene + " did not open");
		m_game.RunUntil(() => true);
		return root;
	}

	/// <summary>Closes what is open, then presses the scene's back key until the bare main menu is back.</summary>
	void Back(MBSceneUIState scene)
	{
		CloseAll();
		for (int i = 0; i < 3 && Scenes.GetCurrentSceneState() == scene; i++)
		{
			scene.OnClickedBackKey();
			var clock = System.Diagnostics.Stopwatch.StartNew();
			m_game.RunUntil(() => Scenes.GetCurrentSceneState() != scene || clock.Elapsed.TotalSeconds > 2);
		}
		bool fading = false;
		Wait(() =>
		{
			bool back = Scenes.GetCurrentScene() == MB_SCENE._010_MAIN_MENU && Scenes.m_lScene.Count == 1 && Scenes.m_blnSceneChangeCompleted;
			if (back && MBGlobal.Instance().m_MainFrame.ObjBG.enabled) fading = true;
			return back && fading && Touchable();
		}, "no way back to the main menu");
		CloseAll();
	}

	// A row of the server's state, read under its lock (the server answers on its own threads).
	JsonObject Row(JsonArray list, string key, long id) { lock (Server.Lock) return GameServer.State.Find(list, key, id); }

	// ------------------------------------------------------------------ characters

	/// <summary>Adds characters on the server and reads the inventory again, then opens the character scene at the tab.</summary>
	Scene100CharacterManageNew OpenCharacters(int tab)
	{
		bool done = false;
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterInven(new NetResponse(r => done = true), 0));
		Wait(() => done, "no character inventory");
		var scene = Open<Scene100CharacterManageNew>(() => (Scenes.GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu).TempDeepLink(12), MB_SCENE._100_CHARACTER_MANAGE);
		// The blank stand-in for the scene's prefab has no tab buttons: they are given first.
		MBUiTab tabs = GameFixture.Field<MBUiTab>(scene, "m_tab");
		while (tabs.m_listElement.Count < 3)
		{
			tabs.m_listElement.Add(new GameObject("tab" + tabs.m_listElement.Count));
			tabs.m_listElementEnable.Add(true);
		}
		scene.SetTab(tab);
		return scene;
	}

	long AddCharacter(int characterId, int level)
	{
		lock (Server.Lock)
		{
			long id = Server.NextId(Server.Characters, "mycharacter_id", 1);
			Server.Characters.Add(new JsonObject { ["mycharacter_id"] = id, ["character_id"] = characterId, ["level"] = level, ["exp"] = 0, ["deck"] = 0, ["is_lock"] = 0, ["get_time"] = 1767225600 });
			return id;
		}
	}

	[Fact]
	public void CharacterGradeUpMakesOneOfTheNextGrade()
	{
		long mainId = AddCharacter(2, GameServer.State.Int(Server.Rules["character_max_level"], 10));
		for (int i = 0; i < 3; i++) AddCharacter(2, 1);
		var scene = OpenCharacters(2);
		MBInfoCharacterData main = User.GetCharInfoByInvenId(mainId);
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

	[Fact]
	public void NationSkillSaleTakesTheSkillsAndPays()
	{
		lock (Server.Lock)
			Server.NationItems.Add(new JsonObject { ["my_nation_item_idx"] = Server.NextId(Server.NationItems, "my_nation_item_idx", 1), ["id"] = 14003, ["level"] = 1, ["exp"] = 0, ["grade"] = 2, ["deck_nation_code"] = 0, ["skill_active_pct"] = 10, ["deck_order_seq"] = 0 });
		var scene = Open<Scene300SkillManage>(() => MBGlobal.Instance().m_objBottomMenuUi.OnClickedLandmark_Skill(), MB_SCENE._300_NATION_SKILL_MANAGE);
		var spare = scene.m_listInventory.Where(s => s.deck_nation_code == 0).Select(s => s.my_nation_item_idx).ToList();
		double gold = GameServer.State.Num(Server.User["gold"]);
		scene.OnClickedSale();
		var sale = (SaleNationSkillPopup)GameFixture.Top();
		// The blank stand-in of the popup's prefab has no sort arrows: they are given before it starts.
		while (sale.m_listArrow.Count < 3) sale.m_listArrow.Add(new GameObject("arrow").AddComponent<UISprite>());
		Wait(() => GameFixture.Field<System.Collections.Generic.List<FMNationSkillServerData>>(sale, "m_listNationSkill").Count > 0, "nothing to sell");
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
}

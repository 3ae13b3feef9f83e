using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game per test run, as a player starts it: the server stand-in in-process on free ports with its
/// default state, the game pointed at it through GAME_SERVER_URL, then the player's boot from the logo
/// scene, run frame by frame until the main menu's start flow has ended.
/// </summary>
public sealed class GameFixture : IDisposable
{
	public const int MaxFrames = 3000000;

	// How long a wait may take before the test fails (wall clock: network replies take real time).
	public static readonly TimeSpan MaxWait = TimeSpan.FromSeconds(60);

	public GameServer.Server Server { get; }
	/// <summary>The main menu now open (a new object each time the player comes back to it), else null.</summary>
	public Scene010MainMenu MainMenu => Find<Scene010MainMenu>();

	public GameFixture()
	{
		Server = GameServer.Server.Start(0, 0, null);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.HttpUrl);
		Environment.SetEnvironmentVariable("GAME_PREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".json"));
		GamePlayer.Boot();
		bool started = false;
		Assert.True(RunUntil(() =>
		{
			CloseStartPopup();
			Scene010MainMenu menu = MainMenu;
			if (menu != null && menu.isMainNoticeFlow) started = true;
			return started && menu != null && !menu.isMainNoticeFlow;
		}), "the main menu's start flow did not end");
	}

	/// <summary>The notices met on the way to the main menu, each as "Class label=text ..." (see CloseStartPopup).</summary>
	public readonly List<string> StartPopups = new List<string>();
	MBPopupLayer m_startPopup;

	/// <summary>
	/// Called each frame on the way to the main menu: the notices that the server's replies open there (the title's
	/// emergency notice, the first visit's attendance, image notice, ranking result, achievement) are read and
	/// closed as the player does, once they have shown (a frame after they opened; an image once it has come).
	/// </summary>
	public void CloseStartPopup()
	{
		MBPopupLayer top = MBPopupLayer.GetTopPopup();
		bool notice = top is MBDailyBonusPopup || top is MBImageNoticePopup || top is MBWeeklyRankingResultPopup || top is Popup_Achievement
			|| (top is MBBasicBtn1Popup && Find<Scene002Title>() != null);
		if (!notice || top.IsCloseStart() || top is MBImageNoticePopup n && n.m_texImage.mainTexture == null) return;
		if (top != m_startPopup) { m_startPopup = top; return; }
		string seen = top.GetType().Name;
		foreach (UILabel label in top.GetComponentsInChildren<UILabel>()) if (!string.IsNullOrEmpty(label.text)) seen += " " + label.name + "=" + label.text;
		foreach (UITexture texture in top.GetComponentsInChildren<UITexture>()) if (texture.mainTexture != null) seen += " " + texture.name + "=" + texture.mainTexture.name;
		StartPopups.Add(seen);
		if (top is MBBasicBtn1Popup ok) ok.OnBtn0();
		else top.GetType().GetMethod("OnClickClose").Invoke(top, null);
	}

	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>The popup on top of the UI state stack, else null.</summary>
	public static MBUIState Top()
	{
		MBStack<MBUIState> stack = MBUIStateManager.Instance.m_sSceneState;
		return stack.Count == 0 ? null : stack.Peek();
	}

	/// <summary>A screen's own (often private) field, as the player sees it through that widget.</summary>
	public static T Field<T>(object owner, string name)
	{
		for (Type t = owner.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(owner);
		}
		throw new ArgumentException(name);
	}

	// Main menu -> game start -> original mode: the wait room scene on its channel panel, once its channels are set.
	public Scene011MakeRoom OpenChannels()
	{
		Scene010MainMenu menu = Find<Scene010MainMenu>();
		menu.OnClickedGameStart();
		menu.OnClickedOriginalMode();
		Scene011MakeRoom makeRoom = null;
		Assert.True(RunUntil(() =>
		{
			makeRoom = Find<Scene011MakeRoom>();
			if (makeRoom == null) return false;
			var open = GameFixture.Field<List<int>>(makeRoom, "m_listOpenPossible");
			return open != null && open.Contains(GameFixture.Field<int>(makeRoom, "m_selectChannel")) && !FMCoupleGuide.IsPossible();
		}), "no channel panel");
		// The couple-event guide opens on the first visit: closed as the player does.
		FMCoupleGuide guide = Find<FMCoupleGuide>();
		if (guide != null) guide.OnClickClose();
		Assert.True(RunUntil(() => MBUIStateManager.Instance.m_sSceneState.Count == 0));
		return makeRoom;
	}

	/// <summary>Runs frames until the condition holds; false if it did not within MaxWait.</summary>
	public bool RunUntil(Func<bool> condition)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed > MaxWait) return false;
			EngineHost.Frame();
		}
		return true;
	}

	public void Dispose() { Server.Stop(); }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture> { }

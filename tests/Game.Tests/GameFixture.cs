using System;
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

	public GameServer.Server Server { get; }
	public Scene010MainMenu MainMenu { get; private set; }

	public GameFixture()
	{
		Server = GameServer.Server.Start(0, 0, null);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.HttpUrl);
		Environment.SetEnvironmentVariable("GAME_PREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".json"));
		GamePlayer.Boot();
		bool started = false;
		Assert.True(EngineHost.RunUntil(() =>
		{
			MainMenu = UnityEngine.Object.FindObjectOfType<Scene010MainMenu>();
			if (MainMenu != null && MainMenu.isMainNoticeFlow) started = true;
			return started && !MainMenu.isMainNoticeFlow;
		}, MaxFrames), "the main menu's start flow did not end");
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

	/// <summary>Runs frames until the condition holds; false if it never did.</summary>
	public bool RunUntil(Func<bool> condition) { return EngineHost.RunUntil(condition, MaxFrames); }

	public void Dispose() { Server.Stop(); }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture> { }

// Stand-in for the Unity player: the program's start. Loads the game assembly, maps each engine scene to its
// root class, loads the first scene and runs the frame loop until the game quits.
// Usage: Player [--frames N]   (stop after N frames); commands on standard input: see PlayerInput.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class GamePlayer
{
	/// <summary>The first scene (build index 0).</summary>
	public const string FirstScene = "Scene_001_Logo";

	/// <summary>Engine scene name -> root class name in the game assembly.</summary>
	public static readonly IReadOnlyDictionary<string, string> SceneRoots = new Dictionary<string, string>
	{
		{ "Scene_001_Logo", "Scene001Logo" },
		{ "Scene_000_Common", "MBMainFrame" },
		{ "Scene_002_Title", "Scene002Title" },
		{ "Scene_010_MainMenu", "Scene010MainMenu" },
		{ "Scene_012_WaitRoom", "Scene012WaitRoom" },
		{ "Scene_013_Game", "Scene013Game" },
		{ "Scene_021_CardDeck", "Scene021CardDeck" },
		{ "Scene_021_CardDeck6", "Scene021CardDeck" },
		{ "Scene_100_CharacterManage_new", "Scene100CharacterManageNew" },
		{ "Scene_200_DiceManage", "Scene200DiceManage" },
		{ "Scene_401_StoreCharacter1", "Scene401StoreCharacter" },
		{ "Scene_402_StoreBuilding1", "Scene400Store1" },
		{ "Scene_403_StoreEnergy", "Scene400Store1" },
		{ "Scene_404_StoreGold", "Scene400Store1" },
		{ "Scene_405_StoreGem", "Scene400Store1" },
		{ "Scene_Loading", "SceneLoading" },
		{ "Scene_017_Result", "Scene017Result" },
		{ "Scene_300_SkillManage", "Scene300SkillManage" },
		{ "Scene_030_Competition", "Scene030Competition" },
		{ "Scene_Restart", "SceneRestart" },
		{ "Scene_CharacterViewer", "SceneCharacterViewer" },
	};

	/// <summary>
	/// Serialized fields whose prefab content the blank prefab must match: "Class.field" -> for a list that the prefab
	/// fills and the code indexes, how many blank entries it holds (the most that the code indexes); for a single
	/// object, 0: the prefab leaves it empty and the game's code fills it.
	/// </summary>
	public static readonly IReadOnlyDictionary<string, int> PrefabListCounts = new Dictionary<string, int>
	{
		{ "MBUiTab.m_listElement", 6 },                       // the building cards' tabs: MBUIBuildingTab.BUILDINGTAB_TYPE
		{ "SaleNationSkillPopup.m_listArrow", 3 },            // the sort arrows: OnClickedSortingTab, SortingCurrentTab
		{ "FMPopupBlock.m_listBtnBgOn", 4 },                  // the four report reasons: SetBtnBg
		{ "FMPopupBlock.m_listLabelInfo", 4 },
		{ "Scene030Competition.m_listTrophyItemObject", 4 },  // the trophy shop's fixed slots: UpdateUI
		{ "MBUIBuildingTabLand.m_clickedLine", 5 },           // all lands and the four lines: OnClickedLine
		{ "MBResultPopup.m_openPackPopup", 0 },               // a prefab holds no scene object: the game scene's pack
		{ "PopupPrisonSelect.m_listButton", 4 },              // dice, pay, the two exit keys: AddPopup_PrisonSelect
		{ "PopupSellLand.m_listButton", 3 },                  // the sell popup's buttons and lines: AddPopup_SellSelect
		{ "PopupSellLand.m_listElement", 2 },
		{ "MBPopupButton.m_listEditElement", 2 },             // a button's labels: the prison's price (edit 1)
		{ "MBReceiveAllResultPopup.m_listAmount", 6 },        // a sum for each kind of reward received: SetRewardInfo
	};

	/// <summary>
	/// The events of the clips that the game plays and then waits for (the clips are art, not shipped): state name ->
	/// the method and argument that the clip's event calls.
	/// </summary>
	public static readonly IReadOnlyDictionary<string, (string method, object argument)> AnimationEvents = new Dictionary<string, (string, object)>
	{
		{ "Result_box_2_ani", ("OnAniEventClick", 0) },   // the result's box opens: MBResultPopup opens the reward
	};

	public static (string method, object argument)? ResolveAnimationEvent(string state)
	{
		return AnimationEvents.TryGetValue(state, out var clipEvent) ? clipEvent : null;
	}

	public static int? ResolvePrefabListCount(Type owner, string field)
	{
		return PrefabListCounts.TryGetValue(owner.Name + "." + field, out int count) ? count : null;
	}

	static Assembly s_Game;

	/// <summary>The root class of a scene, looked up by name in the game assembly (null if there is none).</summary>
	public static Type ResolveSceneRoot(string sceneName)
	{
		if (sceneName == null || !SceneRoots.TryGetValue(sceneName, out string className)) return null;
		if (s_Game == null) s_Game = Assembly.Load("Assembly-CSharp");
		return s_Game.GetType(className, false);
	}

	static Dictionary<string, List<Type>> s_Prefabs;

	/// <summary>
	/// The script class a blank prefab carries: the game names its prefabs in static string fields of the classes
	/// they carry (StateName, StateName_01 ..., prefabName); the last path segment is the prefab's name.
	/// </summary>
	public static Type ResolvePrefabComponent(string prefabName, Type requested)
	{
		if (s_Prefabs == null)
		{
			s_Prefabs = new Dictionary<string, List<Type>>();
			if (s_Game == null) s_Game = Assembly.Load("Assembly-CSharp");
			foreach (Type t in s_Game.GetTypes())
			{
				if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType != typeof(string) || !(f.Name.StartsWith("StateName") || f.Name == "prefabName")) continue;
					string path = f.GetValue(null) as string;
					if (string.IsNullOrEmpty(path)) continue;
					string name = path.Substring(path.LastIndexOf('/') + 1);
					if (!s_Prefabs.TryGetValue(name, out List<Type> types)) s_Prefabs[name] = types = new List<Type>();
					types.Add(t);
				}
			}
		}
		if (!s_Prefabs.TryGetValue(prefabName, out List<Type> carried)) return null;
		return carried.Find(t => requested.IsAssignableFrom(t));
	}

	/// <summary>Sets the engine up for the game and loads the first scene (no frame runs yet).</summary>
	public static void Boot()
	{
		EngineHost.SceneRootResolver = ResolveSceneRoot;
		EngineHost.PlaceholderComponentResolver = ResolvePrefabComponent;
		EngineHost.PlaceholderListCountResolver = ResolvePrefabListCount;
		EngineHost.AnimationEventResolver = ResolveAnimationEvent;
		EngineHost.LoadFirstScene(FirstScene);
	}

	/// <summary>Runs frames until the game quits or maxFrames ran (negative: no limit); returns the frames run.
	/// onSceneChange gets one line whenever the set of loaded scenes changes.</summary>
	public static int Run(int maxFrames, Action<string> onSceneChange, Action beforeFrame = null)
	{
		string shown = null;
		int frames = 0;
		while (!EngineHost.QuitRequested && (maxFrames < 0 || frames < maxFrames))
		{
			string loaded = LoadedScenes();
			if (loaded != shown)
			{
				shown = loaded;
				if (onSceneChange != null) onSceneChange(SceneLine());
			}
			if (beforeFrame != null) beforeFrame();
			EngineHost.Frame();
			frames++;
		}
		return frames;
	}

	static string LoadedScenes()
	{
		List<string> names = new List<string> { SceneManager.GetActiveScene().name };
		for (int i = 0; i < SceneManager.sceneCount; i++) names.Add(SceneManager.GetSceneAt(i).name);
		return string.Join("|", names);
	}

	// "active scene: its root objects [other loaded scenes] (kept: DontDestroyOnLoad roots)"
	public static string SceneLine()
	{
		Scene active = SceneManager.GetActiveScene();
		List<string> names = new List<string>();
		foreach (GameObject go in active.GetRootGameObjects()) names.Add(go.name);
		List<string> others = new List<string>();
		for (int i = 0; i < SceneManager.sceneCount; i++)
			if (SceneManager.GetSceneAt(i) != active) others.Add(SceneManager.GetSceneAt(i).name);
		List<string> kept = new List<string>();
		foreach (Transform t in (Transform[])Object.FindObjectsOfType(typeof(Transform)))
			if (t.parent == null && t.gameObject.scene.name == "DontDestroyOnLoad") kept.Add(t.name);
		return active.name + ": " + string.Join(", ", names)
			+ (others.Count > 0 ? " [also loaded: " + string.Join(", ", others) + "]" : "")
			+ (kept.Count > 0 ? " (kept: " + string.Join(", ", kept) + ")" : "");
	}
}

/// <summary>
/// The player's input, standing in for the touch screen: lines on standard input. `call Class.Method[@ObjectName]
/// [args]` invokes that public method on the live (active) object of that class, as tapping the button wired to it
/// would; with @ObjectName, on the one on the object of that name or under an ancestor of that name (rows made by
/// MBGrid are named Element_N; "Element_2/m_recvBT": the one of that name in that row). Args are parsed to the
/// parameter types, a GameObject argument by the object's name; a method that returns IEnumerator runs as a
/// coroutine. `show` prints the open screens, popups and players' boards with the texts of their labels; `quit` ends the run.
/// </summary>
public static class PlayerInput
{
	static readonly ConcurrentQueue<string> s_Lines = new ConcurrentQueue<string>();

	public static void Listen()
	{
		new Thread(() => { string line; while ((line = Console.In.ReadLine()) != null) s_Lines.Enqueue(line); }) { IsBackground = true }.Start();
	}

	public static void Poll()
	{
		while (s_Lines.TryDequeue(out string line))
		{
			try { Console.WriteLine(Run(line.Trim())); }
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
		}
	}

	public static string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		switch (words[0])
		{
			case "quit": Application.Quit(); return "quit";
			case "show": return Show();
			case "call":
				string[] aim = words.Length < 2 ? new string[0] : words[1].Split('@', 2);
				if (aim.Length == 0 || aim[0].LastIndexOf('.') < 1) return "usage: call Class.Method[@ObjectName] [args]";
				string cls = aim[0].Substring(0, aim[0].LastIndexOf('.')), name = aim[0].Substring(cls.Length + 1);
				Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(cls, false)).FirstOrDefault(t => t != null);
				if (type == null) return "no class " + cls;
				Component target = typeof(Component).IsAssignableFrom(type) ? Live(type, aim.Length > 1 ? aim[1] : null) : null;
				MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length >= words.Length - 2 && x.GetParameters().Skip(words.Length - 2).All(p => p.IsOptional));
				if (m == null) return "no public method " + aim[0] + " taking " + (words.Length - 2) + " arguments";
				if (!m.IsStatic && target == null) return "no open " + cls + (aim.Length > 1 ? " on " + aim[1] : "");
				ParameterInfo[] ps = m.GetParameters();
				object[] values = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					Type pt = ps[i].ParameterType;
					values[i] = i + 2 >= words.Length ? ps[i].DefaultValue
						: pt == typeof(GameObject) ? Named(words[i + 2])
						: pt.IsEnum ? Enum.Parse(pt, words[i + 2]) : Convert.ChangeType(words[i + 2], pt, CultureInfo.InvariantCulture);
				}
				object result = m.Invoke(target, values);
				if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
				return "called " + words[1];
		}
		return "commands: call Class.Method[@ObjectName] [args] | show | quit";
	}

	// The live (active) component of that class; with a name, the one on the object of that name or under an ancestor
	// of that name ("Row/Button": on or under a Button that is under a Row).
	static Component Live(Type type, string objectName)
	{
		string[] names = objectName == null ? new string[0] : objectName.Split('/');
		foreach (Component c in (Component[])Object.FindObjectsOfType(type))
		{
			int k = names.Length - 1;
			for (Transform t = c.transform; t != null && k >= 0; t = t.parent)
				if (t.name == names[k]) k--;
			if (k < 0) return c;
		}
		return null;
	}

	// A GameObject argument (a button handed to its handler) is named: the first active object of that name.
	static GameObject Named(string name)
	{
		foreach (Transform t in (Transform[])Object.FindObjectsOfType(typeof(Transform)))
			if (t.name == name) return t.gameObject;
		throw new ArgumentException("no object named " + name);
	}

	// The loaded scenes, then each open popup (an active, instantiated object carrying a popup class) with its labels.
	static string Show()
	{
		StringBuilder sb = new StringBuilder(GamePlayer.SceneLine());
		foreach (MonoBehaviour mb in (MonoBehaviour[])Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			bool board = mb.GetType().Name == "MBGameUserInfo";	// a player's board in a game
			if (!(board || IsPopup(mb.GetType()) && EngineHost.IsInstantiated(mb.gameObject)) || !mb.gameObject.activeInHierarchy) continue;
			sb.Append(board ? "\nboard " : "\npopup ").Append(mb.GetType().Name).Append(" (").Append(mb.name).Append(")");
			foreach (Component c in mb.GetComponentsInChildren<Component>())
			{
				PropertyInfo text = c.GetType().Name == "UILabel" ? c.GetType().GetProperty("text") : null;
				string value = text == null ? null : text.GetValue(c) as string;
				if (!string.IsNullOrEmpty(value)) sb.Append("\n  ").Append(c.name).Append(": ").Append(value);
			}
		}
		return sb.ToString();
	}

	static bool IsPopup(Type t)
	{
		for (; t != null; t = t.BaseType)
			if (t.Name == "UIPopupBase") return true;
		return false;
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		int maxFrames = -1;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--frames" && i + 1 < args.Length) maxFrames = int.Parse(args[++i]);
			else
			{
				Console.Error.WriteLine("usage: Player [--frames N]");
				return 2;
			}
		}
		GamePlayer.Boot();
		PlayerInput.Listen();
		// Frames are paced at the engine's frame time, so the game's clock follows the wall clock.
		Stopwatch clock = Stopwatch.StartNew();
		int frames = GamePlayer.Run(maxFrames, line => Console.WriteLine(line), () =>
		{
			PlayerInput.Poll();
			int wait = (int)(EngineHost.FrameDeltaTime * 1000) - (int)clock.ElapsedMilliseconds;
			if (wait > 0) Thread.Sleep(wait);
			clock.Restart();
		});
		Console.WriteLine("stopped after " + frames + " frames" + (EngineHost.QuitRequested ? " (quit)" : ""));
		return 0;
	}
}

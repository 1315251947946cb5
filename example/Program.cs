/*
 * The start: plays Unity's part and no more. It builds the scenes `login`, `loading` and `play` from
 * the project's classes and prefabs, as the scene files would, runs frames on the engine stand-in,
 * reads typed commands and prints the screen as text after each one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Seconds of frames that Command runs after each handled command, so timed steps such as
	/// coroutines and tweens advance before the screen is printed.
	/// </summary>
	const float SettleSeconds = 1.0f;

	public static void Main(string[] args)
	{
		int seed = 1;
		string data = Path.Combine(Path.GetTempPath(), "game-data");
		string cloud = null;
		// Arguments are read as flag and value pairs: an unknown flag is skipped with its value,
		// and a last flag with no value is ignored.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--seed": seed = int.Parse(args[i + 1]); break;
				case "--data": data = args[i + 1]; break;
				case "--cloud": cloud = args[i + 1]; break;
			}
		}
		// Seeding Unity's random generator with the same seed gives the same sequence, so a run
		// with equal seed and input repeats itself.
		UnityEngine.Random.InitState(seed);
		Boot(data, cloud);
		Print();

		string line;
		// Reading stops at end of input or as soon as the game has quit.
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
				continue;
			// Each command is echoed with "> " so the printed screens can be matched to their
			// commands.
			Console.WriteLine("> " + line);
			Command(line);
			// After a quit no screen is printed.
			if (Host.HasQuit)
				break;
			Print();
		}
	}

	/// <summary>Registers the scenes, loads the first and runs until the game has started by itself.</summary>
	public static void Boot(string data, string cloud)
	{
		// CreateDirectory also succeeds when the folder already exists, so a data folder from an
		// earlier run is reused.
		Directory.CreateDirectory(data);
		Host.DataPath = data;
		// Without --cloud, the cloud store lives in a "cloud" folder inside the data folder.
		VoxelBusters.NativePlugins.CloudServices.StorePath = cloud ?? Path.Combine(data, "cloud");
		Host.RegisterScene("login", BuildLogin);
		// The loading scene gets an empty builder, so loading it creates no objects.
		Host.RegisterScene("loading", () => { });
		Host.RegisterScene("play", BuildPlay);
		Host.Start("login");
		// Twelve seconds of frames let the login window's timed logo steps and its two-second
		// start wait proceed without any typed command.
		Host.Run(12f);
	}

	// ---- scenes -------------------------------------------------------------------------------

	static void BuildLogin()
	{
		// Every manager component sits on one GameObject, as in the login scene.
		var managers = new GameObject("GameManager");
		managers.AddComponent<CResourcesManager>();
		var game = managers.AddComponent<CGameManager>();
		game.m_Locale = ELOCAL.Global;
		game.m_StoreType = EPAYMENT_STORE.EPAYMENT_STORE_GOOGLE;
		game.m_FpsComponent = managers.AddComponent<CFPS>();
		managers.AddComponent<CSceneManager>();
		var sound = managers.AddComponent<CSoundAction>();
		// Both audio sources are child objects of the managers object, so they move and are
		// destroyed with it.
		sound.m_BGMSource = new GameObject("BGM").AddComponent<AudioSource>();
		sound.m_BGMSource.transform.parent = managers.transform;
		sound.m_SESource = new GameObject("SE").AddComponent<AudioSource>();
		sound.m_SESource.transform.parent = managers.transform;
		managers.AddComponent<CGameControlManager>();
		managers.AddComponent<AdMobManager>();
		managers.AddComponent<IAPManager>();
		managers.AddComponent<CGameServiceController>();
		managers.AddComponent<CCloudServiceManager>();
		managers.AddComponent<CFireBaseManager>();

		var ui = new GameObject("UIRoot");
		// The UI layer set here is copied to UICamera and MainUIRoot by Child.
		ui.layer = LayerMask.NameToLayer("UI");
		var root = ui.AddComponent<CWindowRoot>();
		root.m_UiRoot = ui.AddComponent<UIRoot>();
		var camera = Child(ui, "UICamera");
		root.m_UICamera2D = camera.AddComponent<Camera>();
		root.m_UICamera = camera.AddComponent<UICamera>();
		root.m_MainUIRoot = Child(ui, "MainUIRoot");
		// CreateMsgBox and CreateMsgBoxCash instantiate these prefabs; if a load fails the field
		// is null and those methods only log a warning and return null.
		root.m_MsgBox_Prefab = Resources.Load("Windows/MsgBox") as GameObject;
		root.m_MsgBoxCash = Resources.Load("Windows/MsgBoxCash") as GameObject;
		// Both windows are children of MainUIRoot, which Print walks to list the shown windows.
		NGUITools.AddChild(root.m_MainUIRoot, Resources.Load("Windows/WaitingWindow") as GameObject);
		NGUITools.AddChild(root.m_MainUIRoot, Resources.Load("Windows/LoginWindow") as GameObject);
	}

	static void BuildPlay()
	{
		var camera = new GameObject("Main Camera");
		// The MainCamera tag makes this camera Camera.main, which Swipe and Pick use to turn world
		// positions into screen points.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		var pan = new GameObject("PanManager");
		var panManager = pan.AddComponent<CPanManager>();
		panManager.PanMoveTime = 0.1f;
		var touch = Child(pan, "TouchArea");
		touch.layer = LayerMask.NameToLayer("InputArea");
		panManager.TouchArea = touch.AddComponent<BoxCollider>();
		// A 1000 by 1000 box, so presses that Swipe sends land on the touch area.
		panManager.TouchArea.size = new Vector3(1000f, 1000f, 1f);
		panManager.swipeDector = pan.AddComponent<SwipeDetector>();
		var fireWork = Child(pan, "FireWork");
		// The firework object starts inactive.
		fireWork.SetActive(false);
		panManager.FireWork = fireWork.AddComponent<CParticleEffect>();
		panManager.FireWork.baseParticle = fireWork.AddComponent<ParticleSystem>();

		var bg = new GameObject("BGManager");
		var bgManager = bg.AddComponent<CBGManager>();
		bgManager.BG = Child(bg, "BG").AddComponent<UITexture>();
		// Three flare textures, named Flare_1 to Flare_3, each on an inactive child.
		bgManager.m_Flares = new UITexture[3];
		for (int i = 0; i < bgManager.m_Flares.Length; i++)
		{
			var flare = Child(bg, "Flare_" + (i + 1));
			flare.SetActive(false);
			bgManager.m_Flares[i] = flare.AddComponent<UITexture>();
		}

		new GameObject("PoolManager").AddComponent<PoolManager>();
		new GameObject("DynamicPoolManager").AddComponent<DynamicPoolManager>();
		new GameObject("ScoreAction").AddComponent<CScoreAction>().m_RunType = ESCORE_RUN_TYPE.DEF;
	}

	/// <summary>
	/// Copies the parent's layer so children of UIRoot stay on the UI layer.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.layer = parent.layer;
		return go;
	}

	// ---- commands -----------------------------------------------------------------------------

	public static void Command(string line)
	{
		// Words are split on spaces with empties dropped; Main never passes an empty line, so
		// words[0] exists.
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "left": Swipe(-1, 0); break;
			case "right": Swipe(1, 0); break;
			case "up": Swipe(0, 1); break;
			case "down": Swipe(0, -1); break;
			case "pick": Pick(int.Parse(words[1]), int.Parse(words[2])); break;
			// The count is optional and defaults to 1, the first matching button.
			case "tap": Tap(words[1], words[2], words.Length > 3 ? int.Parse(words[3]) : 1); break;
			case "back": Host.KeyDown(KeyCode.Escape); break;
			// Invariant culture makes "0.5" parse the same whatever the system locale.
			case "wait": Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "pause": Host.Pause(true); break;
			case "resume": Host.Pause(false); break;
			case "push":
				// Substring(5) drops "push " and the rest is split on '|': "push A|B" delivers "A"
				// and "B", and "push A" delivers "A" with an empty second part.
				string[] parts = line.Substring(5).Split('|');
				Firebase.Messaging.FirebaseMessaging.Deliver(parts[0], parts.Length > 1 ? parts[1] : "");
				break;
			// show changes nothing; the settle frames below run and Main then prints.
			case "show": break;
			// quit returns before the settle frames.
			case "quit": Host.Quit(); return;
			// An unknown command runs no frames.
			default: Console.WriteLine("unknown command: " + words[0]); return;
		}
		Host.Run(SettleSeconds);
	}

	static void Swipe(int dx, int dy)
	{
		// PanMgr is null until the play scene has built the board.
		if (Global.PanMgr == null)
		{
			Console.WriteLine("no board");
			return;
		}
		// Presses at the touch area's screen point and releases 200 pixels away in the given
		// direction, so "left" releases at x minus 200.
		Vector3 from = Camera.main.WorldToScreenPoint(Global.PanMgr.TouchArea.transform.position);
		Host.MouseDown(from);
		// One frame between press and release puts them in separate frames.
		Host.Frame();
		Host.MouseUp(from + new Vector3(dx * 200f, dy * 200f, 0f));
	}

	static void Pick(int row, int col)
	{
		if (Global.PanMgr == null || Global.PanMgr.PanBase == null)
		{
			Console.WriteLine("no board");
			return;
		}
		// pans is indexed row first, then column.
		Vector3 at = Camera.main.WorldToScreenPoint(Global.PanMgr.PanBase.pans[row][col].transform.position);
		Host.MouseDown(at);
		Host.Frame();
		Host.MouseUp(at);
	}

	// Presses the Nth shown button under the shown objects of that name whose onClick names the method,
	// through the button's own click, as NGUI does on a touch.
	static void Tap(string objectName, string method, int nth)
	{
		// Searches every root's tree for active objects of that name, takes their enabled buttons
		// whose onClick names the method, and skips nth minus 1 of them, so nth is counted from 1.
		UIButton button = Host.RootObjects().SelectMany(Descendants).Where(g => g.name == objectName && g.activeInHierarchy)
			.SelectMany(g => g.GetComponentsInChildren<UIButton>())
			.Where(b => b.enabled && b.onClick.Any(d => d.methodName == method)).Skip(nth - 1).FirstOrDefault();
		if (button != null)
		{
			Invoke(button.OnClick);
			return;
		}
		// A public call of a manager that Global holds (e.g. UserDataManager), by its class name.
		object manager = typeof(Global).GetProperties(BindingFlags.Public | BindingFlags.Static)
			.Where(p => p.PropertyType.Name == objectName).Select(p => p.GetValue(null)).FirstOrDefault();
		// Only a public method with no parameters matches.
		MethodInfo call = manager?.GetType().GetMethod(method, Type.EmptyTypes);
		if (call != null)
		{
			// DoNotWrapExceptions lets the handler's own exception reach Invoke's catch instead of
			// a TargetInvocationException wrapping it.
			Invoke(() => call.Invoke(manager, BindingFlags.DoNotWrapExceptions, null, null, null));
			return;
		}
		Console.WriteLine("no control " + objectName + " " + method);
	}

	// As Unity does with a UI message, an exception in the handler is logged and the game goes on.
	static void Invoke(Action press)
	{
		// The exception is written to Host.Log and not rethrown, so the command loop keeps
		// running.
		try
		{
			press();
		}
		catch (Exception e)
		{
			Host.Log.WriteLine("Exception: " + e);
		}
	}

	/// <summary>
	/// Depth first: each object comes before its children, and children in transform order.
	/// </summary>
	static System.Collections.Generic.IEnumerable<GameObject> Descendants(GameObject go)
	{
		yield return go;
		foreach (Transform child in go.transform)
			foreach (var d in Descendants(child.gameObject))
				yield return d;
	}

	// ---- screen -------------------------------------------------------------------------------

	public static void Print()
	{
		var sb = new StringBuilder("=== screen\n");
		// The board is printed only while its object is active in the hierarchy.
		if (Global.PanMgr != null && Global.PanMgr.PanBase != null && Global.PanMgr.PanBase.gameObject.activeInHierarchy)
		{
			for (int y = 0; y < Global.PanMgr.PanBase.pans.Length; y++)
			{
				// Reads four columns of each row; an INVALID_VALUE cell prints as "." and any
				// other as GetNumTableString of its index, each padded to five characters.
				var cells = Enumerable.Range(0, 4).Select(x => Global.PanMgr.PanBase.pans[y][x].numTableIdx)
					.Select(i => i == GlobalValue.INVALID_VALUE ? "." : GlobalValue.GetNumTableString(i));
				sb.Append("board | ").Append(string.Join(" ", cells.Select(c => c.PadLeft(5)))).Append('\n');
			}
		}
		// Each active child of MainUIRoot prints one line: its name in brackets, then the text of
		// its enabled, non-empty labels joined by " | ".
		if (Global.WindowMgr.Win_Root != null && Global.WindowMgr.Win_Root.m_MainUIRoot != null)
		{
			foreach (Transform window in Global.WindowMgr.Win_Root.m_MainUIRoot.transform)
			{
				if (!window.gameObject.activeInHierarchy)
					continue;
				var labels = window.GetComponentsInChildren<UILabel>()
					.Where(l => l.enabled && !string.IsNullOrEmpty(l.text))
					.Select(l => l.text.Replace("\n", " "));
				sb.Append('[').Append(window.name).Append("] ").Append(string.Join(" | ", labels));
				// Message boxes also list their button object names in braces, which name the
				// objects the tap command can search under.
				if (window.GetComponent<CMsgBox>() != null || window.GetComponent<CMsgBoxCash>() != null)
				{
					var buttons = window.GetComponentsInChildren<UIButton>().Select(b => b.name);
					sb.Append(" {").Append(string.Join(", ", buttons)).Append('}');
				}
				sb.Append('\n');
			}
		}
		Console.Write(sb.ToString());
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a scene as Unity would load it (created inactive, every field wired, then activated) and
/// turns typed commands into input, running frames after each.
/// </summary>
public class Stage
{
	/// <summary>
	/// At one frame per 1/60 s this is two seconds of game time. Load runs it after building, and
	/// Execute runs it after every command that breaks out of its switch, so waits and coroutines
	/// can finish before the next command or Show.
	/// </summary>
	public const int SettleFrames = 120;
	public readonly string Scene;
	/// <summary>
	/// Keys are "Prefix/Type", for example "Home/Play". These are the names that press takes and
	/// that Show lists, and the same strings are the buttons' object names.
	/// </summary>
	public readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
	public readonly Dictionary<string, Text> Texts = new Dictionary<string, Text>();
	public Light Light;
	public GameObject[] Tray;
	/// <summary>
	/// Set only in the blur scene. Show prints the blur value only when this is non-null.
	/// </summary>
	public Renderer BlurPlane;
	GameObject root;

	Stage(string scene) { Scene = scene; }

	public static Stage Load(string scene, int? seed = null)
	{
		// Reset must come first. It kills objects and Resources assets left by an earlier Load,
		// clears coroutines and input, and lowers QuitCalled.
		Frame.Reset();
		// With no seed, UnityEngine.Random keeps whatever state it already had.
		if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
		Stage stage = new Stage(scene);
		stage.root = new GameObject(scene);
		// While the root is inactive, AddComponent does not wake what it adds, because it wakes
		// only when activeInHierarchy is true. This holds back every Awake until the scene is
		// fully wired.
		stage.root.SetActive(false);
		// The camera sits at z -10 with orthographicSize 10, so it sees 10 units above and below y
		// 0. The width follows the Screen aspect.
		GameObject camera = stage.Make("Main Camera", stage.root, 0, 0, -10);
		Camera cam = camera.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 10;
		if (scene == "game") stage.BuildGame();
		else if (scene == "gpgs") stage.Make("GoogleGPGSTest", stage.root).AddComponent<GoogleGPGSTest>();
		else if (scene == "blur")
		{
			GameObject plane = stage.Make("Blur Plane", stage.root, 0, 0, 0, 10);
			stage.BlurPlane = plane.AddComponent<Renderer>();
			plane.AddComponent<BlurControl>();
		}
		else throw new ArgumentException("unknown scene " + scene + " (game, gpgs or blur)");
		// SetActive(true) sends Awake down the tree through WakeTree, parents' components before
		// children's. Start follows on the first Frame.Run.
		stage.root.SetActive(true);
		stage.Frames(SettleFrames);
		return stage;
	}

	GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0, float scale = 1)
	{
		GameObject o = new GameObject(name);
		// SetParent keeps the world pose. Setting localPosition and localScale afterwards places
		// x, y, z in the parent's space, scaled by the parent's lossyScale. For example, Board at
		// (0, 1) under BoardPivot at (0, 0, 2.5) ends at world (0, 1, 2.5).
		o.transform.SetParent(parent.transform);
		o.transform.localPosition = new Vector3(x, y, z);
		// Scale applies to x and y only, and z stays 1.
		o.transform.localScale = new Vector3(scale, scale, 1);
		return o;
	}

	/// <summary>
	/// The prefab is named after the last path segment, so "Prefabs/BoardSlot" gives "BoardSlot".
	/// AddComponent is generic, so each Type is added through MakeGenericMethod. It is registered
	/// in Resources under the full path.
	/// </summary>
	static GameObject Prefab(string path, params Type[] components)
	{
		GameObject o = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		foreach (Type t in components) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(o, null);
		Resources.Add(path, o);
		return o;
	}

	static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

	Text AddText(string key, GameObject parent, float x, float y)
	{
		Text t = Make(key, parent, x, y).AddComponent<Text>();
		Texts[key] = t;
		return t;
	}

	// Each "Field:Type" pair is a button object under parent whose Button calls the panel's
	// OnButtonPressed(Type); the panel's field gets the Button or its object, as its type asks.
	void AddButtons(MonoBehaviour panel, string prefix, GameObject parent, params string[] pairs)
	{
		MethodInfo press = panel.GetType().GetMethod("OnButtonPressed");
		for (int i = 0; i < pairs.Length; i++)
		{
			string[] p = pairs[i].Split(':');
			// Buttons are laid out three to a row, 3 units apart from x = -3, with rows 1.5 units
			// apart going down from y 5. For example, i = 4 gives (0, 3.5).
			Button b = Make(prefix + "/" + p[1], parent, -3 + 3 * (i % 3), 5 - 1.5f * (i / 3)).AddComponent<Button>();
			// The array p is new on each pass, so each listener passes its own type word, such as
			// "Play", to OnButtonPressed.
			b.onClick.AddListener(() => press.Invoke(panel, new object[] { p[1] }));
			// A later pair with the same prefix and type would replace the earlier entry.
			Buttons[prefix + "/" + p[1]] = b;
			FieldInfo f = panel.GetType().GetField(p[0]);
			// The word before the colon must name a public field of the panel, or GetField gives
			// null and this line throws. A Button-typed field receives the Button, and any other
			// field receives its GameObject.
			f.SetValue(panel, f.FieldType == typeof(Button) ? b : (object)b.gameObject);
		}
	}

	/// <summary>
	/// Clips are mono at 44100 Hz, so a clip's length is exactly the seconds given. For example,
	/// 0.25 s becomes 11025 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

	void BuildGame()
	{
		Prefab("Prefabs/BoardSlot", typeof(BoardSlot), typeof(BoxCollider), typeof(Renderer));
		Prefab("Prefabs/Piece", typeof(Piece));
		Prefab("Prefabs/Tile", typeof(Tile), typeof(Renderer));
		Light = Make("Directional Light", root).AddComponent<Light>();
		GameObject holder = Make("Holder", root);
		holder.AddComponent<Image>();

		GameObject ui = Make("GameUI", root);
		GameUI gameUI = ui.AddComponent<GameUI>();
		GameObject boardPivot = Make("BoardPivot", ui, 0, 0, 2.5f), piecesPivot = Make("PiecesPivot", ui);
		GameObject left = Make("LeftPivot", ui), right = Make("RightPivot", ui), title = Make("TitlePivot", ui);
		gameUI.Pivots = new[] { (boardPivot, UI_TYPE.Game_BoardPivot), (piecesPivot, UI_TYPE.Game_PiecesPivot),
			(left, UI_TYPE.Game_LeftPivot), (right, UI_TYPE.Game_RightPivot), (title, UI_TYPE.Game_TitlePivot) }
			.Select(p => new AnimationUI { gameObject = p.Item1, uiType = p.Item2 }).ToArray();
		GameObject boardObject = Make("Board", boardPivot, 0, 1);
		// The board is set to 9 by 9 world units, since its pivots have unit scale.
		boardObject.transform.localScale = new Vector3(9, 9, 1);
		Board board = boardObject.AddComponent<Board>();
		board.Rows = board.Cols = 8;
		board.TilePaddingRatio = 0.1f;
		board.ShowBoard = true;
		board.BoardRenderer = boardObject.AddComponent<Renderer>();
		Tray = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Tray positions sit at x -3.5, 0 and 3.5, at y -6.5, with scale 3. Each Index equals
			// its place in Tray.
			Tray[i] = Make("PiecePosition" + i, piecesPivot, -3.5f + 3.5f * i, -6.5f, 0, 3);
			Tray[i].AddComponent<Renderer>();
			Tray[i].AddComponent<BoxCollider>();
			Tray[i].AddComponent<PiecePosition>().Index = i;
		}

		GameObject managers = Make("GameManager", root);
		GameManager gm = managers.AddComponent<GameManager>();
		gm.piecesPosition = Tray;
		gm.ColorManager = managers.AddComponent<ColorManager>();
		gm.ColorManager.colors = new[] { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 0.9f), new Color(0.95f, 0.8f, 0.2f),
			new Color(0.7f, 0.4f, 0.9f), new Color(0.3f, 0.85f, 0.85f), new Color(0.95f, 0.55f, 0.2f), new Color(0.9f, 0.45f, 0.7f) };
		HudManager hud = managers.AddComponent<HudManager>();
		hud.ScoreText = AddText("Game/Score", left, -3, 8.5f);
		hud.BestScoreText = AddText("Game/Best", right, 3, 8.5f);
		managers.AddComponent<AudioSource>();
		SoundManager sound = managers.AddComponent<SoundManager>();
		// Every public AudioClip field of SoundManager gets a silent 0.25 s clip named after the
		// field, so a new clip field needs no change here.
		foreach (FieldInfo f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(sound, Clip(f.Name, 0.25f));
		SeemlessLooper music = Make("Music", managers).AddComponent<SeemlessLooper>();
		music.clip1 = Clip("Music 1", 8);
		music.clip2 = Clip("Music 2", 8);
		GameSettings settings = managers.AddComponent<GameSettings>();
		settings.MainLight = Light;
		settings.Holder = holder;
		managers.AddComponent<GPGS>();

		GameObject homeObject = Make("HomeUI", root);
		HomeUI home = homeObject.AddComponent<HomeUI>();
		home.TitlePivot = Make("Title", homeObject);
		home.Core = Make("Core", homeObject);
		home.Pivots = new[] { new AnimationUI { gameObject = home.TitlePivot, uiType = UI_TYPE.Home_Title }, new AnimationUI { gameObject = home.Core, uiType = UI_TYPE.Home_Core } };
		home.ScoreText = AddText("Home/Best", home.TitlePivot, 0, 7);
		AddButtons(home, "Home", home.Core, "ButtonPlay:Play", "ButtonAchievement:Achievement", "ButtonHighscore:Highscore", "ButtonRate:Rate",
			"ButtonShare:Share", "ButtonTurnDayOn:Day", "ButtonTurnDawnOn:Dawn", "ButtonTurnNightOn:Night", "ButtonTurnSoundOn:SoundOn",
			"ButtonTurnSoundOff:SoundOff", "ButtonTurnShadowOn:ShadowOn", "ButtonTurnShadowOff:ShadowOff", "ButtonRemoveAds:RemoveAds",
			"ButtonRemoveAdsChecked:RemoveAdsChecked");

		GameObject menuObject = Make("MenuUI", root);
		MenuUI menu = menuObject.AddComponent<MenuUI>();
		menu.Core = Make("Core", menuObject);
		// Menu buttons come from two calls with the same "Menu" prefix. The type words differ, so
		// no key is replaced.
		AddButtons(menu, "Menu", menu.Core, "ButonHome:Home", "ButtonTurnDayOn:Day", "ButtonTurnDawnOn:Dawn", "ButtonTurnNightOn:Night",
			"ButtonTurnSoundOn:SoundOn", "ButtonTurnSoundOff:SoundOff", "ButtonPlay:Play", "ButtonTurnShadowOn:ShadowOn",
			"ButtonTurnShadowOff:ShadowOff", "ButtonCamera:Camera");
		GameObject hudButtons = Make("MenuButtons", title, 0, 3.5f);
		// Undo and open-settings sit under the game's TitlePivot, not under menu.Core. They show
		// whenever that pivot is active.
		AddButtons(menu, "Menu", hudButtons, "ButtonUndo:Undo", "ButtonOpenSettings:MenuOpen");

		GameObject overObject = Make("GameOverUI", root);
		GameOverUI over = overObject.AddComponent<GameOverUI>();
		over.Core = Make("Core", overObject);
		// Four groups, each with one CanvasGroup, in this order: score, restart/home/share,
		// leaderboard/rate, ads.
		GameObject[] groups = Enumerable.Range(0, 4).Select(i => Make("Group" + i, over.Core)).ToArray();
		over.GameObjectLerpIn = groups.Select(g => new GameOverUI.CanvasGroups { canvasGroups = new[] { g.AddComponent<CanvasGroup>() } }).ToArray();
		over.ScoreText = AddText("GameOver/Score", groups[0], 0, 6);
		AddButtons(over, "GameOver", groups[1], "ButtonRestart:Restart", "ButtonHome:Home", "ButtonShare:Share");
		AddButtons(over, "GameOver", groups[2], "ButtonLeaderboard:Leaderboard", "ButtonRate:Rate");
		AddButtons(over, "GameOver", groups[3], "ButtonRemoveAds:RemoveAds", "ButtonRemoveAdsChecked:RemoveAdsChecked");
		GameObject screenshot = Make("ScreenshotScore", overObject);
		over.groupSS = screenshot.AddComponent<CanvasGroup>();
		over.ScoreTextSS = AddText("GameOver/ScreenshotScore", screenshot, 0, 8);
	}

	public void Frames(int count)
	{
		// Stops early once the game has called Application.Quit.
		for (int i = 0; i < count && !Application.QuitCalled; i++) Frame.Run();
	}

	/// <summary>The screen point of board slot c, r; any numbers, off the board too.</summary>
	public Vector3 SlotPoint(float c, float r)
	{
		// Slot [0, 0] is the origin, and c and r count tile sizes from it, with fractions allowed.
		// For example, c = 2, r = 3 with tile size s maps origin + (2s, 3s, 0) to the screen.
		Vector3 origin = Board.boardInfo.boardSlots[0, 0].transform.position;
		float size = Board.Instance.GetTileSize();
		return Camera.main.WorldToScreenPoint(origin + new Vector3(c * size, r * size, 0));
	}

	/// <summary>Runs one command and its settle frames; false once the session should end.</summary>
	public bool Execute(string line, Action<string> print)
	{
		// RemoveEmptyEntries lets repeated spaces pass. A blank line returns true without running
		// any frames.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		switch (w[0])
		{
			case "quit": return false;
			case "show": print(Show()); return true;
			// The gpgs scene draws immediate-mode buttons, which are recorded in GUI.Drawn. The
			// words are matched against the button text with newlines read as spaces, and the
			// first match is clicked.
			case "press" when Scene == "gpgs":
				var drawn = GUI.Drawn.Where(d => d.button && d.text.Replace('\n', ' ') == string.Join(" ", w.Skip(1))).ToList();
				if (drawn.Count == 0) { print("no button " + string.Join(" ", w.Skip(1))); break; }
				Rect r = drawn[0].rect;
				// GUI rects count y from the top, while screen points count from the bottom. The
				// centre's y is therefore flipped against Screen.height.
				Vector3 point = new Vector3(r.x + r.width / 2, Screen.height - (r.y + r.height / 2));
				// The mouse is held for one frame. Its release is seen in the settle frames that
				// follow.
				Input.SetMouse(point, true);
				Frames(1);
				Input.SetMouse(point, false);
				break;
			case "press":
				// The checks run in order: the key exists, its object is active in the hierarchy,
				// and it is interactable. Only then is onClick invoked directly, with no mouse
				// involved.
				if (w.Length < 2 || !Buttons.TryGetValue(w[1], out Button b)) print("no button " + (w.Length < 2 ? "" : w[1]));
				else if (!b.gameObject.activeInHierarchy) print(w[1] + " is not showing");
				else if (!b.interactable) print(w[1] + " is disabled");
				else b.onClick.Invoke();
				break;
			// The drag presses on the tray position and holds for 10 frames. It then moves to the
			// slot point and holds for 30 frames before releasing. Non-numeric words make
			// int.Parse or float.Parse throw out of Execute.
			case "drag" when Scene == "game" && w.Length == 4:
				int index = int.Parse(w[1]);
				if (index < 0 || index >= Tray.Length) { print("no tray position " + index); break; }
				Vector3 from = Camera.main.WorldToScreenPoint(Tray[index].transform.position), to = SlotPoint(float.Parse(w[2]), float.Parse(w[3]));
				Input.SetMouse(from, true);
				Frames(10);
				Input.SetMouse(to, true);
				Frames(30);
				Input.SetMouse(to, false);
				break;
			// "hold NAME N" keeps the named button down for N frames.
			case "hold" when w.Length == 3:
				Input.SetButton(w[1], true);
				Frames(int.Parse(w[2]));
				Input.SetButton(w[1], false);
				break;
			// The name must match a KeyCode member exactly. Frame.Run clears pressed keys at the
			// end of each frame, so the press lasts into the first settle frame only.
			case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key):
				Input.PressKey(key);
				break;
			case "wait" when w.Length == 2:
				Frames(int.Parse(w[1]));
				break;
			default:
				// Also reached by known words with the wrong count, such as "drag 0 1", by drag
				// outside the game scene, and by an unknown key name. No frames run in this case.
				print("unknown command: " + line.Trim() + " (show, press, drag I C R, hold NAME N, key NAME, wait N, quit)");
				return true;
		}
		// Every branch that breaks runs the settle frames, including those that only printed an
		// error.
		Frames(SettleFrames);
		// A quit raised during these frames returns false, which ends the read loop in Main.
		return !Application.QuitCalled;
	}

	/// <summary>What the screen holds, as text.</summary>
	public string Show()
	{
		StringBuilder s = new StringBuilder();
		if (Scene != "game")
		{
			// Shows what the last frame's OnGUI recorded, with buttons in brackets.
			foreach (var d in GUI.Drawn) s.AppendLine((d.button ? "[" + d.text.Replace('\n', ' ') + "]" : d.text));
			if (BlurPlane != null) s.AppendLine("_blurSizeXY: " + BlurPlane.material.GetFloat("_blurSizeXY"));
			return s.ToString().TrimEnd();
		}
		var showing = new[] { ("home", HomeUI.Visible), ("game", GameUI.IsVisible()), ("menu", MenuUI.Visible), ("game over", GameOverUI.Visible) };
		s.AppendLine("showing: " + string.Join(", ", showing.Where(p => p.Item2).Select(p => p.Item1)));
		s.AppendLine("score: " + Texts["Game/Score"].text + "  best: " + Texts["Game/Best"].text);
		BoardSlot[,] slots = Board.boardInfo.boardSlots;
		// Rows print from the highest r down, so the text reads as the screen does. Each cell
		// shows its tile's tileType, or "." when it has none.
		for (int r = Board.Instance.Rows - 1; r >= 0; r--)
			s.AppendLine("  " + string.Join(" ", Enumerable.Range(0, Board.Instance.Cols).Select(c => slots[c, r].tile == null ? "." : slots[c, r].tile.tileType.ToString())));
		Piece[] pieces = GameManager.Instance.pieces;
		for (int i = 0; i < pieces.Length; i++)
		{
			if (pieces[i] == null) { s.AppendLine("tray " + i + ": empty"); continue; }
			s.AppendLine("tray " + i + ": type " + pieces[i].tileIndex + ", X marks the anchor");
			List<Tile> tiles = pieces[i].tiles;
			// Each piece prints in its own offsets, highest y first, with X at (0, 0) whether or
			// not a tile is there. For example, tiles (0,0), (1,0) and (0,1) print "#" and then
			// "X#".
			for (int y = tiles.Max(t => t.y); y >= tiles.Min(t => t.y); y--)
				s.AppendLine("  " + string.Concat(Enumerable.Range(tiles.Min(t => t.x), tiles.Max(t => t.x) - tiles.Min(t => t.x) + 1)
					.Select(x => x == 0 && y == 0 ? 'X' : tiles.Any(t => t.x == x && t.y == y) ? '#' : ' ')).TrimEnd());
		}
		// Only buttons whose object is active in the hierarchy are listed.
		s.AppendLine("buttons: " + string.Join(", ", Buttons.Where(b => b.Value.gameObject.activeInHierarchy).Select(b => b.Key + (b.Value.interactable ? "" : " (disabled)"))));
		s.AppendLine("texts: " + string.Join(", ", Texts.Where(t => t.Value.gameObject.activeInHierarchy).Select(t => t.Key + " \"" + t.Value.text + "\"")));
		s.AppendLine("light: " + Light.color + ", intensity " + Light.intensity + ", shadows " + Light.shadows);
		s.Append("sound: " + (AudioListener.pause ? "off" : "on"));
		return s.ToString();
	}
}

// The host's part of the Unity player: it builds each scene's objects with their inspector values (placeholders, no art),
// runs the frames, and turns typed lines into button clicks: "wait S", "show", "NAME" or "NAME N".
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static void Main ()
	{
		Register ();
		// Set before the first scene is built, so the purchasing stub's AddProduct takes each
		// product's GooglePlay ID.
		Application.platform = RuntimePlatform.Android;
		Player.Load ("Splash");
		string line;
		// Lines are played one at a time until the input ends, so a file of lines can drive a
		// whole session.
		while ((line = Console.ReadLine ()) != null) {
			Type (line);
		}
	}

	public static void Type (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		if (words [0] == "wait") {
			// Invariant culture keeps the decimal point a dot in any locale; Run turns seconds
			// into 1/30 s frames, so "wait 2.5" runs 75 frames.
			Player.Run (float.Parse (words [1], CultureInfo.InvariantCulture));
		} else if (words [0] == "show") {
			Show ();
		} else {
			// Any other first word is taken as a method name and the rest as its int arguments,
			// boxed for Invoke: "Select 2" calls Select(2).
			Click (words [0], words.Skip (1).Select (n => (object)int.Parse (n)).ToArray ());
		}
	}

	// The scene object of that name is the clicked button; the method is the one a script of the scene declares.
	static void Click (string name, object[] args)
	{
		MethodInfo method = null;
		// method is set inside the predicate, so when FirstOrDefault stops at the first script
		// whose own type declares a public instance method of that name, method holds it;
		// inherited members such as Invoke don't match, because of DeclaredOnly.
		MonoBehaviour script = Player.Objects.SelectMany (o => o.GetComponents<MonoBehaviour> ())
			.FirstOrDefault (m => (method = m.GetType ().GetMethod (name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) != null);
		if (script == null) {
			Console.WriteLine ("No script in " + Player.Scene + " has " + name);
			return;
		}
		// Set before the frame, so the called method can read which object was clicked; with no
		// object of that name it is null.
		EventSystem.current.currentSelectedGameObject = Player.Objects.FirstOrDefault (o => o.name == name);
		// The call is the frame's input, run after Wake and before every Update; an exception from
		// it, such as a wrong argument count, is printed by Player and the frame goes on.
		Player.Frame (() => method.Invoke (script, args));
	}

	static void Show ()
	{
		Console.WriteLine ("Scene " + Player.Scene + ", timeScale " + Time.timeScale + ", volume " + AudioListener.volume);
		// Children of a hidden panel stay unlisted until the panel and every parent above it are
		// active; prefs print in key order, as Player.Prefs is sorted.
		foreach (GameObject o in Player.Objects.Where (o => o.activeInHierarchy)) {
			Text text = o.GetComponent<Text> ();
			Button button = o.GetComponent<Button> ();
			Console.WriteLine ("  " + o.name + (text == null ? "" : " \"" + text.text + "\"") + (button == null ? "" : button.interactable ? " (interactable)" : " (not interactable)"));
		}
		Console.WriteLine ("PlayerPrefs: " + string.Join (", ", Player.Prefs.Select (p => p.Key + " " + p.Value)));
	}

	/// <summary>
	/// Each builder runs inside Player.Load after the old objects are cleared, and Awake and Start
	/// come only after it returns, so fields set after Add are in place before any script starts.
	/// </summary>
	public static void Register ()
	{
		Player.Scenes ["Splash"] = () => Add<Splash> ("Splash");
		Player.Scenes ["Main_Menu"] = () => {
			Add<Mainmenuscript> ("MainMenu").Loading = Hidden ("Loading");
			Add<PurchasingScript> ("Purchasing");
		};
		Player.Scenes ["_CycleSelection"] = CycleShop;
		Player.Scenes ["Level_Selection"] = LevelSelection;
		Player.Scenes ["GamePlay"] = GamePlay;
		Player.Scenes ["_FreeMode"] = FreeMode;
	}

	static GameObject Obj (string name, Transform parent = null, bool active = true)
	{
		GameObject o = new GameObject (name);
		o.transform.parent = parent;
		o.SetActive (active);
		return o;
	}

	static GameObject Hidden (string name, Transform parent = null)
	{
		return Obj (name, parent, false);
	}

	static T Add<T> (string name, Transform parent = null) where T : Component, new()
	{
		return Obj (name, parent).AddComponent<T> ();
	}

	static void CycleShop ()
	{
		CycleSelection shop = Add<CycleSelection> ("Cycles");
		// The four children line up by index with the four prices: Cycle2 costs 300.
		for (int i = 0; i < 4; i++) {
			Obj ("Cycle" + i, shop.transform);
		}
		shop.carPrice = new int[] { 0, 150, 300, 500 };
		shop.Coines = Add<Text> ("Coines");
		shop.Price = Add<Text> ("Price");
		shop.LeftButton = Obj ("LeftButton");
		shop.RightButton = Obj ("RightButton");
		shop.BackButton = Obj ("BackButton");
		shop.SelectButton = Obj ("SelectButton");
		shop.BuyButton = Obj ("BuyButton");
		shop.FreeModePanel = Hidden ("FreeModePanel");
		shop.balancePanel = Hidden ("balancePanel");
		shop.Loading = Hidden ("Loading");
	}

	static void LevelSelection ()
	{
		LevelManager levels = Add<LevelManager> ("Levels");
		levels.LeftPanel = Obj ("LeftPanel");
		levels.RightPanel = Hidden ("RightPanel");
		// Level1 to Level10 go under LeftPanel and Level11 to Level20 under the hidden RightPanel
		// (i = 10 gives Level11), so Show lists only the first ten until RightPanel is activated.
		levels.buttons = Enumerable.Range (0, 20).Select (i => {
			Button button = Add<Button> ("Level" + (i + 1), (i < 10 ? levels.LeftPanel : levels.RightPanel).transform);
			button.interactable = false;
			return button;
		}).ToArray ();
		levels.RightButton = Obj ("RightButton");
		levels.LeftButton = Hidden ("LeftButton");
		levels.Loading = Hidden ("Loading");
	}

	// GameManager comes first: its Awake sets the time scale that the help panel then slows.
	static void GamePlay ()
	{
		GameManager game = Add<GameManager> ("GameManager");
		game.PlayerPositions = Obj ("PlayerPositions").transform;
		game.CheckPoints = Obj ("CheckPoints").transform;
		// Start(i+1) lies 100 further along z each time (Start1 at 0, Start20 at 1900), and
		// checkpoint Level(i+1) gets 60 + 10i seconds (Level1 60, Level20 250).
		for (int i = 0; i < 20; i++) {
			Obj ("Start" + (i + 1), game.PlayerPositions).transform.position = new Vector3 (0, 0, 100 * i);
			Hidden ("Level" + (i + 1), game.CheckPoints).AddComponent<Timer> ().LevelTimer = 60 + 10 * i;
		}
		game.gamescenario = Obj ("gamescenario");
		game.gamescenario.AddComponent<keyboardControls> ();
		game.CyclePrefabs = Cycles ();
		game.timertxt = Add<Text> ("timertxt");
		UIScript ui = UI ();
		ui.LevelcompletePanel = Hidden ("LevelcompletePanel");
		// Detail, Nextbtn and DoubleCoins sit under the hidden LevelcompletePanel, so Show lists
		// them only once it is active.
		Transform box = Obj ("Box", ui.LevelcompletePanel.transform).transform;
		Add<Text> ("Detail", box);
		ui.Nextbtn = Obj ("Nextbtn", box);
		Add<Button> ("DoubleCoins", box);
		ui.RateUS1 = Hidden ("RateUS1");
		ui.RateUS2 = Hidden ("RateUS2");
		ui.RateUS3 = Hidden ("RateUS3");
		ui.ExtraTimePanel = Hidden ("ExtraTimePanel");
		ui.SkipLevelPanel = Hidden ("SkipLevelPanel");
		ui.LevelfailedPanel = Hidden ("LevelfailedPanel");
		Rider ();
	}

	static void FreeMode ()
	{
		freemodeplayer free = Add<freemodeplayer> ("FreeMode");
		free.CyclePrefabs = Cycles ();
		free.PlayerPosition = Obj ("PlayerPosition").transform;
		free.PlayerPosition.position = new Vector3 (5, 0, 5);
		UI ();
		Rider ();
	}

	// The four cycle prefabs, each with a spinning tyre, and the camera that follows the one spawned.
	static GameObject[] Cycles ()
	{
		// The camera stays in the scene, but Player.Prefab takes each cycle and its Tyre out of
		// Player.Objects, so their scripts run only in copies made by Instantiate.
		Add<camSwitcher> ("Camera");
		return Enumerable.Range (0, 4).Select (i => {
			GameObject cycle = Obj ("Cycle" + i);
			Add<Rotatetyre> ("Tyre", cycle.transform);
			return Player.Prefab (cycle);
		}).ToArray ();
	}

	// What both GamePlay and _FreeMode have: help, pause, house ads, loading and the sound button.
	static UIScript UI ()
	{
		UIScript ui = Add<UIScript> ("UI");
		ui.HelpPanel = Hidden ("HelpPanel");
		ui.PausePanel = Hidden ("PausePanel");
		ui.houseads = Hidden ("houseads");
		ui.Loading = Hidden ("Loading");
		Add<Text> ("Label", Add<Button> ("SoundOnOff").transform).text = "Sound On";
		return ui;
	}

	// A rider going round a path of three points.
	static void Rider ()
	{
		Bikers rider = Add<Bikers> ("Rider");
		rider._Points = Obj ("_Points").transform;
		// The points are added in order, so child 0, 1 and 2 of _Points are (0,0,0), (20,0,0) and
		// (20,0,20).
		foreach (Vector3 point in new Vector3[] { new Vector3 (0, 0, 0), new Vector3 (20, 0, 0), new Vector3 (20, 0, 20) }) {
			Obj ("Point", rider._Points).transform.position = point;
		}
	}
}

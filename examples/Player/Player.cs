// The host program's part of the engine: builds each scene in code as the editor would, and runs its frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public class Player
{
	/// <summary>
	/// One frame is a thirtieth of a second of game time. Live mode sleeps (int)(33.33) = 33 ms
	/// before each frame, and Wait turns 1000 ms into 30 frames.
	/// </summary>
	public const float Step = 1f / 30;
	/// <summary>
	/// Every printed line is kept here whether or not Live is set: events, scene changes,
	/// exceptions and the quit.
	/// </summary>
	public List<string> Output = new List<string>();
	public string Scene;
	public bool Quit;
	public bool Live;	// Program.Main: frames paced to real time, every line echoed to the console

	/// <summary>
	/// The components Add created for the current scene, in creation order. Every lifecycle call
	/// goes through this list, and Load clears it.
	/// </summary>
	List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
	/// <summary>
	/// A scene asked for during a frame is only stored here. Frame builds it after OnGUI, so the
	/// rest of that frame still runs on the old scene.
	/// </summary>
	string pending;
	float mouseX, mouseY;
	bool mouseDown;
	/// <summary>
	/// The dispatcher listeners are added once per process and reach the newest Player through this
	/// field. A second Player therefore gets each event once, not twice.
	/// </summary>
	static Player current;

	static readonly string[] heistSounds = {
		"THBonusTrig1", "THBonusTrig2", "THBonusTrig3", "MouseOver", "THReel5Trig", "THBonusDynamiteBundle1",
		"THBonusDynamiteBundle2", "THBonusDynamiteBundle3", "THSafeLand1", "THSafeLand2", "THSafeLand3",
		"THSafecrackerAwarded", "THDemolitionsAwarded", "THTechWizAwarded", "THSafecrackerActivated",
		"THDemolitionsActivated", "THTechWizActivated", "THSafeCredits1", "THSafeCredits2", "THSafeCredits3",
		"THBonusLaptop", "THLaptopMult1", "THLaptopMult2", "THLaptopMult3", "THPickemSafe", "THBonusSafeDial",
		"THLogoDoorOverlay", "THIntro", "THLeverPull", "THReelStop", "THStoryboard", "THSpinMusic", "THWild", "THBonus",
		"THCrewBonus", "THDiamond", "THDynamite", "THFlashlight", "THScatter", "THSecurityCam", "THSecurityGuard",
		"THCounterLoop", "THSmallJackLoop", "THLargeJackLoop", "THStinger", "THSmallJackStinger", "THLargeJackStinger" };

	public Player(bool offline = false, int tournamentId = 0)
	{
		Host.Reset();
		Host.NetworkReachable = !offline;
		Host.LaunchUrl = tournamentId != 0 ? "slots://play?tournamentId=" + tournamentId : null;
		Host.Output = Print;
		Host.LevelRequested = s => pending = s;
		Host.UrlOpened = null;
		Host.QuitRequested = () => { Quit = true; Print("[quit]"); };
		// Only the first Player registers, one listener for every SlotEventTypes value.
		if (current == null)
			foreach (SlotEventTypes t in Enum.GetValues(typeof(SlotEventTypes)))
				SlotEventDispatcher.AddSlotEventListener(t, e => current.OnSlotEvent(e));
		current = this;
	}

	void Print(string s)
	{
		Output.Add(s);
		if (Live)
			Console.WriteLine(s);
	}

	/// <summary>
	/// Builds one line such as "[event] TYPE name=value ...", with each public instance field of
	/// the event except eventType.
	/// </summary>
	void OnSlotEvent(SlotEvent e)
	{
		string s = "[event] " + e.eventType;
		foreach (FieldInfo f in e.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.Name != "eventType")
				s += " " + f.Name + "=" + f.GetValue(e);
		Print(s);
	}

	// Leaves the scene (OnDestroy, objects destroyed, nothing shown; static state lives on) and builds the next one.
	public void Load(string scene)
	{
		// OnDestroy runs before the objects go, so behaviours can still remove their listeners.
		// FiveReelSlotGame drops its INSERT_MONEY handler there.
		foreach (MonoBehaviour b in behaviours)
			Call(b, "OnDestroy");
		// Loops over a copy, so the loop does not depend on how Destroy changes Host.Objects.
		foreach (GameObject go in Host.Objects.ToArray())
			UnityEngine.Object.Destroy(go);
		behaviours.Clear();
		Host.BeginGUI();
		Host.EndGUI();
		Scene = scene;
		Print("[scene] " + scene);
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		if (scene == GameData.gameSceneName)
			Game<MobileGameController, TheHeistSlotGame>(cam, heistSounds);
		else if (scene == "ClassicCase")
			Game<GameController, OBDERELClassicCaseSlotGame>(cam, Enumerable.Range(1, 30).Select(i => "selectLines" + i.ToString("00"))
				.Concat(Enumerable.Range(1, 10).Select(i => "betPerLine0" + i)).Concat(Enumerable.Range(1, 11).Select(i => "RQreelspin" + i))
				.Concat(Enumerable.Range(1, 19).Select(i => "bang" + i)));
		else if (scene == "Setup")
			Add<SetupScript>(cam);
		else if (scene == "SplashScreen")
			Add<SplashScreenLoad>(cam);
		else if (scene == "Options")
			Add<OptionsMenuScript>(cam);
		else if (scene == "Share")
			Add<ShareMenuScript>(cam);
		else
			Print("[scene] " + scene + " holds no script here; waiting for `load SCENE`");
		// Every behaviour gets Awake before any gets Start. Each pass works on a snapshot of the
		// list.
		foreach (MonoBehaviour b in behaviours.ToArray())
			Call(b, "Awake");
		foreach (MonoBehaviour b in behaviours.ToArray())
			Call(b, "Start");
	}

	/// <summary>
	/// Each public field of type Texture2D, GUISkin, AudioClip or GameObject that is still null
	/// gets a new asset named after the field. A GUISkin gets eight custom styles named
	/// field[0]..field[7]. A GameObject gets a MeshRenderer whose material has such a texture.
	/// Fields already set, or of other types, are left alone.
	/// </summary>
	T Add<T>(GameObject go) where T : MonoBehaviour, new()
	{
		T c = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null)
				continue;
			if (f.FieldType == typeof(Texture2D))
				f.SetValue(c, new Texture2D(1024, 1024) { name = f.Name });
			else if (f.FieldType == typeof(GUISkin))
				f.SetValue(c, new GUISkin { name = f.Name, customStyles = Enumerable.Range(0, 8).Select(i => new GUIStyle { name = f.Name + "[" + i + "]" }).ToArray() });
			else if (f.FieldType == typeof(AudioClip))
				f.SetValue(c, new AudioClip(f.Name, 1));
			else if (f.FieldType == typeof(GameObject))
			{
				GameObject prefab = new GameObject(f.Name);
				prefab.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(1024, 1024) { name = f.Name };
				f.SetValue(c, prefab);
			}
		}
		behaviours.Add(c);
		return c;
	}

	// The game and its controller on one object (the game wakes first), and one sounding object per sound name.
	void Game<C, G>(GameObject go, IEnumerable<string> sounds) where C : GameController, new() where G : FiveReelSlotGame, new()
	{
		// G is added first, so it is first in behaviours and its Awake runs first. myGame is set
		// before any Awake.
		G game = Add<G>(go);
		Add<C>(go).myGame = game;
		// Distinct gives one object per name, even when a name is both listed and returned.
		foreach (string s in sounds.Concat(ReturnedSoundNames(game)).Distinct())
			new GameObject(s).AddComponent<AudioSource>().clip = new AudioClip(s, 1);
	}

	// The names the game hands to the engine through its Get...Filename methods.
	static IEnumerable<string> ReturnedSoundNames(FiveReelSlotGame game)
	{
		// Only string methods ending in Filename with at most one parameter count. No parameter:
		// one call. An enum parameter: each value. An int: 0..31. Any other type: no call.
		// Exceptions inside a call are ignored, and null or empty results are dropped.
		foreach (MethodInfo m in game.GetType().GetMethods())
		{
			ParameterInfo[] ps = m.GetParameters();
			if (m.ReturnType != typeof(string) || !m.Name.EndsWith("Filename") || ps.Length > 1)
				continue;
			IEnumerable<object> args = ps.Length == 0 ? new object[] { null } : ps[0].ParameterType.IsEnum ?
				Enum.GetValues(ps[0].ParameterType).Cast<object>() : ps[0].ParameterType == typeof(int) ? Enumerable.Range(0, 32).Cast<object>() : new object[0];
			foreach (object a in args)
			{
				string s = null;
				try { s = (string)m.Invoke(game, a == null ? null : new[] { a }); } catch (TargetInvocationException) { }
				if (!string.IsNullOrEmpty(s))
					yield return s;
			}
		}
	}

	void Call(MonoBehaviour b, string name, params object[] args)
	{
		// Walks from the concrete type toward MonoBehaviour. Only the first class that declares a
		// matching public or private method is invoked. Argument types come from the runtime
		// values, so Pause's true matches a bool parameter. A type with no such method gets
		// nothing.
		for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
				null, args.Select(a => a.GetType()).ToArray(), null);
			if (m == null)
				continue;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Print("[exception] " + b.GetType().Name + "." + name + ": " + e.InnerException); }
			return;
		}
	}

	// One frame at a fixed step: Update, coroutines, OnGUI; a requested scene is built after the frame.
	public void Frame()
	{
		if (Live)
			Thread.Sleep((int)(Step * 1000));
		// Input and time are set before Update, so the whole frame sees them.
		Host.SetMouse(mouseX, mouseY, mouseDown);
		Host.AdvanceTime(Step);
		foreach (MonoBehaviour b in behaviours.ToArray())
			Call(b, "Update");
		Host.RunCoroutines();
		Host.BeginGUI();
		foreach (MonoBehaviour b in behaviours.ToArray())
			Call(b, "OnGUI");
		Host.EndGUI();
		if (pending != null)
		{
			string s = pending;
			pending = null;
			Load(s);
		}
	}

	public void Wait(int ms)
	{
		// Rounded to whole frames: 100 ms gives 3 frames, 10 ms gives 0. Stops early on Quit.
		for (int i = (int)Math.Round(ms / 1000.0 / Step); i > 0 && !Quit; i--)
			Frame();
	}

	public bool RunUntil(Func<bool> done, int realMsTimeout = 10000)
	{
		Stopwatch sw = Stopwatch.StartNew();
		// The timeout is real time, not game time. A condition that is already true returns true
		// without running a frame.
		while (!done())
		{
			if (sw.ElapsedMilliseconds > realMsTimeout)
				return false;
			Frame();
			Thread.Sleep(1);
		}
		return true;
	}

	public void Click(float x, float y)
	{
		mouseX = x;
		mouseY = y;
		// The press and the release each get their own frame.
		mouseDown = true;
		Frame();
		mouseDown = false;
		Frame();
	}

	public void Type(string text)
	{
		Host.TypeText(text);
		Frame();
	}

	public void Pause()
	{
		// Sends only true; nothing here resumes.
		foreach (MonoBehaviour b in behaviours.ToArray())
			Call(b, "OnApplicationPause", true);
	}

	public T Find<T>() where T : Component
	{
		// Returns the first T found in Host.Objects order, or null when none is found.
		foreach (GameObject go in Host.Objects)
		{
			T c = go.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}
}

using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part of Unity. It loads the game scene (or, with --samples, the
/// plug-in samples scene), runs its frames and takes typed commands, one a line.
/// </summary>
public static class Program
{
	public const string DefaultServer = "http://127.0.0.1:8765";

	/// <summary>Set by Main: every frame that frames, wait and hold run takes 1/60 s of real time, as on
	/// a device, so downloads land in game time. The tests run frames unpaced.</summary>
	static bool s_realTime;

	public static int Main(string[] args)
	{
		string server = DefaultServer;
		bool samples = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--server": server = args[++i].TrimEnd('/'); break;
				case "--samples": samples = true; break;
				case "--data": Host.DataPath = System.IO.Path.GetFullPath(args[++i]); break;
				case "--android": Host.Platform = RuntimePlatform.Android; break;
				default: Console.Error.WriteLine("usage: Example [--server URL] [--samples] [--data DIR] [--android]"); return 2;
			}
		}
		s_realTime = true;
		RuntimePlatform platform = Host.Platform;
		Host.Reset();
		Host.Platform = platform;
		if (samples) SamplesScene.Load(server); else GameScene.Load(server);
		Host.RunFrame();
		Console.WriteLine("Ready. Type 'help' for the commands.");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("! " + e.Message); }
		}
		Host.Quit();
		return 0;
	}

	const string Help = @"frames N | wait SECONDS | tap NAME | hold NAME SECONDS | tapat X Y | drag NAME X Y | key KEY
move NAME X Y | collide NAME TAG | trigger NAME TAG | send NAME METHOD [ARG] | gui TEXT | type NAME TEXT
pause | resume | screen | quit   (NAME: a button id or an object name)";

	public static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "help": Console.WriteLine(Help); break;
			case "frames": Frames(int.Parse(w[1])); break;
			case "wait": Seconds(F(w[1])); break;
			case "tap": Tap(Point(Find(w[1])), 0); break;
			case "hold": Tap(Point(Find(w[1])), F(w[2])); break;
			case "tapat": Tap(new Vector2(F(w[1]), F(w[2])), 0); break;
			case "drag":
				Touch(Point(Find(w[1])), TouchPhase.Began);
				Touch(new Vector2(F(w[2]), F(w[3])), TouchPhase.Moved);
				Touch(new Vector2(F(w[2]), F(w[3])), TouchPhase.Ended);
				break;
			case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Host.RunFrame(); break;
			case "move": Find(w[1]).transform.position = new Vector3(F(w[2]), F(w[3]), 0); Host.RunFrame(); break;
			case "collide":
			{
				var a = Find(w[1]);
				Host.SendCollision(a, Tagged(w[2]), a.transform.position);
				Host.RunFrame();
				break;
			}
			case "trigger": Host.SendTrigger(Find(w[1]), Tagged(w[2])); Host.RunFrame(); break;
			case "send": Find(w[1]).SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); Host.RunFrame(); break;
			case "gui": Host.ClickGuiButton(line.Substring(4)); Host.RunFrames(2); break;
			case "type": Find(w[1]).GetComponent<Text>().text = string.Join(" ", w.Skip(2)); Host.RunFrame(); break;
			case "pause": Host.SendApplicationPause(true); Host.RunFrame(); break;
			case "resume": Host.SendApplicationPause(false); Host.RunFrame(); break;
			case "screen": Console.WriteLine(Screen()); break;
			default: Console.WriteLine("! unknown command; type 'help'"); break;
		}
	}

	static void Frames(int count)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (int i = 1; i <= count; i++)
		{
			Host.RunFrame();
			if (s_realTime) System.Threading.Thread.Sleep(Math.Max(0, (int)(i * 1000 / 60 - clock.ElapsedMilliseconds)));
		}
	}

	static void Seconds(float seconds) => Frames((int)Math.Round(seconds * 60));

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>An active button with this id, else an object of this name (active ones first).</summary>
	public static GameObject Find(string name)
	{
		var button = UnityEngine.Object.FindObjectsOfType<OButton>().FirstOrDefault(b => b.m_buttonId == name);
		if (button != null) return button.gameObject;
		return Host.Find(name, false) ?? Host.Find(name) ?? throw new ArgumentException("no object or button " + name);
	}

	static GameObject Tagged(string tag) => GameObject.FindWithTag(tag) ?? throw new ArgumentException("no active object tagged " + tag);

	static Vector2 Point(GameObject go)
	{
		var collider = go.GetComponent<Collider2D>();
		return collider != null ? (Vector2)collider.bounds.center : (Vector2)go.transform.position;
	}

	/// <summary>Presses on a world point, holds it for some seconds, and releases it.</summary>
	public static void Tap(Vector2 world, float seconds)
	{
		Touch(world, TouchPhase.Began);
		if (seconds > 0) { Touch(world, TouchPhase.Stationary); Seconds(seconds); }
		Touch(world, TouchPhase.Ended);
	}

	/// <summary>One frame of input at a world point: the mouse in the editor, the first touch on a
	/// device (a touch that stays is stationary until it moves or ends).</summary>
	static void Touch(Vector2 world, TouchPhase phase)
	{
		Vector2 screen = Host.WorldToScreen(world);
		if (Application.isEditor)
		{
			if (phase == TouchPhase.Began) Host.MouseDown(screen);
			else if (phase == TouchPhase.Ended) Host.MouseUp(screen);
			else Host.MouseMove(screen);
		}
		else Host.SetTouches(new UnityEngine.Touch { position = screen, phase = phase });
		Host.RunFrame();
		if (!Application.isEditor) Host.SetTouches(phase == TouchPhase.Ended ? new UnityEngine.Touch[0] : new[] { new UnityEngine.Touch { position = screen, phase = TouchPhase.Stationary } });
	}

	/// <summary>The visible popup, every active label and text, what OnGUI drew and the active buttons.</summary>
	public static string Screen()
	{
		var popups = UnityEngine.Object.FindObjectsOfType<OPopupScene>().Select(p => p.name).ToArray();
		var lines = new System.Collections.Generic.List<string> { "popup: " + (popups.Length > 0 ? string.Join(", ", popups) : "none"),
			string.Format(CultureInfo.InvariantCulture, "time: {0:F1} s, timeScale {1}, game paused: {2}", Time.time, Time.timeScale, Game.IsGamePaused) };
		foreach (var t in UnityEngine.Object.FindObjectsOfType<TextMesh>()) if (t.text.Length > 0) lines.Add("label " + t.name + ": " + t.text);
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>()) lines.Add("text " + t.name + ": " + t.text);
		foreach (var t in UnityEngine.Object.FindObjectsOfType<GUIText>()) lines.Add("guitext " + t.name + ": " + t.text);
		foreach (var r in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>()) if (r.sortingLayerName != "Default") lines.Add("overlay " + r.name + " (" + r.sortingLayerName + ")");
		foreach (var g in Host.GuiLines) lines.Add("gui " + g);
		lines.Add("buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<OButton>().Select(b => b.m_buttonId + (b.isDisabled ? "(disabled)" : ""))));
		return string.Join("\n", lines);
	}
}

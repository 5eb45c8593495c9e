using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using talretec;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Serves the stubs/ogserver files on loopback, as the README's python server does.</summary>
public static class OgServer
{
	public const string Url = "http://127.0.0.1:8765";
	static HttpListener s_listener;

	public static void Ensure()
	{
		if (s_listener != null) return;
		string root = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(root, "stubs", "ogserver"))) root = Path.GetDirectoryName(root);
		root = Path.Combine(root, "stubs", "ogserver");
		s_listener = new HttpListener();
		s_listener.Prefixes.Add(Url + "/");
		try { s_listener.Start(); }
		catch (HttpListenerException) { return; } // the README's server already serves these files
		new Thread(() =>
		{
			while (s_listener.IsListening)
			{
				var ctx = s_listener.GetContext();
				string file = Path.Combine(root, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath.TrimStart('/')));
				if (File.Exists(file)) { var data = File.ReadAllBytes(file); ctx.Response.OutputStream.Write(data, 0, data.Length); }
				else ctx.Response.StatusCode = 404;
				ctx.Response.Close();
			}
		}) { IsBackground = true }.Start();
	}
}

/// <summary>Each test gets a clean scene and its own persistentDataPath.</summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		OgServer.Ensure();
		Host.Reset();
		Host.EchoLogs = false;
		Host.DataPath = Path.Combine(Path.GetTempPath(), "og-tests", Guid.NewGuid().ToString("N"));
	}

	/// <summary>A script's exception fails the test.</summary>
	public void Dispose()
	{
		var exceptions = Host.Exceptions.ToArray();
		Host.Reset();
		try { Directory.Delete(Host.DataPath, true); } catch (IOException) { }
		Assert.Empty(exceptions);
	}

	protected static void LoadGame() { GameScene.Load(OgServer.Url); Host.RunFrames(2); }
	protected static void LoadSamples() { SamplesScene.Load(OgServer.Url); Host.RunFrames(2); }

	/// <summary>Quits and starts the game again on the same data.</summary>
	protected static void Restart() { Host.Quit(); Host.Reset(); LoadGame(); }

	protected static void Run(string command) => Program.Run(command);
	protected static GameObject Find(string name) => Program.Find(name);
	protected static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>(true);
	protected static string Label(string name) => Find(name).GetComponent<TextMesh>().text;
	protected static bool Active(string name) => Host.Find(name, false) != null;
	protected static GameDb Db => OGDatastore.Instance.gameDb;
	protected static MileageSystemManager Shop => Get<MileageSystemManager>();
	protected static string Popups => string.Join(",", UnityEngine.Object.FindObjectsOfType<OPopupScene>().Select(p => p.name));

	/// <summary>The rider at x crashes; the result sequence runs to its end.</summary>
	protected static void Crash(float x) { Run("move Rider " + x + " 0"); Run("collide Seat Finish"); Host.RunSeconds(3); }

	protected static bool Logged(string text) { lock (Host.Logs) return Host.Logs.Any(l => l.Contains(text)); }
	protected static int Count(string text) { lock (Host.Logs) return Host.Logs.Count(l => l.Contains(text)); }

	/// <summary>Runs frames until the condition holds (downloads are real), at most some seconds.</summary>
	protected static bool RunUntil(Func<bool> condition, float seconds = 10f)
	{
		for (var end = DateTime.UtcNow.AddSeconds(seconds); DateTime.UtcNow < end; Thread.Sleep(10))
		{
			if (condition()) return true;
			Host.RunFrame();
		}
		return condition();
	}
}

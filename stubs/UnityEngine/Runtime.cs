// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, Input, Screen,
// Resources, PlayerPrefs, WWW and the Android bridge, written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true in this stub; Unity gives false in a player built without the development
		/// option.
		/// </summary>
		public static bool isDebugBuild => true;
		public static void Log(object message) => Write("", message);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		static void Write(string prefix, object message)
		{
			// A null message writes only the prefix here, where Unity logs the word Null.
			string line = prefix + message;
			lock (Host.Logs) Host.Logs.Add(line);
			if (Host.EchoLogs) Console.WriteLine(line);
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public static class Application
	{
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.DataPath); return Host.DataPath; } }
		public static RuntimePlatform platform => Host.Platform;
		public static bool isEditor => Host.Platform == RuntimePlatform.OSXEditor || Host.Platform == RuntimePlatform.WindowsEditor || Host.Platform == RuntimePlatform.LinuxEditor;
		public static bool isPlaying => Host.IsPlaying;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>Opening a URL is the device's: it is logged and kept for the host.</summary>
		public static void OpenURL(string url)
		{
			Host.OpenedUrls.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}
		/// <summary>Nothing is rendered, so the screenshot is the blank screen.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			// The file is written at once; Unity writes it only after the current frame has
			// rendered.
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
			Debug.Log("Application.CaptureScreenshot: " + path);
		}
	}

	public static class Screen
	{
		public static int width => Host.ScreenWidth;
		public static int height => Host.ScreenHeight;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Return = 13, Escape = 27, Space = 32
	}

	/// <summary>The input as the editor gives it: mouse button 0, keys, and the host's touches.</summary>
	public static class Input
	{
		static bool s_held, s_down, s_up, s_pendingDown, s_pendingUp;
		static Vector3 s_mouse, s_pendingMouse;
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_pendingKeys = new HashSet<KeyCode>();
		static Touch[] s_touches = new Touch[0];

		public static Vector3 mousePosition => s_mouse;
		/// <summary>
		/// Only button 0 is ever reported; Unity also reports the right and middle buttons (1 and
		/// 2).
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && s_down;
		public static bool GetMouseButton(int button) => button == 0 && (s_held || s_down);
		public static bool GetMouseButtonUp(int button) => button == 0 && s_up;
		public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);
		public static int touchCount => s_touches.Length;
		public static Touch[] touches => (Touch[])s_touches.Clone();
		public static Touch GetTouch(int index) => s_touches[index];

		internal static void SetMouse(Vector2 screen, bool? down)
		{
			s_pendingMouse = screen;
			if (down == true) s_pendingDown = true;
			if (down == false) s_pendingUp = true;
		}
		internal static void PressKey(KeyCode key) => s_pendingKeys.Add(key);
		internal static void SetTouches(Touch[] touches) => s_touches = touches ?? new Touch[0];
		internal static void BeginFrame()
		{
			s_mouse = s_pendingMouse;
			s_down = s_pendingDown;
			s_up = s_pendingUp;
			if (s_down) s_held = true;
			if (s_up) s_held = false;
			s_pendingDown = s_pendingUp = false;
			s_keys.Clear();
			s_keys.UnionWith(s_pendingKeys);
			s_pendingKeys.Clear();
		}
		internal static void Reset()
		{
			s_held = s_down = s_up = s_pendingDown = s_pendingUp = false;
			s_keys.Clear(); s_pendingKeys.Clear();
			s_touches = new Touch[0];
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	/// <summary>The assets the host registered, or a text file of the project's Resources folder.</summary>
	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			if (Host.Prefabs.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
			// Any other asset type that the host did not register gives null, where Unity would
			// load it from the Resources folder.
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (string ext in new[] { ".txt", ".json", ".xml", ".csv", ".bytes", "" })
			{
				string file = Path.Combine(Host.ResourcesPath, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
		/// <summary>
		/// Only a Font is made, under the given name; Unity has other built-in resources, which
		/// give null here.
		/// </summary>
		public static Object GetBuiltinResource(Type type, string path) => type == typeof(Font) ? new Font { name = path } : null;
	}

	/// <summary>Kept in a file in persistentDataPath; Save writes it.</summary>
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
		static Store s_store;
		static string s_path;
		static Store Data
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (s_store == null || s_path != path)
				{
					s_path = path;
					s_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
				}
				return s_store;
			}
		}
		internal static void Forget() { s_store = null; s_path = null; }
		public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }
		public static void DeleteKey(string key) { Data.ints.Remove(key); Data.strings.Remove(key); }
		public static void Save() { var data = Data; File.WriteAllText(s_path, JsonSerializer.Serialize(data)); }
	}

	/// <summary>A real HTTP GET, done with the framework's HTTP client.</summary>
	public class WWW
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url)
		{
			this.url = url;
			m_task = Task.Run(async () =>
			{
				try
				{
					using var response = await s_client.GetAsync(url);
					m_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { m_error = e.Message; }
			});
		}
		public string url { get; }
		public bool isDone => m_task.IsCompleted;
		public string error => isDone ? m_error : null;
		public byte[] bytes => isDone ? m_bytes : new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
	}

	/// <summary>The device's Java bridge: a plain stand-in that logs each call and answers a typed
	/// call with the answer the host set for that method name in Host.JavaAnswers, else with the
	/// type's default.</summary>
	public class AndroidJavaObject
	{
		readonly string m_className;
		public AndroidJavaObject(string className, params object[] args)
		{
			m_className = className;
			Debug.Log("AndroidJavaObject :: new " + className);
		}
		public void Call(string methodName, params object[] args) =>
			Debug.Log("AndroidJavaObject :: " + m_className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return Host.JavaAnswers.TryGetValue(methodName, out object answer) ? (T)answer : default(T);
		}
	}
}

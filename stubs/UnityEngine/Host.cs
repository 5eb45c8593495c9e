// The host side of the Unity stand-in, kept apart from Unity's own surface: what the Unity editor
// and the device would do. It runs frames, feeds input, sends contacts and pauses, registers the
// prefabs that Resources.Load returns, sets the data folder, the platform and the Java bridge's
// answers, and reads back what was drawn and logged. Written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static string ResourcesPath { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxEditor;
		public static bool IsPlaying { get; set; } = true;
		public static int ScreenWidth { get; } = 640;
		public static int ScreenHeight { get; } = 1136;
		public static bool EchoLogs { get; set; } = true;
		public static readonly List<string> Logs = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static IReadOnlyList<Exception> Exceptions => Engine.s_exceptions;
		internal static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();
		/// <summary>What AndroidJavaObject.Call&lt;T&gt; answers, by method name; a method not here
		/// answers the type's default.</summary>
		public static readonly Dictionary<string, object> JavaAnswers = new Dictionary<string, object>();

		/// <summary>Clears the scene, the prefabs, the Java answers, time, input and what was logged;
		/// the data folder's files stay, and PlayerPrefs is read from it again.</summary>
		public static void Reset()
		{
			Engine.Clear();
			Prefabs.Clear();
			JavaAnswers.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
			GUI.s_lastFrame = new List<string>();
			GUI.s_clicks.Clear();
			lock (Logs) Logs.Clear();
			OpenedUrls.Clear();
			Platform = RuntimePlatform.LinuxEditor;
			IsPlaying = true;
		}

		/// <summary>Loads a scene as Unity does: build makes the objects and sets their fields; Awake
		/// runs on the active ones afterwards, in the order they were made.</summary>
		public static void LoadScene(Action build) => Engine.LoadScene(build);

		/// <summary>A GameObject that is an asset, not part of the scene: it gets no messages.</summary>
		public static GameObject NewPrefab(string name) => new GameObject(name, true);

		public static void RegisterPrefab(string path, Object asset)
		{
			if (asset is GameObject go && !go.m_isAsset)
			{
				bool was = go.activeInHierarchy;
				go.m_isAsset = true;
				Engine.ActivationChanged(go, was);
			}
			Prefabs[path] = asset;
		}

		public static void RunFrame(float deltaTime = 1f / 60f) => Engine.RunFrame(deltaTime);
		public static void RunFrames(int count, float deltaTime = 1f / 60f) { for (int i = 0; i < count; i++) RunFrame(deltaTime); }
		public static void RunSeconds(float seconds, float deltaTime = 1f / 60f) { for (float t = 0; t < seconds - 1e-4f; t += deltaTime) RunFrame(deltaTime); }

		/// <summary>Mouse button 0, in screen pixels; the change is seen from the next frame on.</summary>
		public static void MouseDown(Vector2 screen) => Input.SetMouse(screen, true);
		public static void MouseMove(Vector2 screen) => Input.SetMouse(screen, null);
		public static void MouseUp(Vector2 screen) => Input.SetMouse(screen, false);
		public static Vector2 WorldToScreen(Vector3 world) => Camera.main.WorldToScreenPoint(world);
		public static void SetTouches(params Touch[] touches) => Input.SetTouches(touches);
		public static void PressKey(KeyCode key) => Input.PressKey(key);

		/// <summary>OnCollisionEnter2D to both objects, each told of the other, with one contact point.</summary>
		public static void SendCollision(GameObject a, GameObject b, Vector2 point)
		{
			var contact = new[] { new ContactPoint2D { point = point } };
			Engine.SendTo(a, "OnCollisionEnter2D", new Collision2D { gameObject = b, contacts = contact });
			Engine.SendTo(b, "OnCollisionEnter2D", new Collision2D { gameObject = a, contacts = contact });
		}

		/// <summary>OnTriggerEnter2D to both objects, each given the other's collider.</summary>
		public static void SendTrigger(GameObject a, GameObject b)
		{
			Engine.SendTo(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
			Engine.SendTo(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
		}

		public static void SendApplicationPause(bool paused) => Engine.Broadcast("OnApplicationPause", paused);

		/// <summary>What quitting does: OnApplicationQuit, then PlayerPrefs are written.</summary>
		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>The next OnGUI pass's GUI.Button with this text returns true.</summary>
		public static void ClickGuiButton(string text) => GUI.s_clicks.Add(text);
		public static IReadOnlyList<string> GuiLines => GUI.s_lastFrame;

		public static IEnumerable<GameObject> SceneObjects(bool includeInactive = true) => Engine.Objects(includeInactive);
		public static GameObject Find(string name, bool includeInactive = true) => SceneObjects(includeInactive).FirstOrDefault(g => g.name == name);
	}
}

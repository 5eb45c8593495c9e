// Stand-in for the Unity engine (UnityEngine): the player loop. It keeps the scene's objects,
// sends the messages by name as Unity does, runs coroutines and destroys objects at the end of
// the frame. Written for this project; the host drives it through UnityEngine.StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_components = new List<Component>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<Exception> s_exceptions = new List<Exception>();

		internal static void Register(GameObject go) => s_objects.Add(go);
		internal static void Register(Component c) => s_components.Add(c);

		static bool InScene(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject.m_isAsset) return false;
			return !go.m_destroyed;
		}
		internal static IEnumerable<GameObject> Objects(bool includeInactive) =>
			s_objects.ToArray().Where(g => includeInactive ? InScene(g) : g.activeInHierarchy);
		internal static IEnumerable<Component> FindComponents(Type type, bool includeInactive) =>
			s_components.ToArray().Where(c => !c.m_destroyed && type.IsInstanceOfType(c) && (includeInactive ? InScene(c.gameObject) : c.gameObject.activeInHierarchy));

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return s_methods[(type, name)] = m;
		}

		/// <summary>Calls a message; an exception is logged, as Unity logs it, and the frame goes on.</summary>
		internal static bool Invoke(MonoBehaviour b, string name, object arg, bool withArg)
		{
			var m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			if (!Application.isPlaying && !b.GetType().IsDefined(typeof(ExecuteInEditMode), true)) return true;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && name == "Start") StartCoroutine(b, e);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			return true;
		}
		static void Report(Exception ex)
		{
			s_exceptions.Add(ex);
			Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		/// <summary>While a scene loads, Awake waits until every object and field is in place.</summary>
		internal static bool s_loading;

		internal static void LoadScene(Action build)
		{
			s_loading = true;
			try { build(); }
			finally { s_loading = false; }
			foreach (var c in s_components.ToArray()) if (!c.m_destroyed && c.gameObject.activeInHierarchy) Awake(c);
		}

		internal static void Awake(Component c)
		{
			if (s_loading || !(c is MonoBehaviour b) || b.m_awoken) return;
			b.m_awoken = true;
			Invoke(b, "Awake", null, false);
			if (b.enabled && !b.m_destroyed) Invoke(b, "OnEnable", null, false);
		}

		static void Walk(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.m_children.ToArray()) Walk(c.gameObject, list);
		}

		/// <summary>Wakes what became active; stops the coroutines of what became inactive.</summary>
		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			var tree = new List<GameObject>();
			Walk(go, tree);
			foreach (var g in tree)
			{
				if (now && !g.activeInHierarchy) continue;
				foreach (var c in g.m_components.ToArray())
				{
					if (!(c is MonoBehaviour b) || c.m_destroyed) continue;
					if (now) { if (!b.m_awoken) Awake(b); else if (b.enabled) Invoke(b, "OnEnable", null, false); }
					else { StopCoroutines(b); if (b.m_awoken && b.enabled) Invoke(b, "OnDisable", null, false); }
				}
			}
		}

		static MonoBehaviour[] Live() => s_components.OfType<MonoBehaviour>().Where(b => !b.m_destroyed).ToArray();

		internal static void Broadcast(string message, object arg)
		{
			foreach (var b in Live()) if (b.gameObject.activeInHierarchy) Invoke(b, message, arg, true);
		}

		internal static void SendTo(GameObject go, string message, object arg)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (var b in go.m_components.OfType<MonoBehaviour>().ToArray()) if (!b.m_destroyed) Invoke(b, message, arg, true);
		}

		// ---- the frame ----
		internal static void RunFrame(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			bool started;
			do
			{
				started = false;
				foreach (var b in Live())
					if (!b.m_started && b.m_awoken && b.isActiveAndEnabled)
					{
						b.m_started = true;
						started = true;
						Invoke(b, "Start", null, false);
					}
			} while (started);
			// FixedUpdate runs exactly once per frame here, however long the frame is, while Unity
			// runs it zero or more times per frame on its fixed timestep.
			foreach (var b in Live()) if (b.m_started && b.isActiveAndEnabled) Invoke(b, "FixedUpdate", null, false);
			foreach (var b in Live()) if (b.m_started && b.isActiveAndEnabled) Invoke(b, "Update", null, false);
			StepCoroutines();
			foreach (var b in Live()) if (b.m_started && b.isActiveAndEnabled) Invoke(b, "LateUpdate", null, false);
			GUI.BeginFrame();
			foreach (var b in Live()) if (b.m_started && b.isActiveAndEnabled) Invoke(b, "OnGUI", null, false);
			GUI.EndFrame();
			FlushDestroyed();
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine: '" + owner.name + "' is not active, so no coroutine can run on it");
				return null;
			}
			var co = new Coroutine { m_owner = owner };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var co in s_coroutines) if (co.m_owner == (object)owner) co.m_done = true;
		}

		static void StepCoroutines()
		{
			foreach (var co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_lastFrame == Time.frameCount) continue;
				if (co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy) { co.m_done = true; continue; }
				object w = co.m_wait;
				// Any other yielded value, such as 0, stays in m_wait and leaves the coroutine
				// waiting for good in this stub, while Unity resumes it on the next frame.
				bool ready = w == null
					|| (w is WaitForSeconds && Time.time >= co.m_resumeAt)
					|| (w is Coroutine c && c.m_done)
					|| (w is WWW www && www.isDone);
				if (ready) Step(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		static void Step(Coroutine co)
		{
			co.m_lastFrame = Time.frameCount;
			while (co.m_stack.Count > 0)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Report(ex); co.m_done = true; return; }
				if (!more) { co.m_stack.Pop(); co.m_wait = null; continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				co.m_wait = y;
				if (y is WaitForSeconds ws) co.m_resumeAt = Time.time + ws.m_seconds;
				return;
			}
			co.m_done = true;
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object o) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }

		static void FlushDestroyed()
		{
			while (s_destroyQueue.Count > 0)
			{
				var batch = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (var o in batch) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			if (o is GameObject go)
			{
				bool was = go.activeInHierarchy;
				var tree = new List<GameObject>();
				Walk(go, tree);
				foreach (var g in tree)
					foreach (var b in g.m_components.OfType<MonoBehaviour>())
					{
						StopCoroutines(b);
						// Only OnDestroy is sent here, while Unity first sends OnDisable to each
						// enabled behaviour of an active object it destroys.
						if (was && b.m_awoken) Invoke(b, "OnDestroy", null, false);
					}
				go.transform.m_parent?.m_children.Remove(go.transform);
				foreach (var g in tree)
				{
					g.m_destroyed = true;
					foreach (var c in g.m_components) c.m_destroyed = true;
					s_components.RemoveAll(c => c.m_gameObject == g);
					s_objects.Remove(g);
				}
			}
			else if (o is Component c && !(o is Transform))
			{
				// As with a whole GameObject, no OnDisable comes before OnDestroy here, unlike
				// Unity.
				if (c is MonoBehaviour b) { StopCoroutines(b); if (b.m_awoken) Invoke(b, "OnDestroy", null, false); }
				c.m_destroyed = true;
				c.gameObject?.m_components.Remove(c);
				s_components.Remove(c);
			}
			else o.m_destroyed = true;
		}

		internal static void Clear()
		{
			foreach (var go in s_objects.Where(g => g.transform.parent == null).ToArray())
			{
				foreach (var b in go.GetComponentsInChildren<MonoBehaviour>(true)) b.m_awoken = false;
				DestroyNow(go);
			}
			s_objects.Clear();
			s_components.Clear();
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			s_exceptions.Clear();
		}

		// ---- Instantiate: a deep copy whose references into the original point into the copy ----
		internal static Object Instantiate(Object original)
		{
			if (original is Component comp)
			{
				var go = (GameObject)Instantiate(comp.gameObject);
				return go.m_components[comp.gameObject.m_components.IndexOf(comp)];
			}
			// Any Object other than a GameObject, a component or a Material comes back as the same
			// instance in this stub, while Unity's Instantiate makes a copy of it.
			if (!(original is GameObject src)) return original is Material m ? new Material(m) : original;
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.m_localPosition = src.transform.position;
			root.transform.m_localRotation = src.transform.rotation;
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is GameObject from) ((GameObject)pair.Value).m_activeSelf = from.m_activeSelf;
			ActivationChanged(root, false);
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag };
			go.m_activeSelf = false;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); }
			foreach (var c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				Register(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static readonly Assembly s_engine = typeof(Engine).Assembly;

		/// <summary>Engine data is copied whole; a script's serialized (public) fields are copied,
		/// its private state starts anew, as Unity serializes it.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					bool engine = t.Assembly == s_engine;
					if (engine && t == typeof(Transform) && (f.Name == "m_parent")) continue;
					// A private field marked SerializeField is skipped here as well, while Unity
					// copies it.
					if (!engine && !f.IsPublic) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null: return null;
				// A Material from outside the copied tree is duplicated here, while Unity's
				// Instantiate keeps such a reference pointing at the same material.
				case Object o: return map.TryGetValue(o, out var m) ? m : (o is Material mat ? new Material(mat) : o);
				case Array a when !a.GetType().GetElementType().IsPrimitive:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
					return arr;
				case Array a: return a.Clone();
				case IList l when value.GetType().IsGenericType:
					var list = (IList)Activator.CreateInstance(value.GetType());
					foreach (var e in l) list.Add(Remap(e, map));
					return list;
				// Any other reference, such as a dictionary or an instance of a script's own
				// class, is shared by the original and the copy here, while Unity leaves an
				// unserializable field at the copy's own initial value and copies a serializable
				// class by value.
				default: return value;
			}
		}
	}
}

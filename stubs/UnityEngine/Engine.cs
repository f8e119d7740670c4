// Stands in for the Unity engine: the player loop (scenes, frames, messages, coroutines, destroys) that the Player and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static readonly List<GameObject> Roots = new List<GameObject>();
		public static string DataDirectory = Path.Combine(Path.GetTempPath(), "tienlen-prefs");

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static readonly object logLock = new object();
		static string pendingLevel;
		static double lastFrameSeconds, gameSeconds;

		internal static readonly List<string> typed = new List<string>();
		internal static bool textFieldDrawn;
		internal static iPhoneKeyboard keyboard;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Destroys every scene object and builds the scene now.
		public static void LoadScene(string name) {
			foreach (GameObject root in Roots.ToArray()) DestroyNow(root);
			Roots.Clear();
			Application.loadedLevelName = name;
			scenes[name]();
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		// One frame: Start, Update, coroutines, tweens, OnGUI, then destroys and level loads.
		public static void Frame() {
			double now = clock.Elapsed.TotalSeconds;
			// The time step is never capped here, while Unity limits each frame's step to
			// Time.maximumDeltaTime, so a long stall moves Time.time forward by the whole gap.
			double delta = (now - lastFrameSeconds) * Time.timeScale;
			lastFrameSeconds = now;
			gameSeconds += delta;
			Time.time = (float)gameSeconds;

			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour mb in behaviours) {
				if (mb.destroyed || mb.started || !mb.enabled) continue;
				if (!mb.awoken) Awaken(mb);
				mb.started = true;
				Call(mb, "Start", null, false);
			}
			// Only Update is sent each frame; LateUpdate and FixedUpdate, which Unity also calls,
			// are never sent.
			foreach (MonoBehaviour mb in behaviours) if (mb.started && mb.enabled && !mb.destroyed) Call(mb, "Update", null, false);
			StepCoroutines();
			global::iTween.Step();
			textFieldDrawn = false;
			// OnGUI runs once a frame here, while Unity calls it at least twice a frame (layout
			// and repaint) and again for each input event.
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.enabled && !mb.destroyed) Call(mb, "OnGUI", null, false);

			while (pendingDestroys.Count > 0) {
				Object o = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
			Time.frameCount++;
		}

		public static GameObject CreatePrefab(string name) {
			GameObject go = new GameObject(name, false);
			go.isPrefab = true;
			return go;
		}

		// Calls the method on every component of the object, as Unity sends touches to a collider's object.
		public static void Send(GameObject go, string message) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) Call(mb, message, null, false);
			}
		}

		// The open device keyboard takes the text and closes; otherwise the next text field drawn takes it.
		public static bool Type(string text) {
			if (keyboard != null && !keyboard.done) {
				keyboard.text = text;
				keyboard.done = true;
				return true;
			}
			typed.Add(text);
			return false;
		}

		public static void Log(string line) {
			lock (logLock) {
				Console.Out.WriteLine(line);
				Console.Out.Flush();
			}
		}

		internal static bool InScene(GameObject go) {
			Transform t = go.transform;
			while (t.parentTransform != null) t = t.parentTransform;
			return !t.gameObject.isPrefab && !t.gameObject.destroyed && Roots.Contains(t.gameObject);
		}

		// Scene objects, depth first from the roots in creation order.
		internal static List<GameObject> SceneObjects() {
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in Roots.ToArray()) AddTree(root.transform, all);
			return all;
		}

		static void AddTree(Transform t, List<GameObject> all) {
			if (t.destroyed) return;
			all.Add(t.gameObject);
			foreach (Transform child in t.children) AddTree(child, all);
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components) if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void Awaken(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake", null, false);
		}

		// Finds a method by name at any access level, in the class or its bases, and calls it. An
		// IEnumerator result is started as a coroutine unless the caller takes it; exceptions are printed.
		internal static object Call(MonoBehaviour mb, string name, object arg, bool withArg, bool startRoutine = true) {
			MethodInfo m = Find(mb.GetType(), name, withArg ? 1 : 0);
			if (m == null && withArg) { m = Find(mb.GetType(), name, 0); withArg = false; }
			if (m == null) return null;
			object result;
			try {
				result = m.Invoke(mb, withArg ? new[] { arg } : null);
			} catch (Exception e) {
				LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				return null;
			}
			if (startRoutine && result is IEnumerator) { StartCoroutine(mb, (IEnumerator)result, null); return null; }
			return result;
		}

		static MethodInfo Find(Type type, string name, int argc) {
			string key = type.FullName + ":" + name + ":" + argc;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static void LogException(Exception e) { Log(e.ToString()); }

		// Runs the routine at once up to its first yield, then once a frame while its wait is over.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine co = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name) {
			foreach (Coroutine co in coroutines) if (co.owner == (object)owner && (name == null || co.name == name)) co.done = true;
		}

		static void StepCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed) { co.done = true; continue; }
				if (Ready(co.waitFor, co.waitFrame, co.waitUntil)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static bool Ready(object w, int frame, double until) {
			if (w is WaitForSeconds) return gameSeconds >= until;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Anything else, an AsyncOperation included, resumes on the next frame, while Unity
			// holds a coroutine that yields an AsyncOperation until the operation is done.
			return Time.frameCount >= frame;
		}

		static void Advance(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				LogException(e);
				more = false;
			}
			if (!more || co.owner.destroyed) { co.done = true; return; }
			object w = co.routine.Current;
			if (w is IEnumerator) w = StartCoroutine(co.owner, (IEnumerator)w, null);
			co.waitFor = w;
			co.waitFrame = Time.frameCount + 1;
			if (w is WaitForSeconds) co.waitUntil = gameSeconds + ((WaitForSeconds)w).seconds;
		}

		internal static void QueueDestroy(Object o) { if (!pendingDestroys.Contains(o)) pendingDestroys.Add(o); }

		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null) {
				Transform t = go.transform;
				if (t.parentTransform != null) t.parentTransform.children.Remove(t);
				else Roots.Remove(go);
				MarkDestroyed(go);
				return;
			}
			Component c = o as Component;
			if (c is Transform) return;
			o.destroyed = true;
			if (c != null) {
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
			}
		}

		static void MarkDestroyed(GameObject go) {
			go.destroyed = true;
			foreach (Component c in go.components) {
				c.destroyed = true;
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
			}
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}
	}
}

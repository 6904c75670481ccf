// Stand-in for the Unity engine's player loop. The example program (the host) builds scenes and prefabs
// through this class and runs frames; it calls the scripts' life-cycle methods in Unity's order:
// Awake/OnEnable, Start before the first Update, FixedUpdate at 50 Hz with physics, Update, coroutines,
// end-of-frame destruction (OnDisable/OnDestroy), then a requested scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour _owner;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal int _frame;
		internal bool _done;
	}

	public class WaitForSeconds
	{
		internal float _seconds;
		public WaitForSeconds (float seconds) { _seconds = seconds; }
	}

	public static class Host
	{
		/// <summary>
		/// Each frame advances game time by exactly this step times Time.timeScale, unlike Unity,
		/// where deltaTime follows real elapsed time. At scale 1, every frame therefore runs
		/// exactly one FixedUpdate pass.
		/// </summary>
		public const float frameTime = 0.02f;
		public const float fixedStep = 0.02f;

		static List<GameObject> _objects = new List<GameObject>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Object> _prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly List<Component> _components = new List<Component>();
		static string _pendingScene;
		static bool _building, _prefabBuilding;
		static float _fixedAccum;

		public static int frameCount;
		public static float time;
		public static string sceneName = string.Empty;
		public static TextWriter log = Console.Out;
		// every exception a script threw (Unity logs it and goes on)
		public static readonly List<Exception> exceptions = new List<Exception>();
		// scripts' Debug.LogError lines
		public static readonly List<string> errors = new List<string>();

		// ---- building ------------------------------------------------------------------------
		public static void registerScene (string name, Action build) { _scenes[name] = build; }

		// objects created inside build are a prefab: outside the scene, loaded by Resources.Load(path)
		public static GameObject registerPrefab (string path, Func<GameObject> build) {
			bool was = _prefabBuilding;
			_prefabBuilding = true;
			try {
				GameObject root = build();
				_prefabs[path] = root;
				return root;
			} finally {
				_prefabBuilding = was;
			}
		}
		// an asset (a sound clip) loaded by Resources.Load(path)
		public static void registerAsset (string path, Object asset) { _prefabs[path] = asset; }
		internal static Object loadPrefab (string path) {
			Object o;
			return _prefabs.TryGetValue(path, out o) ? o : null;
		}

		public static void loadScene (string name) {
			Action build;
			if (!_scenes.TryGetValue(name, out build)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			unload();
			sceneName = name;
			_building = true;
			try {
				build();
			} finally {
				_building = false;
			}
			foreach (GameObject g in _objects.ToArray()) {
				if (!g._destroyed && g.activeInHierarchy) wake(g);
			}
		}

		static void unload () {
			_pendingScene = null;
			_destroyQueue.Clear();
			for (int pass = 0; pass < 3 && _objects.Count > 0; pass++) {
				List<GameObject> old = _objects;
				_objects = new List<GameObject>();
				foreach (GameObject g in old) {
					if (g.transform.parent == null) destroyNow(g);
				}
			}
			_objects.Clear();
			_components.Clear();
			_coroutines.Clear();
		}

		// ---- the frame loop --------------------------------------------------------------------
		public static void runFrames (int n) { for (int i = 0; i < n; i++) frame(); }
		public static void runSeconds (float s) { runFrames((int)Math.Round(s / frameTime)); }

		public static void frame () {
			frameCount++;
			Time._deltaTime = frameTime * Time.timeScale;
			time += Time._deltaTime;

			foreach (MonoBehaviour mb in behaviours()) {
				if (!mb._started && mb._awoken && mb.isActiveAndEnabled && !mb._destroyed) {
					mb._started = true;
					object r = call(mb, "Start", null);
					if (r is IEnumerator e) startCoroutine(mb, e);
				}
			}

			_fixedAccum += Time._deltaTime;
			while (_fixedAccum >= fixedStep - 1e-5f) {
				_fixedAccum -= fixedStep;
				Time._inFixed = true;
				foreach (MonoBehaviour mb in behaviours()) {
					if (mb._started && mb.isActiveAndEnabled && !mb._destroyed) call(mb, "FixedUpdate", null);
				}
				Physics.step(fixedStep);
				Time._inFixed = false;
			}

			// Unlike Unity's loop, no LateUpdate pass follows Update here, so a script's
			// LateUpdate is never called by frame.
			foreach (MonoBehaviour mb in behaviours()) {
				if (mb._started && mb.isActiveAndEnabled && !mb._destroyed) call(mb, "Update", null);
			}

			foreach (Coroutine co in _coroutines.ToArray()) {
				if (co._done) continue;
				if (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy) { co._done = true; continue; }
				if (ready(co)) step(co);
			}
			_coroutines.RemoveAll(c => c._done);

			foreach (KeyValuePair<Object, float> d in _destroyQueue.ToArray()) {
				if (d.Value <= time + 1e-5f) {
					_destroyQueue.Remove(d);
					destroyNow(d.Key);
				}
			}
			_objects.RemoveAll(g => g._destroyed);
			_components.RemoveAll(c => c._destroyed);

			if (_pendingScene != null) {
				string s = _pendingScene;
				_pendingScene = null;
				loadScene(s);
			}
		}

		// ---- input the host holds ---------------------------------------------------------------
		public static void setKey (KeyCode key, bool down) { Input.set("key:" + key, down); }
		public static void setButton (string button, bool down) { Input.set("button:" + button, down); }
		public static void setMouseButton (int button, bool down) { Input.set("mouse:" + button, down); }
		public static void setAxis (string axis, float value) { Input.setAxis(axis, value); }
		public static void releaseInput () { Input.clear(); }

		internal static void requestScene (string name) { _pendingScene = name; }

		// every object of the scene, active or not, in the order they were made
		public static IEnumerable<GameObject> objects () { return sceneObjects(); }
		internal static IEnumerable<GameObject> sceneObjects () {
			foreach (GameObject g in _objects.ToArray()) if (!g._destroyed) yield return g;
		}
		static List<MonoBehaviour> behaviours () {
			List<MonoBehaviour> res = new List<MonoBehaviour>(_components.Count);
			foreach (Component c in _components) if (c is MonoBehaviour mb && !mb._destroyed) res.Add(mb);
			return res;
		}
		// the components of type T on active objects of the scene
		internal static List<T> sceneComponents<T> () where T : Component {
			List<T> res = new List<T>();
			foreach (Component c in _components) if (c is T t && !c._destroyed && c.gameObject.activeInHierarchy) res.Add(t);
			return res;
		}

		// sends a message to every script of the scene (Photon callbacks, OnApplicationQuit)
		public static void broadcast (string method, params object[] args) {
			foreach (MonoBehaviour mb in behaviours()) {
				if (find(mb.GetType(), method, args.Length) != null) {
					object r = call(mb, method, args);
					if (r is IEnumerator e) startCoroutine(mb, e);
				}
			}
		}

		// ---- life cycle -----------------------------------------------------------------------
		internal static void register (GameObject g) {
			if (_prefabBuilding) {
				g._isPrefab = true;
				return;
			}
			g._inScene = true;
			_objects.Add(g);
		}

		static void wake (GameObject g) {
			foreach (Component c in g._components.ToArray()) {
				if (c is MonoBehaviour mb && !mb._destroyed) {
					if (!mb._awoken) {
						mb._awoken = true;
						call(mb, "Awake", null);
					}
					if (mb.enabledRaw && !mb._onEnabled && g.activeInHierarchy && !mb._destroyed) {
						mb._onEnabled = true;
						call(mb, "OnEnable", null);
					}
				}
			}
		}

		internal static void componentAdded (Component c) {
			GameObject g = c.gameObject;
			if (g._inScene) _components.Add(c);
			if (!_building && g._inScene && g.activeInHierarchy && c is MonoBehaviour) wake(g);
		}

		internal static void activeChanged (GameObject g, bool now) {
			if (_building || !g._inScene || g._destroyed) return;
			if (now) {
				wake(g);
			} else {
				foreach (Component c in g._components.ToArray()) {
					if (c is MonoBehaviour mb && mb._onEnabled) {
						mb._onEnabled = false;
						call(mb, "OnDisable", null);
					}
				}
				foreach (Coroutine co in _coroutines) if (co._owner.gameObject == g) co._done = true;
			}
		}

		internal static void enabledChanged (Behaviour b) {
			if (_building || !(b is MonoBehaviour mb) || !b.gameObject._inScene || !b.gameObject.activeInHierarchy || !mb._awoken) return;
			if (b.enabled && !mb._onEnabled) {
				mb._onEnabled = true;
				call(mb, "OnEnable", null);
			} else if (!b.enabled && mb._onEnabled) {
				mb._onEnabled = false;
				call(mb, "OnDisable", null);
			}
		}

		internal static void awakeInstantiated (GameObject root) {
			if (_building || root._isPrefab) return;
			List<GameObject> tree = new List<GameObject>();
			root.collect(tree);
			foreach (GameObject g in tree) if (g.activeInHierarchy) wake(g);
		}

		internal static void queueDestroy (Object obj, float t) {
			if (ReferenceEquals(obj, null) || obj._destroyed) return;
			_destroyQueue.Add(new KeyValuePair<Object, float>(obj, time + t));
		}

		static void destroyNow (Object obj) {
			if (ReferenceEquals(obj, null) || obj._destroyed) return;
			if (obj is GameObject g) {
				List<GameObject> tree = new List<GameObject>();
				g.collect(tree);
				foreach (GameObject o in tree) {
					foreach (Component c in o._components.ToArray()) if (c is MonoBehaviour mb) retire(mb);
				}
				foreach (GameObject o in tree) {
					o._destroyed = true;
					foreach (Component c in o._components) c._destroyed = true;
				}
				if (g.transform.parent != null) g.transform.parent._children.Remove(g.transform);
			} else if (obj is Component c) {
				// Destroying a Transform is ignored without any message, whereas Unity logs an
				// error and keeps the component.
				if (c is Transform) return;
				if (c is MonoBehaviour mb) retire(mb);
				c._destroyed = true;
				c.gameObject._components.Remove(c);
			} else {
				obj._destroyed = true;
			}
		}
		static void retire (MonoBehaviour mb) {
			if (mb._destroyed) return;
			if (mb._onEnabled) {
				mb._onEnabled = false;
				call(mb, "OnDisable", null);
			}
			if (mb._awoken) call(mb, "OnDestroy", null);
			mb._destroyed = true;
			foreach (Coroutine co in _coroutines) if (co._owner == mb) co._done = true;
		}

		// ---- coroutines -----------------------------------------------------------------------
		internal static Coroutine startCoroutine (MonoBehaviour owner, IEnumerator routine) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { _owner = owner };
			co._stack.Push(routine);
			step(co);
			if (!co._done) _coroutines.Add(co);
			return co;
		}

		static bool ready (Coroutine co) {
			if (co._wait == null) return frameCount > co._frame;
			if (co._wait is float t) return time >= t - 1e-5f;
			if (co._wait is Coroutine c) return c._done;
			return true;
		}

		static void step (Coroutine co) {
			while (co._stack.Count > 0) {
				IEnumerator top = co._stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					report(e, co._owner, "coroutine");
					co._done = true;
					return;
				}
				if (!moved) {
					co._stack.Pop();
					continue;
				}
				object cur = top.Current;
				co._frame = frameCount;
				if (cur is IEnumerator nested) {
					co._stack.Push(nested);
					continue;
				}
				// Any other yielded value resumes at the next frame's coroutine pass. In Unity,
				// WaitForEndOfFrame resumes later in the same frame and WaitForFixedUpdate resumes
				// after the next fixed step.
				if (cur is WaitForSeconds w) co._wait = time + w._seconds;
				else if (cur is Coroutine c) co._wait = c;
				else co._wait = null;
				return;
			}
			co._done = true;
		}

		// ---- calling scripts ------------------------------------------------------------------
		static MethodInfo find (Type t, string name, int argc) {
			(Type, string, int) key = (t, name, argc);
			MethodInfo m;
			if (_methods.TryGetValue(key, out m)) return m;
			for (Type x = t; x != null && m == null; x = x.BaseType) {
				foreach (MethodInfo mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (mi.Name == name && mi.GetParameters().Length == argc) { m = mi; break; }
				}
			}
			_methods[key] = m;
			return m;
		}

		static object call (MonoBehaviour mb, string name, object[] args) {
			MethodInfo m = find(mb.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return null;
			try {
				return m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				report(e.InnerException, mb, name);
				return null;
			}
		}

		internal static object invoke (MonoBehaviour mb, string name, object[] args) {
			MethodInfo m = find(mb.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) {
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			return call(mb, name, args);
		}

		internal static bool sendMessage (MonoBehaviour mb, string name, object value) {
			MethodInfo m = find(mb.GetType(), name, 1);
			object[] args = new object[] { value };
			if (m == null || value == null && m.GetParameters()[0].ParameterType.IsValueType) {
				m = find(mb.GetType(), name, 0);
				args = null;
			}
			if (m == null) return false;
			object r = call(mb, name, args);
			if (r is IEnumerator e) startCoroutine(mb, e);
			return true;
		}

		internal static void report (Exception e, MonoBehaviour mb, string where) {
			exceptions.Add(e);
			log.WriteLine(e.GetType().Name + ": " + e.Message + " (" + mb.GetType().Name + "." + where + ")");
		}

		// ---- cloning (Object.Instantiate) --------------------------------------------------------
		internal static Object instantiate (Object original, Transform parent) {
			if (ReferenceEquals(original, null) || original._destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is GameObject go ? go : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = cloneTree(src, parent, map, pairs);
			clone.name = src.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) copyFields(p.Key, p.Value, map);
			return original is GameObject ? (Object)clone : map[original];
		}

		static GameObject cloneTree (GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs) {
			GameObject g = new GameObject(src.name, false);
			register(g);
			g.setActiveRaw(src.activeSelf);
			g.layer = src.layer;
			g.tag = src.tag;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (parent != null) g.transform.SetParent(parent, false);
			foreach (Component c in src._components) {
				if (c is Transform || c._destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n._go = g;
				g._components.Add(n);
				if (g._inScene) _components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform._children.ToArray()) cloneTree(child.gameObject, g.transform, map, pairs);
			return g;
		}

		static void copyFields (Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, remap(f.GetValue(from), map));
				}
			}
		}

		/// <summary>
		/// Values that are not Unity objects or arrays are handed over as the same instance, so a
		/// List, a serializable class or a Dictionary field ends up shared by the clone and the
		/// original. Unity's Instantiate gives the clone its own copy of serialized values and
		/// leaves unserialized fields at their initial values.
		/// </summary>
		static object remap (object v, Dictionary<Object, Object> map) {
			if (v is Object o) {
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			if (v is Array a) {
				Array b = (Array)a.Clone();
				if (a.Rank == 1) for (int i = 0; i < a.Length; i++) b.SetValue(remap(a.GetValue(i), map), i);
				return b;
			}
			return v;
		}
	}
}

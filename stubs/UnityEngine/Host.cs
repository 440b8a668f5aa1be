// The host side of the engine stand-in: plays the engine's part for the example and the tests.
// It builds scenes (no messages while building, then Awake and OnEnable), steps frames, delivers
// messages by name, runs invokes and coroutines, destroys objects and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static partial class Host {
		static List<GameObject> objects = new List<GameObject>();
		static List<Component> components = new List<Component>();
		static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static Dictionary<int, string> sceneNames = new Dictionary<int, string>();
		static List<Action> later = new List<Action>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		static double fixedTime;

		internal static bool building;
		internal static object pendingLoad;

		/// <summary>Exceptions thrown by the game's scripts, as the engine logs them and goes on.</summary>
		public static List<string> Errors = new List<string>();

		class Invocation {
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
		}

		static partial void ResetPhysics();
		static partial void FixedStepPhysics(float dt);
		static partial void TickAnimation(float dt);
		static partial void ResetMedia();
		static partial void BeginGUI();
		static partial void BeforeOnGUI();
		static partial void EndGUI();
		static partial void ResetServices();

		/// <summary>
		/// Forgets every object, scene, saved preference, input and recorded call.
		/// </summary>
		public static void Reset() {
			foreach (GameObject g in objects) {
				g.destroyed = true;
			}
			foreach (Component c in components) {
				c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			sceneBuilders.Clear();
			sceneNames.Clear();
			later.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			Errors.Clear();
			building = false;
			pendingLoad = null;
			fixedTime = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Application.Reset();
			Screen.width = 960;
			Screen.height = 640;
			QualitySettings.level = 3;
			Random.Seed(0);
			ResetPhysics();
			ResetMedia();
			ResetServices();
		}

		/// <summary>
		/// Registers the builder of a scene that Application.LoadLevel can load by index or name.
		/// </summary>
		public static void Register(int index, string name, Action build) {
			sceneNames[index] = name;
			sceneBuilders[name] = build;
		}

		internal static bool IsRegistered(int index) {
			return sceneNames.ContainsKey(index);
		}

		/// <summary>
		/// Loads a registered scene now: every object not kept on load goes, then its builder runs.
		/// </summary>
		public static void Load(object level) {
			string name = level is int i ? sceneNames[i] : (string)level;
			int index = -1;
			foreach (KeyValuePair<int, string> pair in sceneNames) {
				if (pair.Value == name) {
					index = pair.Key;
				}
			}
			foreach (GameObject g in objects.ToArray()) {
				if (!g.destroyed && g.transform.parentField == null && !g.keepOnLoad) {
					DestroyNow(g);
				}
			}
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			Build(sceneBuilders[name]);
		}

		/// <summary>
		/// Runs a builder with no messages, then wakes what it made: Awake, then OnEnable.
		/// </summary>
		public static void Build(Action build) {
			int first = objects.Count;
			bool was = building;
			building = true;
			try {
				build();
			} finally {
				building = was;
			}
			if (!building) {
				foreach (GameObject g in objects.GetRange(first, objects.Count - first)) {
					Wake(g);
				}
			}
		}

		/// <summary>
		/// Marks an object as a prefab: it gets no messages and no Find call sees it; Instantiate
		/// makes live copies of it.
		/// </summary>
		public static GameObject Prefab(GameObject go) {
			go.prefab = true;
			return go;
		}

		/// <summary>
		/// A click on an NGUI button: OnPress(true), OnPress(false), then OnClick.
		/// </summary>
		public static void Click(GameObject go) {
			go.SendMessage("OnPress", true);
			go.SendMessage("OnPress", false);
			go.SendMessage("OnClick");
		}

		public static void Step(int frames = 1, float dt = 1 / 60f) {
			for (int i = 0; i < frames; i++) {
				Frame(dt);
			}
		}

		/// <summary>
		/// Steps frames until the condition holds or the given seconds of frames have passed. A
		/// frame in which a coroutine waits for a download takes its time in real time, so that
		/// the download has as long as it would in the game.
		/// </summary>
		public static bool RunUntil(Func<bool> condition, float seconds, float dt = 1 / 60f) {
			for (float t = 0; t < seconds && !condition(); t += dt) {
				Frame(dt);
				if (coroutines.Exists(c => c.routine.Current is WWW www && !www.isDone)) {
					System.Threading.Thread.Sleep((int)(dt * 1000));
				}
			}
			return condition();
		}

		static void Frame(float dt) {
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			Action[] now = later.ToArray();
			later.Clear();
			foreach (Action a in now) {
				a();
			}
			RunStarts();
			int steps = 0;
			while (fixedTime + Time.fixedDeltaTime <= Time.time && steps++ < 20) {
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call("FixedUpdate");
				FixedStepPhysics(Time.fixedDeltaTime);
			}
			if (fixedTime + Time.fixedDeltaTime <= Time.time) {
				fixedTime = Time.time;
			}
			Time.deltaTime = dt * Time.timeScale;
			Call("Update");
			TickAnimation(Time.deltaTime);
			Call("LateUpdate");
			BeginGUI();
			foreach (MonoBehaviour m in Running()) {
				BeforeOnGUI();
				Send(m, "OnGUI", null);
			}
			EndGUI();
			RunInvokes();
			RunCoroutines();
			RunDestroys();
			Input.EndFrame();
			if (pendingLoad != null) {
				object level = pendingLoad;
				pendingLoad = null;
				Load(level);
			}
		}

		static void RunStarts() {
			for (bool any = true; any; ) {
				any = false;
				foreach (MonoBehaviour m in Live<MonoBehaviour>()) {
					if (!m.started && m.enabledField && m.awoken) {
						m.started = true;
						any = true;
						Send(m, "Start", null);
					}
				}
			}
		}

		static IEnumerable<MonoBehaviour> Running() {
			foreach (MonoBehaviour m in Live<MonoBehaviour>()) {
				if (m.started && m.enabledField) {
					yield return m;
				}
			}
		}

		static void Call(string message) {
			foreach (MonoBehaviour m in Running()) {
				Send(m, message, null);
			}
		}

		internal static void Add(GameObject g) {
			objects.Add(g);
		}

		internal static void Add(Component c) {
			components.Add(c);
		}

		/// <summary>
		/// Components of type T on live, active, non-prefab objects, in creation order.
		/// </summary>
		internal static IEnumerable<T> Live<T>() where T : Component {
			foreach (Component c in components.ToArray()) {
				if (c is T t && !c.destroyed && c.gameObjectField.Live) {
					yield return t;
				}
			}
		}

		internal static IEnumerable<GameObject> LiveObjects() {
			foreach (GameObject g in objects.ToArray()) {
				if (g.Live) {
					yield return g;
				}
			}
		}

		internal static void Later(Action action) {
			later.Add(action);
		}

		/// <summary>
		/// Wakes the behaviours of a new object and of what is under it, unless a scene is being
		/// built or it is a prefab.
		/// </summary>
		internal static void Awaken(GameObject root) {
			if (building) {
				return;
			}
			foreach (Transform t in root.GetComponentsInChildren<Transform>()) {
				Wake(t.gameObject);
			}
		}

		internal static void Awaken(Component c) {
			if (!building && c is MonoBehaviour m && c.gameObjectField.Live) {
				Wake(m);
			}
		}

		static void Wake(GameObject g) {
			if (g.Live) {
				foreach (Component c in g.components.ToArray()) {
					if (c is MonoBehaviour m) {
						Wake(m);
					}
				}
			}
		}

		static void Wake(MonoBehaviour m) {
			if (m.awoken || m.destroyed) {
				return;
			}
			m.awoken = true;
			Send(m, "Awake", null);
			if (m.enabledField && !m.destroyed && m.gameObjectField.Live) {
				Send(m, "OnEnable", null);
			}
		}

		/// <summary>
		/// An object became active or inactive in the hierarchy.
		/// </summary>
		internal static void Activated(GameObject g, bool active) {
			if (building || g.IsPrefab || g.destroyed) {
				return;
			}
			foreach (Component c in g.components.ToArray()) {
				if (c is MonoBehaviour m) {
					if (active && !m.awoken) {
						Wake(m);
					} else if (m.enabledField && m.awoken && !m.destroyed) {
						Send(m, active ? "OnEnable" : "OnDisable", null);
					}
				}
			}
		}

		/// <summary>
		/// Calls a message on a behaviour: the method with that name taking the argument, or taking
		/// none. A method that returns IEnumerator is started as a coroutine. An exception is
		/// logged and kept in Errors, and the frame goes on.
		/// </summary>
		internal static object Send(MonoBehaviour m, string name, object arg, bool startCoroutine = true) {
			MethodInfo method = Find(m.GetType(), name, arg);
			if (method == null) {
				return null;
			}
			object result = null;
			try {
				result = method.Invoke(m, method.GetParameters().Length == 1 ? new object[] { arg } : null);
			} catch (TargetInvocationException e) {
				Fail(m, name, e.InnerException);
			}
			if (result is IEnumerator routine && startCoroutine) {
				StartCoroutine(m, routine);
			}
			return result;
		}

		static void Fail(MonoBehaviour m, string name, Exception e) {
			string text = m.GetType().Name + "." + name + ": " + e.GetType().Name + ": " + e.Message;
			Errors.Add(text);
			Console.Error.WriteLine(text + Environment.NewLine + e.StackTrace);
		}

		static MethodInfo Find(Type type, string name, object arg) {
			string key = type.FullName + ":" + name;
			if (!methods.TryGetValue(key, out MethodInfo[] found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (mi.Name == name && mi.GetParameters().Length <= 1 && !list.Exists(x => x.GetParameters().Length == mi.GetParameters().Length)) {
							list.Add(mi);
						}
					}
				}
				found = list.ToArray();
				methods[key] = found;
			}
			MethodInfo none = null;
			foreach (MethodInfo mi in found) {
				ParameterInfo[] ps = mi.GetParameters();
				if (ps.Length == 0) {
					none = mi;
				} else if (arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) {
					return mi;
				}
			}
			return none;
		}

		internal static Type TypeNamed(string name) {
			if (!typesByName.TryGetValue(name, out Type found)) {
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
					foreach (Type t in a.GetTypes()) {
						if (t.Name == name && typeof(Component).IsAssignableFrom(t)) {
							found = t;
						}
					}
				}
				typesByName[name] = found;
			}
			return found;
		}

		internal static void AddInvoke(MonoBehaviour m, string method, float delay, float repeat) {
			invokes.Add(new Invocation { target = m, method = method, due = Time.time + delay, repeat = repeat });
		}

		static void RunInvokes() {
			foreach (Invocation inv in invokes.ToArray()) {
				if (inv.target.destroyed) {
					invokes.Remove(inv);
				} else if (inv.target.gameObjectField.Live && inv.due <= Time.time) {
					if (inv.repeat < 0) {
						invokes.Remove(inv);
					} else {
						inv.due = Math.Max(inv.due + inv.repeat, Time.time);
					}
					Send(inv.target, inv.method, null);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine) {
			Coroutine c = new Coroutine { routine = routine, owner = m };
			if (Advance(c)) {
				coroutines.Add(c);
			}
			return c;
		}

		static bool Advance(Coroutine c) {
			try {
				return c.routine.MoveNext();
			} catch (Exception e) {
				Fail(c.owner, "coroutine", e);
				return false;
			}
		}

		static void RunCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner.destroyed || !c.owner.gameObjectField.Live) {
					coroutines.Remove(c);
				} else if (!(c.routine.Current is WWW www && !www.isDone) && !Advance(c)) {
					coroutines.Remove(c);
				}
			}
		}

		internal static void Destroy(Object obj, float delay) {
			destroys.Add(new KeyValuePair<Object, double>(obj, Time.time + delay));
		}

		static void RunDestroys() {
			foreach (KeyValuePair<Object, double> pair in destroys.ToArray()) {
				if (pair.Value <= Time.time) {
					destroys.Remove(pair);
					DestroyNow(pair.Key);
				}
			}
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			if (obj is GameObject g) {
				if (g.Live) {
					g.SetActive(false);
				}
				foreach (Transform child in g.transform.children.ToArray()) {
					DestroyNow(child.gameObject);
				}
				foreach (Component c in g.components) {
					c.destroyed = true;
				}
				Transform parent = g.transform.parentField;
				if (parent != null) {
					parent.children.Remove(g.transform);
				}
				g.destroyed = true;
				objects.Remove(g);
			} else if (obj is Component c) {
				if (c is MonoBehaviour m && m.enabledField && m.awoken && c.gameObjectField.Live) {
					Send(m, "OnDisable", null);
				}
				c.destroyed = true;
				c.gameObjectField.components.Remove(c);
			}
			components.RemoveAll(c => c.destroyed);
		}
	}
}

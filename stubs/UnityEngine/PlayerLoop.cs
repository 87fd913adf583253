// The engine stand-in's host-facing side (not Unity API): scenes, the frame loop, life-cycle calls by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_methodCache = new Dictionary<string, MethodInfo>();
		static string s_pendingScene;

		public static bool quitRequested { get; internal set; }

		// Scenes are not written: the host registers a builder that makes each scene's root objects.
		public static void RegisterScene(string name, Action builder)
		{
			s_scenes[name] = builder;
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		// The folders behind Application's paths (default: under run/ in the current directory;
		// streaming assets: 002_SaveData/StreamingAssets above the current directory). A null keeps the default.
		public static void SetDataPaths(string persistentDataPath, string temporaryCachePath, string dataPath, string streamingAssetsPath)
		{
			Application.s_persistentDataPath = persistentDataPath ?? Application.s_persistentDataPath;
			// Another data folder is another device: its preferences are read from there.
			PlayerPrefs.s_prefs = null;
			Application.s_temporaryCachePath = temporaryCachePath ?? Application.s_temporaryCachePath;
			Application.s_dataPath = dataPath ?? Application.s_dataPath;
			Application.s_streamingAssetsPath = streamingAssetsPath ?? Application.s_streamingAssetsPath;
		}

		// A scene object as the unwritten scene would hold it: blank (see Blank), so what the code asks of it is there.
		public static GameObject CreateSceneObject(string name)
		{
			return Blank.Create(name, false);
		}

		// A blank scene object under another one, as the scene's hierarchy holds it.
		public static GameObject CreateSceneObject(string name, Transform parent)
		{
			return Blank.CreateChild(parent, name);
		}

		// Walks up from the current directory to the first folder that has the relative path.
		internal static string FindUp(string relative)
		{
			for (System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(System.IO.Directory.GetCurrentDirectory()); d != null; d = d.Parent) {
				string path = System.IO.Path.Combine(d.FullName, relative);
				if (System.IO.Directory.Exists(path)) {
					return path;
				}
			}
			return null;
		}

		// Loads a scene at once (the player's first scene); the game's own loads wait for the end of the frame.
		public static void LoadScene(string name)
		{
			Action builder;
			if (!s_scenes.TryGetValue(name, out builder)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in s_objects.ToArray()) {
				if (go.IsAlive && go.transform.parent == null && !go.m_dontDestroyOnLoad) {
					go.DestroyNow();
				}
			}
			// A player started anew runs until it quits again.
			quitRequested = false;
			Application.loadedLevelName = name;
			Debug.Log("[Host] Loaded scene " + name);
			builder();
		}

		// As at the process's end: every object goes, the kept ones too, and their coroutines with them.
		public static void Unload()
		{
			foreach (GameObject go in s_objects.ToArray()) {
				if (go.IsAlive && go.transform.parent == null) {
					go.DestroyNow();
				}
			}
		}

		public static void Frame()
		{
			float step = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.frameCount++;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			Input.NextFrame();

			foreach (MonoBehaviour b in s_behaviours.ToArray()) {
				if (!b.m_started && b.IsAlive && b.isActiveAndEnabled) {
					b.m_started = true;
					Invoke(b, "Start", null);
				}
			}
			CallAll("Update");
			StepCoroutines(false);
			CallAll("LateUpdate");
			StepCoroutines(true);

			float now = Time.time;
			foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray()) {
				if (d.Value <= now) {
					s_destroyQueue.Remove(d);
					if (d.Key.IsAlive) {
						d.Key.DestroyNow();
					}
				}
			}
			if (s_pendingScene != null) {
				string scene = s_pendingScene;
				s_pendingScene = null;
				LoadScene(scene);
			}
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray()) {
				if (b.IsAlive && b.isActiveAndEnabled) {
					Invoke(b, "OnApplicationPause", paused);
				}
			}
		}

		// Delivers a message to an active object, named or given by a path "A/B/C" of its last names (a
		// leading "/" starts at a top object), as NGUI sends a tap to a widget and a plug-in its answer. The
		// argument is converted to the parameter type of each receiving method.
		public static bool Send(string path, string method, string arg)
		{
			GameObject go = FindActive(path);
			if (go == null) {
				Debug.LogWarning("[Host] No active object " + path);
				return false;
			}
			bool received = false;
			foreach (Component c in go.m_components.ToArray()) {
				MethodInfo m = c is MonoBehaviour && c.IsAlive ? FindMethod(c.GetType(), method) : null;
				if (m == null) {
					continue;
				}
				ParameterInfo[] parameters = m.GetParameters();
				object value = null;
				if (parameters.Length == 1 && !ConvertArgument(arg, parameters[0].ParameterType, out value)) {
					Debug.LogWarning("[Host] " + c.GetType().Name + "." + method + " takes " + parameters[0].ParameterType.Name + ", not '" + arg + "'");
					continue;
				}
				received |= Invoke(c, method, value);
			}
			if (!received) {
				Debug.LogWarning("[Host] " + path + " has no receiver for " + method);
			}
			return received;
		}

		// The player's input for the coming frames: the touches of each frame in turn (an empty array: none).
		public static void QueueTouches(IEnumerable<Touch[]> frames)
		{
			Input.Queue(frames);
		}

		// A key down during the next frame.
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		// Text entered into the open on-screen keyboard, which is then done; false when none is open.
		public static bool TypeText(string text)
		{
			return TouchScreenKeyboard.Type(text);
		}

		// The first active object, in creation order, whose name and parents' names end with the path's parts.
		static GameObject FindActive(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject go in s_objects.ToArray()) {
				if (!go.IsAlive || !go.activeInHierarchy) {
					continue;
				}
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) {
					t = t.parent;
					i--;
				}
				if (i < 0 && (!path.StartsWith("/") || t == null)) {
					return go;
				}
			}
			return null;
		}

		static bool ConvertArgument(string arg, Type type, out object value)
		{
			value = null;
			try {
				if (type == typeof(string) || type == typeof(object)) {
					value = arg;
				}
				else if (arg == null) {
					value = type.IsValueType ? Activator.CreateInstance(type) : null;
				}
				else if (type == typeof(GameObject)) {
					value = FindActive(arg);
					return value != null;
				}
				else if (type.IsEnum) {
					value = Enum.Parse(type, arg, true);
				}
				else {
					value = Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
				}
				return true;
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException) {
				return false;
			}
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			return s_objects.ToArray();
		}

		internal static void RegisterObject(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static void UnregisterObject(GameObject go)
		{
			s_objects.Remove(go);
		}

		internal static void RequestLoadScene(string name)
		{
			s_pendingScene = name;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.gameObject.IsAsset) {
				return;
			}
			s_behaviours.Add(b);
			if (c.gameObject.activeInHierarchy) {
				Awake(b);
				if (b.enabled && b.IsAlive) {
					Call(b, "OnEnable");
				}
			}
		}

		internal static void ComponentDestroyed(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) {
				return;
			}
			if (b.isActiveAndEnabled) {
				Call(b, "OnDisable");
			}
			if (b.m_awoken) {
				Call(b, "OnDestroy");
			}
			StopCoroutines(b, null, null);
			s_behaviours.Remove(b);
		}

		internal static void EnabledChanged(Behaviour c, bool enabled)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.gameObject.activeInHierarchy && !b.gameObject.IsAsset) {
				Call(b, enabled ? "OnEnable" : "OnDisable");
			}
		}

		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			if (go.IsAsset) {
				return;
			}
			foreach (Component c in go.m_components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || !b.IsAlive) {
					continue;
				}
				if (active) {
					Awake(b);
					if (b.enabled) {
						Call(b, "OnEnable");
					}
				}
				else {
					if (b.enabled) {
						Call(b, "OnDisable");
					}
					StopCoroutines(b, null, null);
				}
			}
			foreach (Transform child in go.transform.m_children.ToArray()) {
				if (child.gameObject.m_activeSelf) {
					HierarchyActiveChanged(child.gameObject, active);
				}
			}
		}

		static void Awake(MonoBehaviour b)
		{
			if (!b.m_awoken) {
				b.m_awoken = true;
				Call(b, "Awake");
			}
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray()) {
				if (b.m_started && b.IsAlive && b.isActiveAndEnabled) {
					Call(b, method);
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo found;
			if (s_methodCache.TryGetValue(key, out found)) {
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1) {
						found = m;
						break;
					}
				}
				if (found != null) {
					break;
				}
			}
			s_methodCache[key] = found;
			return found;
		}

		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = FindMethod(b.GetType(), method);
			if (m != null && m.GetParameters().Length == 0) {
				InvokeMethod(b, m, null);
			}
		}

		// Calls a method by name with zero or one argument, as SendMessage does; true when one was found.
		internal static bool Invoke(Component c, string method, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m == null) {
				return false;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			object r = InvokeMethod(c, m, args);
			if (r is IEnumerator && c is MonoBehaviour) {
				StartCoroutine((MonoBehaviour)c, (IEnumerator)r, null);
			}
			return true;
		}

		static object InvokeMethod(object target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) {
				LogException(e.InnerException);
				return null;
			}
			catch (ArgumentException e) {
				// A message whose value does not fit the method, as Unity reports it, and the player runs on.
				LogException(e);
				return null;
			}
		}

		static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_root = routine;
			co.m_methodName = methodName;
			if (routine == null) {
				co.m_done = true;
				return co;
			}
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			foreach (Coroutine co in s_coroutines.ToArray()) {
				if (co.m_owner == (object)owner && (routine == null || co.m_root == routine) && (methodName == null || co.m_methodName == methodName)) {
					co.m_done = true;
					s_coroutines.Remove(co);
				}
			}
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.m_done = true;
			s_coroutines.Remove(co);
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray()) {
				if (co.m_done || (co.m_wait is WaitForEndOfFrame) != endOfFrame || (!endOfFrame && co.m_frame == Time.frameCount)) {
					continue;
				}
				if (!co.m_owner.IsAlive) {
					co.m_done = true;
					s_coroutines.Remove(co);
					continue;
				}
				if (co.m_wait is WaitForSeconds && Time.time < co.m_resumeTime) {
					continue;
				}
				if (co.m_wait is Coroutine && !((Coroutine)co.m_wait).m_done) {
					continue;
				}
				if (co.m_wait is WWW && !((WWW)co.m_wait).isDone) {
					continue;
				}
				Advance(co);
			}
		}

		// Runs the coroutine up to its next yield.
		static void Advance(Coroutine co)
		{
			while (!co.m_done) {
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				}
				catch (Exception e) {
					LogException(e);
					more = false;
					co.m_stack.Clear();
				}
				if (!more) {
					if (co.m_stack.Count > 0) {
						co.m_stack.Pop();
					}
					if (co.m_stack.Count == 0) {
						co.m_done = true;
						s_coroutines.Remove(co);
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					co.m_stack.Push((IEnumerator)y);
					continue;
				}
				co.m_wait = y;
				co.m_frame = Time.frameCount;
				if (y is WaitForSeconds) {
					co.m_resumeTime = Time.time + ((WaitForSeconds)y).m_seconds;
				}
				return;
			}
		}
	}
}

// The host side of the engine stand-in: what Unity's player does around the scripts (scenes,
// prefabs, the frame loop with its lifecycle calls, coroutines, Invoke and delayed Destroy, input)
// plus what tests and the example need to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Every frame advances time by exactly 1/30 s (deltaTime scaled by Time.timeScale),
		/// whereas Unity measures each frame's real duration.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<Pending> destroys = new List<Pending>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int deferDepth, assetDepth;
		internal static GameObject pointerTarget;
		static string pointerMessage;

		internal class Pending
		{
			public Object target;
			public string method;
			public double due;
			public Pending(Object target, string method, double due) { this.target = target; this.method = method; this.due = due; }
		}

		/// <summary>A fresh start: the engine and every static field of the game assembly back to its initial value.</summary>
		public static void Reset()
		{
			Type[] types = typeof(Host).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
			foreach (Type t in types)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			foreach (Type t in types)
				if (t.TypeInitializer != null)
				{
					// Reflection will not run a type initializer twice; a direct call does.
					DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, t.Module, true);
					ILGenerator il = rerun.GetILGenerator();
					il.Emit(OpCodes.Call, t.TypeInitializer);
					il.Emit(OpCodes.Ret);
					rerun.Invoke(null, null);
				}
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Object prefab) { prefabs[path] = prefab; }

		/// <summary>Makes objects the way a scene load does: Awake and OnEnable wait until build has wired them.</summary>
		public static void Build(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth == 0) WakeAll();
		}

		/// <summary>Objects made inside are assets (prefabs): outside the scene, with no lifecycle.</summary>
		public static GameObject Prefab(Func<GameObject> make)
		{
			assetDepth++;
			try { return make(); }
			finally { assetDepth--; }
		}

		/// <summary>Destroys every object not kept with DontDestroyOnLoad and builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(g);
			Build(scenes[name]);
		}

		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++) Step();
		}

		public static void Seconds(float seconds)
		{
			Frame((int)Math.Ceiling(seconds / FrameTime - 1e-3));
		}

		public static void PressKey(KeyCode key) { Input.keyDown = key; Step(); }
		public static void PointerDown(GameObject go, Vector3 screenPos) { Pointer(go, screenPos, "OnMouseDown"); }
		public static void PointerDrag(GameObject go, Vector3 screenPos) { Pointer(go, screenPos, "OnMouseDrag"); }
		public static void PointerUp(GameObject go, Vector3 screenPos) { Pointer(go, screenPos, "OnMouseUp"); }
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		static void Pointer(GameObject go, Vector3 screenPos, string message)
		{
			pointerTarget = go;
			pointerMessage = message;
			Input.mousePosition = screenPos;
			Input.mouseUp = message == "OnMouseUp";
			Step();
		}

		/// <summary>The texts of the TextMeshes on active objects: what the screen shows.</summary>
		public static List<string> ScreenTexts()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<TextMesh>()).Select(t => t.text).ToList();
		}

		static void Step()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.realNow += FrameTime;
			foreach (AsyncOperation op in loads.ToList())
			{
				loads.Remove(op);
				LoadScene(op.sceneName);
				op.isDone = true;
			}
			List<MonoBehaviour> snapshot = behaviours.ToList();
			foreach (MonoBehaviour b in snapshot)
				if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					MethodInfo start = FindMethod(b.GetType(), "Start", 0);
					if (start != null) Call(b, start);
				}
			// The mouse message goes straight to the object the test named, whereas Unity picks
			// the receiver by a raycast from the pointer position.
			if (pointerMessage != null && pointerTarget != null) pointerTarget.SendMessage(pointerMessage);
			foreach (MonoBehaviour b in snapshot)
				if (!b.destroyed && b.started && b.isActiveAndEnabled) Message(b, "Update");
			foreach (Coroutine c in routines.ToList())
				if (!c.done && (c.waitFor != null ? c.waitFor.done : c.resumeTime > 0 ? Time.now + 1e-4 >= c.resumeTime : Time.frameCount >= c.resumeFrame))
					Advance(c);
			foreach (Pending p in invokes.Where(p => Time.now + 1e-4 >= p.due).ToList())
			{
				invokes.Remove(p);
				if (!p.target.destroyed) Call((MonoBehaviour)p.target, FindMethod(p.target.GetType(), p.method, 0));
			}
			foreach (Pending p in destroys.Where(p => Time.now + 1e-4 >= p.due).ToList())
			{
				destroys.Remove(p);
				DestroyNow(p.target);
			}
			Input.keyDown = KeyCode.None;
			if (Input.mouseUp) pointerTarget = null;
			Input.mouseUp = false;
			pointerMessage = null;
		}

		internal static void AddBehaviour(MonoBehaviour b) { behaviours.Add(b); }

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Message(b, "Awake");
			}
			if (b.enabled && !b.destroyed) Message(b, "OnEnable");
		}

		static void WakeAll()
		{
			foreach (MonoBehaviour b in behaviours.ToList())
				if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToList())
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}

		internal static List<GameObject> ActiveTree(GameObject root)
		{
			return Tree(root).Where(g => g.activeInHierarchy).ToList();
		}

		internal static void ActivationChanged(GameObject root, List<GameObject> before)
		{
			if (root.asset || deferDepth > 0) return;
			foreach (GameObject g in Tree(root).ToList())
			{
				bool was = before.Contains(g), now = g.activeInHierarchy;
				if (was == now) continue;
				foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
				{
					if (now) Wake(b);
					else if (b.awoken)
					{
						StopRoutines(b, null);
						if (b.enabled) Message(b, "OnDisable");
					}
				}
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			int asset = assetDepth;
			assetDepth = 0;
			GameObject copy = CopyTree(source, null, map);
			assetDepth = asset;
			foreach (Object o in map.Values.ToList())
				if (o is Component && !(o is Transform)) Remap(o, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (deferDepth == 0)
				foreach (GameObject g in Tree(copy).Where(g => g.activeInHierarchy).ToList())
					foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) Wake(b);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) { copy.transform.parent = parent; }
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) map[c] = c.CloneFor(copy);
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Points the clone's references into the copied hierarchy at the copies, as Unity does.
		static void Remap(Object clone, Dictionary<Object, Object> map)
		{
			for (Type t = clone.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(clone);
					Object target;
					// Only fields that hold an Object or an array of Objects are redirected,
					// whereas Unity also redirects references kept in serialized lists.
					if (value is Object && map.TryGetValue((Object)value, out target)) f.SetValue(clone, target);
					else if (value is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						Array copy = (Array)((Array)value).Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object && map.TryGetValue((Object)copy.GetValue(i), out target)) copy.SetValue(target, i);
						f.SetValue(clone, copy);
					}
				}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new Pending(obj, null, Time.now + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				DestroyComponent((Component)obj);
				return;
			}
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToList()) DestroyComponent(c);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken)
			{
				StopRoutines(b, null);
				invokes.RemoveAll(p => p.target == b);
				if (b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnDisable");
				Message(b, "OnDestroy");
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
			if (b != null) behaviours.Remove(b);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			// An inactive owner silently gets null and nothing starts; Unity also logs an error in
			// this case.
			if (!owner.gameObject.activeInHierarchy) return null;
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.waitFor = null;
			c.resumeTime = 0;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch { Finish(c); throw; }
			if (c.done) return;
			if (!more) { Finish(c); return; }
			object current = c.routine.Current;
			// Only WaitForSeconds and Coroutine yields are waited on, and anything else resumes on
			// the next frame. Unity instead runs a yielded IEnumerator as a nested coroutine and
			// waits for a yielded AsyncOperation to finish.
			if (current is WaitForSeconds) c.resumeTime = Math.Max(Time.now + ((WaitForSeconds)current).seconds, 1e-9);
			else if (current is Coroutine) c.waitFor = (Coroutine)current;
			else c.resumeFrame = Time.frameCount + 1;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
		}

		internal static void StopRoutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in routines.Where(r => r.owner == owner && (methodName == null || r.methodName == methodName)).ToList()) Finish(c);
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
			methods[key] = found;
			return found;
		}

		internal static void Message(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 0);
			if (m != null) Call(b, m);
		}

		// Calls a message; one that returns IEnumerator (Start, for example) runs as a coroutine.
		internal static void Call(MonoBehaviour b, MethodInfo m)
		{
			object result;
			try { result = m.Invoke(b, null); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator) StartRoutine(b, (IEnumerator)result, null);
		}
	}
}

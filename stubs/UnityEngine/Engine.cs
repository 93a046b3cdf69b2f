// Stand-in for the Unity engine's player loop (scripts' messages, coroutines, Invoke, Destroy, Instantiate,
// scene loads, trigger physics): a plain stand-in driven by the host program, not Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		/// <summary>Builds the named scene's objects; returns false when it knows no such scene.</summary>
		public static Func<string, bool> SceneBuilder;
		/// <summary>Where Debug.Log lines and scene loads go.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static int Frame { get; private set; }
		/// <summary>Exceptions thrown by the game's scripts (logged and passed over, as the engine does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static bool buildingPrefab;
		static bool loading;
		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Component> pending = new List<Component>(), prefabParts = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour mb, string name, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
		static readonly List<(string name, AsyncOperation op)> loads = new List<(string, AsyncOperation)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>Clears everything and loads scene 0.</summary>
		public static void Boot(string firstScene)
		{
			foreach (GameObject go in all.ToList()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			all.Clear(); pending.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); loads.Clear();
			touching.Clear(); Exceptions.Clear();
			Frame = 0;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Application.Reset();
			Build(firstScene, false);
		}

		/// <summary>Builds objects that stay outside every scene (prefabs): no messages, not found by Find.</summary>
		public static T MakePrefab<T>(Func<T> make)
		{
			bool was = buildingPrefab;
			buildingPrefab = true;
			try { return make(); }
			finally
			{
				buildingPrefab = was;
				foreach (Component c in prefabParts) Deserialize(c, c.GetType(), 0);
				prefabParts.Clear();
			}
		}

		/// <summary>Runs n frames, or fewer if the game quits: no frame follows the one that called Application.Quit.</summary>
		public static void RunFrames(int n) { for (int i = 0; i < n && !Application.HasQuit; i++) Step(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / FrameTime)); }

		/// <summary>One frame: starts, triggers, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame.</summary>
		public static void Step()
		{
			Frame++;
			Time.Advance();
			RunStarts();
			Triggers();
			// No FixedUpdate message is sent anywhere in this loop, unlike Unity, which calls
			// FixedUpdate on its fixed physics step.
			foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "Update", null, false);
			foreach (var inv in invokes.ToList())
				if (Time.time + 1e-5 >= inv.at) { invokes.Remove(inv); if (!inv.mb.destroyed) Call(inv.mb, inv.name, null, false); }
			foreach (Coroutine c in coroutines.ToList()) if (Ready(c)) Resume(c);
			foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "LateUpdate", null, false);
			GUI.BeginFrame();
			// OnGUI runs once per frame here, while Unity calls it several times a frame: once for
			// layout, then again for each repaint or input event.
			foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "OnGUI", null, false);
			GUI.EndFrame();
			foreach (Coroutine c in coroutines.ToList()) if (!c.done && c.waitFor is WaitForEndOfFrame) Resume(c);
			EndOfFrame();
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in all.ToList())
				if (!go.destroyed && !go.isPrefab && go.activeInHierarchy)
					foreach (Component c in go.components.ToList())
						if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken && go.activeInHierarchy) yield return mb;
		}

		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour mb in Live())
					if (!mb.started) { mb.started = true; again = true; Call(mb, "Start", null, false); }
			}
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in all.ToList()) if (!go.destroyed && !go.isPrefab) yield return go;
		}

		internal static void Register(GameObject go) { all.Add(go); }

		// ---- messages ----
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) break;
				t = null;
			}
			return types[name] = t;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message on one script; a method that returns IEnumerator starts as a coroutine.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			object result = Guard(() => m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }));
			if (result is IEnumerator routine) StartCoroutine(mb, routine, name);
			return true;
		}

		static object Guard(Func<object> f)
		{
			try { return f(); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (Exception e) { Report(e); }
			return null;
		}

		static void Report(Exception e)
		{
			Exceptions.Add(e);
			Output("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- life cycle ----
		internal static void Added(Component c)
		{
			if (c.go.isPrefab) { prefabParts.Add(c); return; }
			if (loading) { pending.Add(c); return; }
			if (c is MonoBehaviour mb && c.go.activeInHierarchy) Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null, false);
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable", null, false);
		}

		internal static void ActiveChanged(GameObject go, bool now)
		{
			if (go.isPrefab || loading) return;
			var list = new List<MonoBehaviour>();
			go.transform.Collect(list, true);
			foreach (MonoBehaviour mb in list)
			{
				if (mb.destroyed || mb.go.activeInHierarchy != now) continue;
				if (now)
				{
					if (!mb.awoken) Awaken(mb);
					else if (mb.enabled) Call(mb, "OnEnable", null, false);
				}
				else
				{
					StopCoroutines(mb, c => true);
					if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null, false);
				}
			}
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, methodName = name };
			if (routine == null) { c.done = true; return c; }
			if (!owner.go.activeInHierarchy || owner.destroyed)
			{
				Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			if (c.done) return false;
			if (c.waitFor is Coroutine other) return other.done;
			if (c.waitFor is AsyncOperation op) return op.isDone;
			if (c.waitFor is WaitForEndOfFrame) return false;
			if (Frame <= c.waitFrame) return false;
			return !(c.waitFor is WaitForSeconds) || Time.time + 1e-5 >= c.resumeAt;
		}

		static void Resume(Coroutine c)
		{
			c.waitFor = null;
			while (!c.done)
			{
				if (c.owner.destroyed) { Finish(c); return; }
				IEnumerator top = c.stack.Peek();
				bool more = false;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = y;
				c.waitFrame = Frame;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToList()) if (c.owner == (object)owner && which(c)) Finish(c);
		}

		internal static void Invoke(MonoBehaviour mb, string name, float t) { invokes.Add((mb, name, Time.time + t)); }
		internal static void CancelInvoke(MonoBehaviour mb, string name) { invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name)); }

		// ---- destroy ----
		internal static void QueueDestroy(Object obj, float t) { destroys.Add((obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyComponent(c, go.activeInHierarchy);
				go.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				all.Remove(go);
			}
			else if (obj is Component comp)
			{
				// Destroying a Transform does nothing here and says nothing, while Unity also
				// refuses but logs an error.
				if (comp is Transform) return;
				DestroyComponent(comp, comp.go.activeInHierarchy);
				comp.go.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (active && mb.enabled) Call(mb, "OnDisable", null, false);
				Call(mb, "OnDestroy", null, false);
			}
			if (c is MonoBehaviour m2) { StopCoroutines(m2, x => true); CancelInvoke(m2, null); }
			c.destroyed = true;
		}

		static void EndOfFrame()
		{
			foreach (var d in destroys.ToList())
				if (Time.time + 1e-5 >= d.at) { destroys.Remove(d); DestroyNow(d.obj); }
			foreach (var l in loads.ToList())
			{
				if (l.op != null && !l.op.allowSceneActivation) continue;
				loads.Remove(l);
				if (l.op == null)
					foreach (GameObject go in SceneObjects().ToList())
						if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				Build(l.name, l.op != null);
				if (l.op != null) { l.op.isDone = true; l.op.progress = 1f; }
			}
		}

		internal static void LoadLevel(string name) { loads.Add((name, null)); }
		internal static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			var op = new AsyncOperation { progress = 0.9f };
			loads.Add((name, op));
			return op;
		}

		static void Build(string name, bool additive)
		{
			bool was = loading;
			loading = true;
			bool known;
			try { known = SceneBuilder != null && SceneBuilder(name); }
			finally { loading = was; }
			if (!known) Output("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else
			{
				if (!additive) Application.loadedLevelName = name;
				Output("[scene] " + name + (additive ? " loaded additively" : " loaded"));
			}
			var list = pending.ToList();
			pending.Clear();
			foreach (Component c in list) Deserialize(c, c.GetType(), 0);
			foreach (Component c in list)
				if (c is MonoBehaviour mb && !mb.destroyed && mb.go.activeInHierarchy) Awaken(mb);
		}

		/// <summary>
		/// What a saved scene or prefab holds: a serialized field the builder left null gets an empty string,
		/// array or list, or a new instance of its [Serializable] class (filled the same way, a few levels deep).
		/// </summary>
		static void Deserialize(object o, Type type, int depth)
		{
			if (depth > 6) return;
			for (Type t = type; t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
			{
				if (t.Assembly == typeof(Engine).Assembly) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					object v = f.GetValue(o);
					Type ft = f.FieldType;
					if (v == null)
					{
						if (ft == typeof(string)) v = "";
						else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
						else if (Serializable(ft)) v = Activator.CreateInstance(ft);
						if (v != null) f.SetValue(o, v);
					}
					if (v != null && Serializable(ft)) Deserialize(v, ft, depth + 1);
					else if (v is IList items && !(v is Array && ft.GetElementType().IsValueType))
						foreach (object item in items)
							if (item != null && Serializable(item.GetType())) Deserialize(item, item.GetType(), depth + 1);
				}
			}
		}

		static bool Serializable(Type t)
		{
			return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray
				&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var made = new List<Component>();
			GameObject copy = CloneTree(src, null, map, made);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
			if (pos.HasValue) copy.transform.position = pos.Value;
			if (rot.HasValue) copy.transform.rotation = rot.Value;
			if (!copy.isPrefab)
			{
				if (loading) pending.AddRange(made);
				else foreach (Component c in made) if (c is MonoBehaviour mb && !mb.destroyed && mb.go.activeInHierarchy) Awaken(mb);
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> made)
		{
			var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) { go.transform.parent?.children.Remove(go.transform); go.transform.SetParent(parent, false); }
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType());
				nc.go = go;
				if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
				go.components.Add(nc);
				map[c] = nc;
				made.Add(nc);
			}
			foreach (Transform ch in src.transform.children) CloneTree(ch.gameObject, go.transform, map, made);
			return go;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engineType));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool engineType)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate) return v;
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Array arr)
			{
				var na = Array.CreateInstance(t.GetElementType(), arr.Length);
				map[v] = na;
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, engineType), i);
				return na;
			}
			if (v is IList list && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in list) nl.Add(CopyValue(e, map, engineType));
				return nl;
			}
			if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null && !(v is IDictionary))
			{
				object n = Activator.CreateInstance(t);
				map[v] = n;
				CopyFields(v, n, t, map);
				return n;
			}
			return v;
		}

		// ---- trigger physics ----
		static void Triggers()
		{
			// Trigger overlaps are tested once per frame on axis-aligned bounds boxes, whereas
			// Unity tests trigger contacts on its fixed physics step against the colliders' actual
			// shapes.
			var boxes = Colliders().Select(col => (c: col, b: col.bounds)).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Collider a = boxes[i].c, b = boxes[j].c;
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
					if (!Overlap(boxes[i].b, boxes[j].b)) continue;
					var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
					now.Add(key);
				}
			foreach (var pair in touching)
				if (!now.Contains(pair)) Notify(pair, "OnTriggerExit");
			var was = touching;
			touching = now;
			// Only OnTriggerEnter and OnTriggerExit are ever sent here, while Unity also sends
			// OnTriggerStay on each step that a pair keeps touching.
			foreach (var pair in now)
				if (!was.Contains(pair)) Notify(pair, "OnTriggerEnter");
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		static void Notify((Collider a, Collider b) pair, string message)
		{
			Send(pair.a, pair.b, message);
			Send(pair.b, pair.a, message);
		}

		static void Send(Collider to, Collider other, string message)
		{
			if (to.destroyed || to.go.destroyed || other.destroyed) return;
			foreach (Component c in to.go.components.ToList())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.enabled) Call(mb, message, other, true);
		}

		internal static IEnumerable<Collider> Colliders()
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component comp in go.components)
						if (comp is Collider col && col.enabled && !col.destroyed) yield return col;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}
}

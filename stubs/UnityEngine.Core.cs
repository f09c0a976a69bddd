// Stand-in for the Unity engine's core (UnityEngine): objects, hierarchy, behaviours, the frame loop. No renderer, no physics, no scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string _name = "";
		static int nextId;
		readonly int id = ++nextId;
		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => _name;
		internal virtual void SetName(string v) => _name = v;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;

		internal static bool Alive(Object o) => o is not null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object[] FindObjectsOfType(Type type, bool includeInactive)
		{
			var r = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject)))
				foreach (var g in PlayerLoop.gos) if (!g.destroyed && (includeInactive || g.activeInHierarchy)) r.Add(g);
			foreach (var c in PlayerLoop.comps)
				if (type.IsInstanceOfType(c) && !c.destroyed && (includeInactive || c.go.activeInHierarchy)) r.Add(c);
			return r.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T), false).Cast<T>().ToArray();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type, false).FirstOrDefault();

		public static Object Instantiate(Object original) => PlayerLoop.Clone(original, null, false, default, default);
		public static Object Instantiate(Object original, Transform parent) => PlayerLoop.Clone(original, parent, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => PlayerLoop.Clone(original, null, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

		public static void Destroy(Object obj) => PlayerLoop.Doom(obj);
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		internal override string GetName() => go?.name;
		internal override void SetName(string v) { if (go is not null) go.name = v; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Behaviour here has no enabled property, unlike Unity's. So live follows only whether the
		/// object is active in the hierarchy, and a behaviour cannot be switched off on its own.
		/// </summary>
		internal bool awoken, live, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine);
		public Coroutine StartCoroutine(string methodName)
		{
			var m = PlayerLoop.Method(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Begin(PlayerLoop.Call(this, m) as IEnumerator);
		}
		Coroutine Begin(IEnumerator routine)
		{
			if (routine == null) return null;
			if (destroyed || !go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); return null; }
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			PlayerLoop.cos.Add(co);
			PlayerLoop.Step(co);
			return co;
		}
		void Stop(Func<Coroutine, bool> f) { foreach (var c in PlayerLoop.cos) if (ReferenceEquals(c.owner, this) && f(c)) c.done = true; }
		public void StopAllCoroutines() => Stop(c => true);

		public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, at = Time.t + time });
		public void CancelInvoke() => PlayerLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool activeSelfF = true, dying;

		public GameObject(string name) { Init(name, false); }
		public GameObject(string name, params Type[] components)
		{
			Init(name, components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0);
			if (components != null) foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		void Init(string n, bool rect)
		{
			name = n;
			Attach(rect ? new RectTransform() : new Transform());
			PlayerLoop.gos.Add(this);
		}
		internal void Attach(Component c)
		{
			c.go = this;
			if (c is Transform t) tr = t;
			comps.Add(c);
			if (destroyed) c.destroyed = true; else PlayerLoop.comps.Add(c);
		}

		public GameObject gameObject => this;
		public Transform transform => tr;
		public bool activeSelf => activeSelfF;
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (var t = tr; t is not null; t = t.parentT) if (!t.go.activeSelfF) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (activeSelfF == value) return;
			bool before = activeInHierarchy;
			activeSelfF = value;
			if (before != activeInHierarchy) PlayerLoop.UpdateTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) { if (type == typeof(RectTransform)) ToRect(); return tr; }
			if (type.Namespace == "UnityEngine.UI") ToRect();
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b) PlayerLoop.Refresh(b);
			return c;
		}
		// UI components live on a RectTransform: swap the plain Transform for one, keeping its place and values.
		void ToRect()
		{
			if (tr is RectTransform) return;
			var old = tr;
			var rt = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT };
			rt.children.AddRange(old.children);
			foreach (var c in rt.children) c.parentT = rt;
			if (old.parentT is not null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			comps[comps.IndexOf(old)] = rt;
			PlayerLoop.comps[PlayerLoop.comps.IndexOf(old)] = rt;
			old.destroyed = true;
			tr = rt;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return Enumerable.Empty<GameObject>();
			return Walk(this, includeInactive);
		}
		static IEnumerable<GameObject> Walk(GameObject g, bool all)
		{
			yield return g;
			foreach (var c in g.tr.children.ToArray())
				if (all || c.go.activeSelfF) foreach (var x in Walk(c.go, all)) yield return x;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().ToArray();
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		/// <summary>
		/// This is read-only here, while Unity's Transform.localRotation also has a setter. The
		/// local rotation can be changed only through rotation, localEulerAngles or Rotate.
		/// </summary>
		public Quaternion localRotation { get => lr; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => parentT is null ? lp : parentT.TransformPoint(lp);
			set => lp = parentT is null ? value : Div(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale);
		}
		public Quaternion rotation
		{
			get => parentT is null ? lr : parentT.rotation * lr;
			set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);
		public Vector3 forward => rotation * Vector3.forward;
		static float D(float a, float b) => b == 0 ? 0 : a / b;
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);

		/// <summary>
		/// This is read-only here, while Unity's Transform.parent also has a setter. Reparenting
		/// goes through SetParent.
		/// </summary>
		public Transform parent { get => parentT; }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			for (var q = p; q is not null; q = q.parentT) if (ReferenceEquals(q, this)) { Debug.LogError("SetParent would make " + name + " its own ancestor"); return; }
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool before = go.activeInHierarchy;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; ls = p is null ? ws : Div(ws, p.lossyScale); }
			if (before != go.activeInHierarchy) PlayerLoop.UpdateTree(go);
		}
		public int childCount => children.Count;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// This is a plain stored value in this stub. Setting it moves neither localPosition nor
		/// position, unlike Unity, where it places the rect relative to its anchors.
		/// </summary>
		public Vector2 anchoredPosition { get; set; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal Func<bool> ready;
	}
	public sealed class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForSecondsRealtime { internal readonly float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
	public sealed class WaitForEndOfFrame { }
	public class AsyncOperation
	{
		internal long doneAt;
		public bool isDone => PlayerLoop.frameId >= doneAt;
	}

	public static class Time
	{
		internal static double t, ut;
		internal static float dt, udt;
		internal static bool inFixed;
		public static float time => (float)t;
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		public static float timeScale { get; set; } = 1;
		public static float unscaledDeltaTime => udt;
		/// <summary>
		/// This is fixed at 0.02 and read-only here, unlike Unity, where fixedDeltaTime can be set.
		/// </summary>
		public static float fixedDeltaTime { get; } = 0.02f;
	}

	public static class Application
	{
		/// <summary>
		/// This loads nothing in this stub: it only logs the name, and the operation reports done
		/// once the next frame has begun. Unity actually loads the scene's content.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			Debug.Log("Loading scene " + levelName);
			return new AsyncOperation { doneAt = PlayerLoop.frameId + 1 };
		}
	}

	// Not engine API: the stand-in's frame driver and bookkeeping.
	public static class PlayerLoop
	{
		public const float FrameLength = 0.02f;
		public static readonly List<Exception> Errors = new List<Exception>();
		internal class Invocation { internal MonoBehaviour owner; internal string method; internal double at; }
		internal static readonly List<GameObject> gos = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		internal static readonly List<Coroutine> cos = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static long frameId;
		static double fixedAcc;
		const double Eps = 1e-4;

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / FrameLength);
			if (n < 1 && seconds > 0) n = 1;
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame()
		{
			Flush();
			frameId++;
			Time.udt = FrameLength; Time.ut += FrameLength;
			Time.dt = FrameLength * Time.timeScale; Time.t += Time.dt;
			foreach (var b in Snapshot()) if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
			fixedAcc += Time.dt;
			while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.inFixed = true; Phase("FixedUpdate"); Time.inFixed = false;
			}
			Phase("Update");
			RunCoroutines();
			RunInvokes();
			try { DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime); } catch (Exception e) { Report(e); }
			Phase("LateUpdate");
			Flush();
		}

		public static void Reset()
		{
			foreach (var c in comps) { c.destroyed = true; if (c is Behaviour b) b.live = false; }
			foreach (var g in gos) g.destroyed = true;
			foreach (var c in cos) c.done = true;
			gos.Clear(); comps.Clear(); cos.Clear(); invokes.Clear(); doomed.Clear();
			Time.t = Time.ut = 0; Time.dt = Time.udt = 0; Time.timeScale = 1; Time.inFixed = false;
			fixedAcc = 0; frameId = 0;
			Errors.Clear();
			DG.Tweening.DOTween.KillAll();
		}

		static Behaviour[] Snapshot() => comps.OfType<Behaviour>().ToArray();
		static bool Runs(Behaviour b) => !b.destroyed && b.live && b.go.activeInHierarchy;
		static void Phase(string msg)
		{
			foreach (var b in Snapshot())
				if (b.started && Method(b.GetType(), msg) != null && Runs(b)) Send(b, msg);
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(type, name)] = m;
		}
		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Errors.Add(e);
			Debug.LogException(e);
		}
		internal static object Call(Object target, MethodInfo m)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); }
			catch (Exception e) { Report(e); return null; }
		}
		static void Send(Behaviour b, string msg)
		{
			var m = Method(b.GetType(), msg);
			if (m == null) return;
			if (Call(b, m) is IEnumerator e && b is MonoBehaviour mb && !mb.destroyed) mb.StartCoroutine(e);
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity.
		internal static void Refresh(Behaviour b)
		{
			if (b.destroyed) return;
			bool act = b.go.activeInHierarchy;
			if (act && !b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
				if (b.destroyed) return;
				act = b.go.activeInHierarchy;
			}
			bool live = act;
			if (live && !b.live) { b.live = true; Send(b, "OnEnable"); }
			else if (!live && b.live) { b.live = false; Send(b, "OnDisable"); }
		}
		internal static void UpdateTree(GameObject g)
		{
			if (g.destroyed) return;
			foreach (var c in g.comps.ToArray())
			{
				if (c is Behaviour b) Refresh(b);
				if (c is MonoBehaviour mb && !g.activeInHierarchy) mb.StopAllCoroutines();
			}
			foreach (var ch in g.tr.children.ToArray()) if (ch.go.activeSelfF) UpdateTree(ch.go);
		}

		// ---- destruction ----
		// As in the engine, Destroy takes effect at the end of the frame (a call between frames, at
		// the start of the next one): until then the object is still found.
		static readonly List<Object> doomed = new List<Object>();
		internal static void Doom(Object o) { if (o is not null && !doomed.Contains(o)) doomed.Add(o); }
		static void Flush() { foreach (var o in doomed.ToArray()) Kill(o, true); doomed.Clear(); }
		internal static void Kill(Object o, bool messages)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.dying) return;
				g.dying = true;
				foreach (var c in g.comps.ToArray()) if (c is not Transform) KillComp(c, messages);
				foreach (var ch in g.tr.children.ToArray()) Kill(ch.go, messages);
				g.tr.parentT?.children.Remove(g.tr);
				g.tr.destroyed = true; comps.Remove(g.tr);
				g.destroyed = true; gos.Remove(g);
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. Destroy the GameObject instead.");
			else if (o is Component c) KillComp(c, messages);
			else o.destroyed = true;
		}
		static void KillComp(Component c, bool messages)
		{
			if (c.destroyed) return;
			if (c is Behaviour b && messages)
			{
				if (b.live) { b.live = false; Send(b, "OnDisable"); }
				if (b.awoken) Send(b, "OnDestroy");
			}
			if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
			if (c is Behaviour bb) bb.live = false;
			c.destroyed = true;
			c.go.comps.Remove(c);
			comps.Remove(c);
		}

		// ---- coroutines and invokes ----
		internal static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.owner.destroyed) { co.done = true; return; }
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Report(x); co.done = true; return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
				var y = e.Current;
				if (y is IEnumerator sub) { co.stack.Push(sub); continue; }
				long f = frameId; double t0 = Time.t, u0 = Time.ut;
				Func<bool> cond = y switch
				{
					WaitForSeconds w => () => Time.t >= t0 + w.seconds - Eps,
					WaitForSecondsRealtime w => () => Time.ut >= u0 + w.seconds - Eps,
					Coroutine c => () => c.done,
					AsyncOperation op => () => op.isDone,
					_ => null
				};
				// Null, WaitForEndOfFrame and any other unrecognised yield resume in the next
				// frame's coroutine pass, after its Update. Unity resumes WaitForEndOfFrame at the
				// end of the current frame.
				co.ready = cond == null ? () => frameId > f : () => frameId > f && cond();
				return;
			}
		}
		static void RunCoroutines()
		{
			foreach (var co in cos.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (co.ready == null || co.ready()) Step(co);
			}
			cos.RemoveAll(c => c.done);
		}
		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.at <= Time.t + Eps).OrderBy(i => i.at).ToList())
			{
				if (!invokes.Remove(i) || i.owner.destroyed) continue;
				var m = Method(i.owner.GetType(), i.method);
				if (m == null) Debug.LogWarning("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, m);
			}
		}

		// ---- Instantiate: clone a hierarchy, then copy fields the way Unity serializes them ----
		internal static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.go;
			if (srcGo is null)
			{
				// An object outside any GameObject is copied with MemberwiseClone, so its list and
				// class-instance fields stay shared with the original. Unity copies such an object
				// through serialization instead.
				var copy = (Object)memberwise.Invoke(original, null);
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component s, Component d)>();
			var root = CloneTree(srcGo, parent, map, pairs);
			foreach (var (s, d) in pairs)
			{
				if (s is Transform st)
				{
					var dt = (Transform)d;
					dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
					if (st is RectTransform sr && dt is RectTransform dr) dr.anchoredPosition = sr.anchoredPosition;
					continue;
				}
				CopyFields(s, d, Fields(s.GetType()), map, 0);
			}
			root.name = srcGo.name + "(Clone)";
			if (placed) { root.tr.position = pos; root.tr.rotation = rot; }
			if (root.activeInHierarchy) UpdateTree(root);
			return map[original];
		}
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var g = src.tr is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
			g.activeSelfF = src.activeSelfF;
			if (parent is not null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
			map[src] = g; map[src.tr] = g.tr; pairs.Add((src.tr, g.tr));
			foreach (var c in src.comps)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n; pairs.Add((c, n));
			}
			foreach (var ch in src.tr.children) CloneTree(ch.go, g.tr, map, pairs);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static bool EngineType(Type t) => t.Assembly == typeof(Object).Assembly && (t.Namespace ?? "").StartsWith("UnityEngine");
		// Engine stand-in types keep their state in private fields, so all of theirs count as serialized.
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var r)) return r;
			var l = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || EngineType(t))) l.Add(f);
			return fieldCache[type] = l.ToArray();
		}
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsPointer || t.IsByRef || t.ContainsGenericParameters) return false;
			// Any struct counts as serializable here, and Convert copies a struct whole,
			// non-serialized fields included. Unity serializes a custom struct only when it is
			// marked [Serializable], and then only its serialized fields.
			if (t.IsValueType) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
				&& (t.IsDefined(typeof(SerializableAttribute), false) || EngineType(t));
		}
		static void CopyFields(object src, object dst, FieldInfo[] fields, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in fields) f.SetValue(dst, Convert(f.GetValue(src), f.FieldType, map, depth));
		}
		static object Convert(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the copy, unlike Unity, which fills a null field of a
			// serializable custom class with a new instance.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
			if (t.IsValueType || v is string) return v;
			if (t.IsArray)
			{
				var a = (Array)v; var et = t.GetElementType();
				var n = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Convert(a.GetValue(i), et, map, depth), i);
				return n;
			}
			if (v is IList list && t.IsGenericType)
			{
				var et = t.GetGenericArguments()[0];
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in list) n.Add(Convert(e, et, map, depth));
				return n;
			}
			if (depth >= 10) return null;
			var inst = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, inst, Fields(t), map, depth + 1);
			return inst;
		}
	}
}

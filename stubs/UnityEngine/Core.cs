// Stand-in for the Unity engine: objects, components, messages, coroutines, invokes and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the Unity engine's object model in plain C#. A game object holds a component list
	/// whose first entry is its transform, and messages such as Awake, Start, Update and OnDestroy
	/// are looked up by reflection and called through StandIn. On the host side, StandIn.Frame does
	/// the following in order: it advances Time, starts components not yet started, sends
	/// FixedUpdate and then Update, runs due invokes and coroutines, sends LateUpdate, carries out
	/// due destroys and finally runs any pending scene load. Scene builders registered by name run
	/// while building is set, so components created during a build wake only afterwards. Destroys,
	/// invokes and WaitForSeconds waits are all timed against Time.time.
	/// </summary>
	[AttributeUsage (AttributeTargets.All)] public class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.All)] public class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.All)] public class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The header, tooltip and range arguments are dropped in this stub, while Unity keeps them on
	/// the attribute, for instance as RangeAttribute's min and max fields.
	/// </summary>
	[AttributeUsage (AttributeTargets.All)] public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage (AttributeTargets.All)] public class TooltipAttribute : Attribute { public TooltipAttribute (string tooltip) { } }
	[AttributeUsage (AttributeTargets.All)] public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }
	[AttributeUsage (AttributeTargets.All)] public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }

	[AttributeUsage (AttributeTargets.All, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type[] types;
		public RequireComponent (params Type[] types) { this.types = types; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		/// <summary>
		/// The runtime hash code used here can repeat between two live objects, unlike Unity's
		/// instance IDs, which are unique among loaded objects.
		/// </summary>
		public int GetInstanceID () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this); }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : (o == null && !this); }
		public override int GetHashCode () { return GetInstanceID (); }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { if (obj) StandIn.ScheduleDestroy (obj, t); }
		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object Instantiate (Object original) { return StandIn.Clone (original, null, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return StandIn.Clone (original, null, position, rotation); }
		public static Object Instantiate (Object original, Transform parent) { return StandIn.Clone (original, parent, null, null); }
		public static T Instantiate<T> (T original) where T : Object { return (T)StandIn.Clone (original, null, null, null); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)StandIn.Clone (original, null, position, rotation); }
		public static T Instantiate<T> (T original, Transform parent) where T : Object { return (T)StandIn.Clone (original, parent, null, null); }

		public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T> ().FirstOrDefault (); }
		public static Object FindObjectOfType (Type type) { return FindObjectsOfType (type).FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object { return FindObjectsOfType (typeof (T)).Cast<T> ().ToArray (); }
		public static Object[] FindObjectsOfType (Type type)
		{
			var found = new List<Object> ();
			foreach (GameObject go in StandIn.SceneObjects ()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType (go)) found.Add (go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType (c)) found.Add (c);
			}
			return found.ToArray ();
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool awoken, started;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public new string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public bool CompareTag (string tag) { return _gameObject.CompareTag (tag); }
		public T GetComponent<T> () { return _gameObject.GetComponent<T> (); }
		public Component GetComponent (Type type) { return _gameObject.GetComponent (type); }
		public T[] GetComponents<T> () { return _gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return _gameObject.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return _gameObject.GetComponentInParent<T> (); }
		public T[] GetComponentsInParent<T> (bool includeInactive = false) { return _gameObject.GetComponentsInParent<T> (includeInactive); }
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.SendMessage (methodName, value, options); }
		public void SendMessage (string methodName, SendMessageOptions options) { _gameObject.SendMessage (methodName, null, options); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (_gameObject != null && awoken && _gameObject.activeInHierarchy)
					StandIn.Send (this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + gameObject.name + "' is inactive!");
				return null;
			}
			return StandIn.StartCoroutine (this, routine);
		}
		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine ((IEnumerator)StandIn.FindMethod (GetType (), methodName, 0).Invoke (this, null));
		}
		public void StopCoroutine (IEnumerator routine) { StandIn.StopCoroutines (this, c => c.root == routine); }
		public void StopCoroutine (Coroutine routine) { StandIn.StopCoroutines (this, c => c == routine); }
		public void Invoke (string methodName, float time) { StandIn.AddInvoke (this, methodName, time); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool dontDestroyOnLoad, isAsset;
		bool _activeSelf = true;
		Transform _transform;

		/// <summary>
		/// Any string is accepted as a tag in this stub, and CompareTag only compares strings;
		/// Unity reports an error for a tag that is not defined in its tag settings.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// This stub has no range check, while Unity reports an error when a layer outside 0 to 31
		/// is set.
		/// </summary>
		public int layer;
		public bool isStatic;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name) : this (name, new Type[0]) { }
		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			_transform = new Transform ();
			_transform._gameObject = this;
			this.components.Add (_transform);
			StandIn.all.Add (this);
			foreach (Type t in components)
				AddComponent (t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy {
			get {
				if (!_activeSelf || destroyed) return false;
				Transform p = _transform.parent;
				return p == null ? !isAsset : p.gameObject.activeInHierarchy;
			}
		}

		public bool CompareTag (string tag) { return this.tag == tag; }

		internal void SetActiveRaw (bool value) { _activeSelf = value; }

		public void SetActive (bool value)
		{
			if (_activeSelf == value) return;
			var before = new List<GameObject> ();
			CollectHierarchy (before);
			var was = before.Select (g => g.activeInHierarchy).ToList ();
			_activeSelf = value;
			for (int i = 0; i < before.Count; i++) {
				GameObject g = before [i];
				bool now = g.activeInHierarchy;
				if (now == was [i] || StandIn.building) continue;
				if (now) StandIn.Activate (g);
				else StandIn.Deactivate (g);
			}
		}

		internal void CollectHierarchy (List<GameObject> list)
		{
			list.Add (this);
			foreach (Transform c in _transform.children.ToArray ())
				c.gameObject.CollectHierarchy (list);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{
			if (type == typeof (RectTransform) || type == typeof (Transform)) {
				if (type == typeof (RectTransform) && !(_transform is RectTransform))
					ReplaceTransform (new RectTransform ());
				return _transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes (typeof (RequireComponent), true))
				foreach (Type t in req.types)
					if (t != null && GetComponent (t) == null)
						AddComponent (t);
			var c = (Component)Activator.CreateInstance (type, true);
			c._gameObject = this;
			StandIn.SerializedDefaults (c);
			components.Add (c);
			if (activeInHierarchy && !StandIn.building) {
				c.awoken = true;
				StandIn.Send (c, "Awake");
				if (!(c is Behaviour) || ((Behaviour)c).enabled)
					StandIn.Send (c, "OnEnable");
			}
			return c;
		}

		void ReplaceTransform (Transform t)
		{
			Transform old = _transform;
			t._gameObject = this;
			t.localPositionRaw = old.localPositionRaw;
			t.localRotationRaw = old.localRotationRaw;
			t.localScaleRaw = old.localScaleRaw;
			t.parentRaw = old.parentRaw;
			t.children.AddRange (old.children);
			foreach (Transform c in t.children) c.parentRaw = t;
			if (old.parentRaw != null) old.parentRaw.children [old.parentRaw.children.IndexOf (old)] = t;
			components [components.IndexOf (old)] = t;
			_transform = t;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)(object)c;
			return default (T);
		}
		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T> () { return components.Where (c => c is T && !c.destroyed).Cast<T> ().ToArray (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			var list = new List<GameObject> ();
			CollectHierarchy (list);
			return list.Where (g => includeInactive || g.activeInHierarchy).SelectMany (g => g.GetComponents<T> ()).ToArray ();
		}
		public T GetComponentInParent<T> () { return GetComponentsInParent<T> ().FirstOrDefault (); }
		public T[] GetComponentsInParent<T> (bool includeInactive = false)
		{
			var found = new List<T> ();
			for (Transform t = _transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
					found.AddRange (t.gameObject.GetComponents<T> ());
			return found.ToArray ();
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray ())
				received |= StandIn.Send (c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// This stub matches only the object's own name, whereas Unity treats a name containing '/'
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find (string name)
		{
			foreach (GameObject go in StandIn.SceneObjects ())
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// StandIn.Waiting has no case for WaitForEndOfFrame or WaitForFixedUpdate, so a coroutine
	/// yielding either one resumes at the next frame's coroutine pass after Update; Unity resumes
	/// the first at the end of the current frame and the second after the next physics step.
	/// </summary>
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A yielded instruction the coroutine waits on while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext () { return keepWaiting; }
		public void Reset () { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object waitingOn;
		internal float resumeAt;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	/// <summary>
	/// The host's side of the stand-in, not part of the engine's API: the frame loop (Frame / Run), scene
	/// registration and loading, and the bookkeeping of objects, messages, coroutines, invokes and destroys.
	/// </summary>
	public static class StandIn
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly List<string> sceneOrder = new List<string> ();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo> ();
		static Action pendingLoad;
		internal static bool building;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		/// <summary>Seconds advanced by each Frame call of Run.</summary>
		public static float frameStep = 0.02f;

		public static void RegisterScene (string name, Action builder)
		{
			if (!scenes.ContainsKey (name)) sceneOrder.Add (name);
			scenes [name] = builder;
		}

		/// <summary>Destroys every object and clears the loop, the registries, the time, the input and the memory size.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in all.ToArray ().Reverse ())
				if (!go.destroyed && go.transform.parentRaw == null) DestroyNow (go);
			all.Clear ();
			invokes.Clear ();
			coroutines.Clear ();
			destroys.Clear ();
			scenes.Clear ();
			sceneOrder.Clear ();
			pendingLoad = null;
			Resources.registry.Clear ();
			Time.Reset ();
			Input.touches = new Touch[0];
			CnControls.CnInputManager.Reset ();
			SystemInfo.memorySize = null;
			Application.loadedLevelName = "";
			PlayerPrefs.loadedFrom = null;
		}

		/// <summary>Loads a registered scene at once, as the engine does at start.</summary>
		public static void LoadScene (string name)
		{
			if (!scenes.ContainsKey (name)) {
				Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			DoLoad (name, false);
		}

		/// <summary>Runs one frame of the loop, advancing time by dt seconds.</summary>
		public static void Frame (float dt)
		{
			Time.Advance (dt);
			foreach (Component c in Live ())
				if (!c.started && Enabled (c)) {
					c.started = true;
					object r = SendReturn (c, "Start");
					if (r is IEnumerator && c is MonoBehaviour)
						StartCoroutine ((MonoBehaviour)c, (IEnumerator)r);
				}
			// FixedUpdate is sent exactly once per Frame whatever dt is, whereas Unity calls it
			// zero or more times per frame, once for each fixedDeltaTime of elapsed time.
			foreach (Component c in Live ()) if (c.started && Enabled (c)) Send (c, "FixedUpdate");
			foreach (Component c in Live ()) if (c.started && Enabled (c)) Send (c, "Update");
			RunInvokes ();
			RunCoroutines ();
			foreach (Component c in Live ()) if (c.started && Enabled (c)) Send (c, "LateUpdate");
			RunDestroys ();
			if (pendingLoad != null) {
				Action load = pendingLoad;
				pendingLoad = null;
				load ();
			}
		}

		/// <summary>Runs frames of frameStep seconds until the given game time has passed.</summary>
		public static void Run (float seconds)
		{
			int frames = Math.Max (1, (int)Math.Round (seconds / frameStep));
			for (int i = 0; i < frames; i++) Frame (frameStep);
		}

		internal static IEnumerable<GameObject> SceneObjects ()
		{
			return all.Where (g => !g.destroyed && !g.isAsset && !RootIsAsset (g)).ToArray ();
		}

		static bool RootIsAsset (GameObject g) { return g.transform.root.gameObject.isAsset; }

		static List<Component> Live ()
		{
			var list = new List<Component> ();
			foreach (GameObject go in SceneObjects ())
				if (go.activeInHierarchy)
					list.AddRange (go.components);
			return list;
		}

		static bool Enabled (Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return false;
			return !(c is Behaviour) || ((Behaviour)c).enabled;
		}

		internal static void Activate (GameObject go)
		{
			foreach (Component c in go.components.ToArray ()) {
				if (!c.awoken) {
					c.awoken = true;
					Send (c, "Awake");
				}
				if (!(c is Behaviour) || ((Behaviour)c).enabled)
					Send (c, "OnEnable");
			}
		}

		internal static void Deactivate (GameObject go)
		{
			foreach (Component c in go.components.ToArray ()) {
				if (c.awoken && (!(c is Behaviour) || ((Behaviour)c).enabled))
					Send (c, "OnDisable");
			}
			coroutines.RemoveAll (co => co.owner != null && co.owner.gameObject == go);
		}

		internal static MethodInfo FindMethod (Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methodCache.TryGetValue (key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == args);
			if (m == null && args == 1) m = FindMethod (type, name, 0);
			methodCache [key] = m;
			return m;
		}

		internal static bool Send (Component c, string message) { return Send (c, message, null, false); }

		internal static bool Send (Component c, string message, object arg, bool withArg)
		{
			MethodInfo m = FindMethod (c.GetType (), message, withArg ? 1 : 0);
			if (m == null) return false;
			Call (c, m, arg);
			return true;
		}

		static object SendReturn (Component c, string message)
		{
			MethodInfo m = FindMethod (c.GetType (), message, 0);
			return m == null ? null : Call (c, m, null);
		}

		static object Call (Component c, MethodInfo m, object arg)
		{
			try {
				return m.Invoke (c, m.GetParameters ().Length == 1 ? new[] { arg } : null);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, root = routine };
			co.stack.Push (routine);
			coroutines.Add (co);
			Step (co);
			return co;
		}

		internal static void StopCoroutines (MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in coroutines.Where (c => c.owner == owner && match (c)).ToArray ()) {
				co.done = true;
				coroutines.Remove (co);
			}
		}

		static bool Waiting (Coroutine co)
		{
			object w = co.waitingOn;
			if (w == null) return false;
			if (w is WaitForSeconds) return Time.time < co.resumeAt;
			if (w is Coroutine) return !((Coroutine)w).done;
			if (w is AsyncOperation) return !((AsyncOperation)w).isDone;
			if (w is CustomYieldInstruction) return ((CustomYieldInstruction)w).keepWaiting;
			return false;
		}

		static void Step (Coroutine co)
		{
			co.waitingOn = null;
			while (co.stack.Count > 0 && !co.done) {
				IEnumerator top = co.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					Debug.LogException (e);
					more = false;
					co.stack.Clear ();
				}
				if (!more) {
					if (co.stack.Count > 0) co.stack.Pop ();
					continue;
				}
				object y = top.Current;
				if (y is CustomYieldInstruction || y is YieldInstruction) {
					co.waitingOn = y;
					if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
					return;
				}
				if (y is IEnumerator) {
					co.stack.Push ((IEnumerator)y);
					continue;
				}
				return;
			}
			co.done = true;
			coroutines.Remove (co);
		}

		static void RunCoroutines ()
		{
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (co.done || !coroutines.Contains (co)) continue;
				if (co.owner == null || co.owner.destroyed) {
					coroutines.Remove (co);
					continue;
				}
				if (!Waiting (co)) Step (co);
			}
		}

		internal static void AddInvoke (MonoBehaviour target, string method, float delay)
		{
			invokes.Add (new Invocation { target = target, method = method, due = Time.time + delay });
		}

		static void RunInvokes ()
		{
			foreach (Invocation i in invokes.Where (i => i.due <= Time.time).ToArray ()) {
				invokes.Remove (i);
				if (!i.target) continue;
				MethodInfo m = FindMethod (i.target.GetType (), i.method, 0);
				if (m == null) Debug.LogError ("Trying to Invoke method: " + i.target.GetType ().Name + "." + i.method + " couldn't be called.");
				else Call (i.target, m, null);
			}
		}

		internal static void ScheduleDestroy (Object obj, float delay)
		{
			destroys.Add (new KeyValuePair<Object, float> (obj, Time.time + delay));
		}

		static void RunDestroys ()
		{
			foreach (var d in destroys.Where (d => d.Value <= Time.time).ToArray ()) {
				destroys.Remove (d);
				if (d.Key) DestroyNow (d.Key);
			}
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj is Component) {
				var c = (Component)obj;
				if (c is Transform) return;
				if (c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled)) Send (c, "OnDisable");
				if (c.awoken) Send (c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove (c);
				coroutines.RemoveAll (co => co.owner == c);
				invokes.RemoveAll (i => i.target == c);
				return;
			}
			var go = obj as GameObject;
			if (go == null) {
				obj.destroyed = true;
				return;
			}
			var list = new List<GameObject> ();
			go.CollectHierarchy (list);
			bool active = go.activeInHierarchy;
			foreach (GameObject g in list)
				if (active && g.activeInHierarchy) Deactivate (g);
			foreach (GameObject g in list) {
				foreach (Component c in g.components.ToArray ())
					if (c.awoken) Send (c, "OnDestroy");
				foreach (Component c in g.components) {
					c.destroyed = true;
					invokes.RemoveAll (i => i.target == c);
				}
				coroutines.RemoveAll (co => co.owner != null && co.owner.gameObject == g);
				g.destroyed = true;
				all.Remove (g);
			}
			if (go.transform.parentRaw != null) go.transform.parentRaw.children.Remove (go.transform);
		}

		internal static void RequestLoad (string name, bool additive, AsyncOperation op)
		{
			if (name == null || !scenes.ContainsKey (name)) {
				Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				if (op != null) op.isDone = true;
				return;
			}
			Action load = () => {
				DoLoad (name, additive);
				if (op != null) {
					op.progress = 1f;
					op.isDone = true;
				}
			};
			if (op == null) pendingLoad += load;
			else {
				op.progress = 0.9f;
				pendingLoad += load;
			}
		}

		static void DoLoad (string name, bool additive)
		{
			if (!additive) {
				foreach (GameObject go in all.ToArray ().Reverse ())
					if (!go.destroyed && go.transform.parentRaw == null && !go.dontDestroyOnLoad && !go.isAsset)
						DestroyNow (go);
				Application.loadedLevelName = name;
				Time.timeSinceLevelLoad = 0f;
			}
			// The whole scene is built before its scripts wake, each Awake then OnEnable, in the scene's order.
			building = true;
			try {
				scenes [name] ();
			} finally {
				building = false;
			}
			foreach (Component c in Live ().Where (c => !c.awoken).ToList ()) {
				if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
				c.awoken = true;
				Send (c, "Awake");
				if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled))
					Send (c, "OnEnable");
			}
			if (!additive)
				foreach (Component c in Live ())
					Send (c, "OnLevelWasLoaded", sceneOrder.IndexOf (name), true);
		}

		internal static Object Clone (Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				Object copy = (Object)CloneMethod.Invoke (original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object> ();
			GameObject clone = CloneHierarchy (source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
			if (parent != null) clone.transform.SetParent (parent, false);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			var made = new List<GameObject> ();
			clone.CollectHierarchy (made);
			foreach (GameObject g in made)
				if (g.activeInHierarchy && !building) Activate (g);
			return original is GameObject ? (Object)clone : (Object)map [original];
		}

		static readonly MethodInfo CloneMethod = typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject CloneHierarchy (GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject (source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.isStatic = source.isStatic;
			map [source] = go;
			if (source.transform is RectTransform) go.AddComponent<RectTransform> ();
			go.transform.CopyLocal (source.transform);
			map [source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance (c.GetType (), true);
				copy._gameObject = go;
				if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				go.components.Add (copy);
				map [c] = copy;
			}
			if (!source.activeSelf) go.SetActiveRaw (false);
			foreach (Transform child in source.transform.children) {
				GameObject cc = CloneHierarchy (child.gameObject, map);
				cc.transform.parentRaw = go.transform;
				go.transform.children.Add (cc.transform);
			}
			return go;
		}

		/// <summary>
		/// Copies what the engine serializes: every field of the engine's own components; public or
		/// [SerializeField] fields of scripts. References into the copied hierarchy point at the copies.
		/// </summary>
		static void CopyFields (Component from, Component to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType ().Assembly == typeof (Object).Assembly;
			for (Type t = from.GetType (); t != typeof (Component) && t != typeof (Behaviour) && t != typeof (MonoBehaviour); t = t.BaseType) {
				bool engineLevel = t.Assembly == typeof (Object).Assembly;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized || typeof (Delegate).IsAssignableFrom (f.FieldType)) continue;
					if (!engineType || !engineLevel) {
						if (!(f.IsPublic || f.IsDefined (typeof (SerializeField), false)) || !Serializable (f.FieldType)) continue;
					} else if (f.FieldType.Name.Contains ("UnityEvent")) continue;
					f.SetValue (to, CopyValue (f.GetValue (from), map, 0));
				}
			}
		}

		/// <summary>As the engine's serializer does for a new script: no null strings, lists or arrays in saved fields.</summary>
		internal static void SerializedDefaults (Component c)
		{
			if (c.GetType ().Assembly == typeof (Object).Assembly) return;
			for (Type t = c.GetType (); t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.GetValue (c) != null || !(f.IsPublic || f.IsDefined (typeof (SerializeField), false))) continue;
					if (f.FieldType == typeof (string)) f.SetValue (c, "");
					else if (f.FieldType.IsArray && Serializable (f.FieldType)) f.SetValue (c, Array.CreateInstance (f.FieldType.GetElementType (), 0));
					else if (f.FieldType.IsGenericType && Serializable (f.FieldType)) f.SetValue (c, Activator.CreateInstance (f.FieldType));
				}
		}

		static bool Serializable (Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof (string) || typeof (Object).IsAssignableFrom (t)) return true;
			if (t.IsArray) return Serializable (t.GetElementType ());
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) return Serializable (t.GetGenericArguments () [0]);
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			return t.IsSerializable && !t.IsInterface && !t.IsAbstract && !typeof (Delegate).IsAssignableFrom (t) && !t.IsGenericType;
		}

		static object CopyValue (object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object) {
				object mapped;
				return map.TryGetValue (value, out mapped) ? mapped : value;
			}
			// Beyond four levels of nesting, a value is shared with the original instead of
			// copied, while Unity copies nested serialized data down to a depth of ten.
			if (value is string || value.GetType ().IsPrimitive || value.GetType ().IsEnum || depth > 4) return value;
			if (value is Array) {
				var src = (Array)value;
				var dst = Array.CreateInstance (src.GetType ().GetElementType (), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue (CopyValue (src.GetValue (i), map, depth + 1), i);
				return dst;
			}
			if (value is IList && value.GetType ().IsGenericType) {
				var dst = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object o in (IList)value) dst.Add (CopyValue (o, map, depth + 1));
				return dst;
			}
			// MemberwiseClone keeps every field of a nested serializable class, including private
			// and [NonSerialized] ones, before the loop deep-copies the writable fields; Unity's
			// Instantiate carries over only serialized fields.
			if (value.GetType ().IsSerializable && !value.GetType ().IsValueType) {
				object copy = CloneMethod.Invoke (value, null);
				foreach (FieldInfo f in value.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly) f.SetValue (copy, CopyValue (f.GetValue (value), map, depth + 1));
				return copy;
			}
			return value;
		}
	}

	/// <summary>Game time; the stand-in's frame loop advances it.</summary>
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		/// <summary>
		/// Setting fixedDeltaTime changes nothing in this stub, since Frame steps by its own dt; in
		/// Unity it sets the interval between FixedUpdate calls.
		/// </summary>
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance (float dt)
		{
			deltaTime = dt;
			time += dt;
			timeSinceLevelLoad += dt;
			frameCount++;
		}

		internal static void Reset ()
		{
			deltaTime = time = timeSinceLevelLoad = 0f;
			frameCount = 0;
		}
	}
}

// Stand-in for UnityEngine's object model: Object (with Unity's rule that a destroyed object equals null),
// GameObject, Component, Behaviour, MonoBehaviour and Transform. The life cycle itself runs in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;
		[SerializeField] string m_Name = string.Empty;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool isNull (Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static bool operator == (Object a, Object b) {
			bool an = isNull(a), bn = isNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !isNull(o); }
		public override bool Equals (object o) { return o is Object ob ? this == ob : (o == null && isNull(this)); }
		public override int GetHashCode () { return base.GetHashCode(); }
		/// <summary>
		/// Uses the short type name, giving e.g. Player (GameObject), where Unity prints the full
		/// name, Player (UnityEngine.GameObject).
		/// </summary>
		public override string ToString () { return name + " (" + GetType().Name + ")"; }

		public static void Destroy (Object obj) { Destroy(obj, 0f); }
		public static void Destroy (Object obj, float t) { Host.queueDestroy(obj, t); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Object o = Host.instantiate(original, null);
			Transform t = transformOf(o);
			t.position = position;
			t.rotation = rotation;
			Host.awakeInstantiated(t.gameObject);
			return o;
		}
		public static Object Instantiate (Object original, Transform parent) {
			Object o = Host.instantiate(original, parent);
			Host.awakeInstantiated(transformOf(o).gameObject);
			return o;
		}
		public static T Instantiate<T> (T original) where T : Object {
			Object o = Host.instantiate(original, null);
			Host.awakeInstantiated(transformOf(o).gameObject);
			return (T)o;
		}
		static Transform transformOf (Object o) { return o is GameObject g ? g.transform : ((Component)o).transform; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _isPrefab;
		internal bool _inScene;
		[SerializeField] bool m_Active = true;
		public int layer;
		public string tag = "Untagged";
		Transform _transform;

		public GameObject () : this("New Game Object") { }
		public GameObject (string name) : this(name, true) { }
		internal GameObject (string name, bool register) {
			this.name = name;
			_transform = new Transform();
			_transform._go = this;
			_components.Add(_transform);
			if (register) Host.register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy {
			get { return m_Active && !_destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}
		internal void setActiveRaw (bool v) { m_Active = v; }

		public void SetActive (bool value) {
			if (m_Active == value) return;
			List<GameObject> tree = new List<GameObject>();
			collect(tree);
			Dictionary<GameObject, bool> before = new Dictionary<GameObject, bool>();
			foreach (GameObject g in tree) before[g] = g.activeInHierarchy;
			m_Active = value;
			foreach (GameObject g in tree) {
				bool now = g.activeInHierarchy;
				if (before[g] != now) Host.activeChanged(g, now);
			}
		}
		internal void collect (List<GameObject> list) {
			list.Add(this);
			foreach (Transform c in _transform._children.ToArray()) c.gameObject.collect(list);
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in _components) if (!c._destroyed && c is T t) return t;
			return null;
		}
		public Component GetComponent (Type type) {
			foreach (Component c in _components) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T> () where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : class {
			List<GameObject> tree = new List<GameObject>();
			collect(tree);
			List<T> res = new List<T>();
			foreach (GameObject g in tree) {
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g._components) if (!c._destroyed && c is T t) res.Add(t);
			}
			return res.ToArray();
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c._go = this;
			_components.Add(c);
			Host.componentAdded(c);
			return c;
		}

		public void SendMessage (string methodName) { SendMessage(methodName, null); }
		public void SendMessage (string methodName, object value) {
			bool received = false;
			foreach (Component c in _components.ToArray()) {
				if (c is MonoBehaviour mb && !mb._destroyed) received |= Host.sendMessage(mb, methodName, value);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Compares the whole name only; Unity walks a name containing '/' as a hierarchy path, but
		/// here such a name matches only an object whose name literally contains the slash.
		/// </summary>
		public static GameObject Find (string name) {
			foreach (GameObject g in Host.sceneObjects()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag (string tag) {
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that is not defined just yields an empty array here, and null from
		/// FindGameObjectWithTag, whereas Unity throws a UnityException for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			List<GameObject> res = new List<GameObject>();
			foreach (GameObject g in Host.sceneObjects()) if (g.tag == tag && g.activeInHierarchy) res.Add(g);
			return res.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject _go;
		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public override string name { get { return _go.name; } set { _go.name = value; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public T GetComponent<T> () where T : class { return _go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T> () where T : class { return _go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : class { return _go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage (string methodName) { _go.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				Host.enabledChanged(this);
			}
		}
		internal bool enabledRaw { get { return m_Enabled; } }
		public bool isActiveAndEnabled { get { return m_Enabled && _go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _onEnabled;

		public Coroutine StartCoroutine (IEnumerator routine) { return Host.startCoroutine(this, routine); }
		public Coroutine StartCoroutine (string methodName) {
			object r = Host.invoke(this, methodName, null);
			return r is IEnumerator e ? Host.startCoroutine(this, e) : null;
		}
	}

	public class Transform : Component
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 lossyScale { get { return _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale); } }

		public Vector3 position {
			get { return _parent == null ? m_LocalPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, m_LocalPosition); }
			set {
				if (_parent == null) { m_LocalPosition = value; return; }
				Vector3 l = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
				Vector3 s = _parent.lossyScale;
				m_LocalPosition = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
			}
		}
		public Quaternion rotation {
			get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Transform parent {
			get { return _parent; }
			set { SetParent(value, true); }
		}
		/// <summary>
		/// With worldPositionStays only world position and rotation are restored; localScale is
		/// left unchanged, so the world scale shifts under a scaled parent, whereas Unity keeps the
		/// world scale too.
		/// </summary>
		public void SetParent (Transform p, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (_parent != null) _parent._children.Remove(this);
			_parent = p;
			if (p != null) p._children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild (int i) { return _children[i]; }

		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform next = null;
				foreach (Transform c in t._children) if (c.name == part && !c._destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild (string path) { return Find(path); }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse(rotation) * d; }
	}
}

// Stand-in for Unity's physics: Rigidbody integrates forces each fixed step (no gravity; drag and angular
// drag as Unity applies them), colliders are spheres, touching pairs send OnCollisionEnter/OnTriggerEnter
// once, and Raycast/SphereCast test the spheres with a layer mask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		Vector3 _dv, _dw;

		public void AddForce (Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce (Vector3 force, ForceMode mode) {
			float dt = Host.fixedStep;
			if (mode == ForceMode.Force) _dv = _dv + force * (dt / mass);
			else if (mode == ForceMode.Acceleration) _dv = _dv + force * dt;
			else if (mode == ForceMode.Impulse) _dv = _dv + force / mass;
			else _dv = _dv + force;
		}
		public void AddRelativeForce (Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		/// <summary>
		/// Torque is divided by mass, not by the inertia tensor Unity uses; e.g. torque (0, 1, 0)
		/// on mass 2 with a 0.02 s fixed step adds 0.01 rad/s about y.
		/// </summary>
		public void AddTorque (Vector3 torque) { _dw = _dw + torque * (Host.fixedStep / mass); }
		/// <summary>
		/// upwardsModifier is ignored in this stub; Unity uses it to shift the apparent explosion
		/// position so that objects seem to be lifted.
		/// </summary>
		public void AddExplosionForce (float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode) {
			Vector3 d = transform.position - position;
			float dist = d.magnitude;
			if (dist > radius) return;
			float f = force * (1f - dist / radius);
			AddForce((dist > 1e-4f ? d / dist : Vector3.up) * f, mode);
		}

		internal void integrate (float dt) {
			if (isKinematic) {
				_dv = Vector3.zero;
				_dw = Vector3.zero;
				return;
			}
			velocity = (velocity + _dv) * Mathf.Clamp01(1f - drag * dt);
			angularVelocity = (angularVelocity + _dw) * Mathf.Clamp01(1f - angularDrag * dt);
			_dv = Vector3.zero;
			_dw = Vector3.zero;
			transform.position = transform.position + velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public float radius = 1f;
		public bool isTrigger;
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		internal float worldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		static HashSet<long> _touching = new HashSet<long>();
		static readonly Dictionary<Object, int> _ids = new Dictionary<Object, int>();

		static int id (Object o) {
			int i;
			if (!_ids.TryGetValue(o, out i)) { i = _ids.Count + 1; _ids[o] = i; }
			return i;
		}

		static List<Collider> _castCols;
		static int _castFrame = -1, _castStep, _steps;

		internal static void step (float dt) {
			_steps++;
			foreach (Rigidbody r in Host.sceneComponents<Rigidbody>()) r.integrate(dt);

			List<Collider> cols = new List<Collider>();
			foreach (Collider c in Host.sceneComponents<Collider>()) if (c.enabled) cols.Add(c);
			int n = cols.Count;
			Rigidbody[] bodies = new Rigidbody[n];
			Vector3[] centers = new Vector3[n];
			float[] radii = new float[n];
			for (int i = 0; i < n; i++) {
				bodies[i] = cols[i].attachedRigidbody;
				centers[i] = cols[i].transform.position;
				radii[i] = cols[i].worldRadius;
			}
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < n; i++) {
				if (bodies[i] == null) continue;
				for (int j = 0; j < n; j++) {
					if (j == i || bodies[j] != null && j < i) continue;
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == rb) continue;
					float r = radii[i] + radii[j];
					if ((centers[i] - centers[j]).sqrMagnitude > r * r) continue;
					long key = (long)Math.Min(id(a), id(b)) << 32 | (uint)Math.Max(id(a), id(b));
					now.Add(key);
					if (_touching.Contains(key)) continue;
					if (a.isTrigger || b.isTrigger) {
						send(a, ra, "OnTriggerEnter", b);
						send(b, rb, "OnTriggerEnter", a);
					} else {
						send(a, ra, "OnCollisionEnter", new Collision { gameObject = rb != null ? rb.gameObject : b.gameObject });
						send(b, rb, "OnCollisionEnter", new Collision { gameObject = ra != null ? ra.gameObject : a.gameObject });
					}
				}
			}
			_touching = now;
		}

		static void send (Collider c, Rigidbody body, string message, object arg) {
			if (c._destroyed) return;
			deliver(c.gameObject, message, arg);
			if (body != null && body.gameObject != c.gameObject) deliver(body.gameObject, message, arg);
		}
		static void deliver (GameObject g, string message, object arg) {
			if (g._destroyed) return;
			foreach (Component comp in g._components.ToArray()) {
				if (comp is MonoBehaviour mb && !mb._destroyed) Host.sendMessage(mb, message, arg);
			}
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			return SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			if (_castFrame != Host.frameCount || _castStep != _steps) {
				_castFrame = Host.frameCount;
				_castStep = _steps;
				_castCols = Host.sceneComponents<Collider>();
			}
			foreach (Collider c in _castCols) {
				if (c._destroyed || !c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float r = c.worldRadius + radius;
				Vector3 oc = origin - c.transform.position;
				float cc = oc.sqrMagnitude - r * r;
				if (cc <= 0f) continue; // a cast that starts inside a collider does not see it
				float b = Vector3.Dot(oc, d);
				float disc = b * b - cc;
				if (disc < 0f) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0f || t > maxDistance || t >= best) continue;
				best = t;
				hitInfo.distance = t;
				hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}
	}
}

// Helpers the scene and prefab builders use, as the Unity editor would: make objects and components,
// and fill a script's unset inspector references with blank objects of the right type.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
	public static GameObject obj (string name, Transform parent = null, bool active = true) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		if (!active) g.SetActive(false);
		return g;
	}

	public static GameObject at (string name, Vector3 pos, Transform parent = null) {
		GameObject g = obj(name, parent);
		g.transform.position = pos;
		return g;
	}

	public static Collider sphere (GameObject g, float radius, bool trigger, int layer) {
		Collider c = g.AddComponent<Collider>();
		c.radius = radius;
		c.isTrigger = trigger;
		g.layer = layer;
		return c;
	}

	public static UILabel label (string name, Transform parent, string text = "") {
		UILabel l = obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	// Every null public (or [SerializeField]) reference of the scripts in the tree gets the component of
	// that type on the same object, else the only one of that exact type in the tree, else a blank child
	// named after the field (GameObjects blank and inactive). Arrays that the script sized are filled
	// the same way; fields named in skip stay null.
	public static void fill (GameObject root, params string[] skip) {
		HashSet<string> skipped = new HashSet<string>(skip);
		HashSet<Component> made = new HashSet<Component>();
		foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true)) {
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.GetCustomAttribute<HideInInspector>() != null || skipped.Contains(f.Name)) continue;
					object v = f.GetValue(mb);
					if (f.FieldType.IsArray) {
						if (v is Array a && a.Rank == 1 && fillable(f.FieldType.GetElementType())) {
							for (int i = 0; i < a.Length; i++) {
								if (a.GetValue(i) == null) a.SetValue(blank(f.FieldType.GetElementType(), f.Name + i, mb, root, made), i);
							}
						}
					} else if (v == null && fillable(f.FieldType)) {
						f.SetValue(mb, blank(f.FieldType, f.Name, mb, root, made));
					}
				}
			}
		}
	}

	static bool fillable (Type t) {
		if (t == typeof(MovieTexture) || t == typeof(UnityEngine.Object) || t.IsAbstract) return false;
		return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t == typeof(Material) || t == typeof(Texture) || t == typeof(AudioClip);
	}

	static object blank (Type t, string name, MonoBehaviour owner, GameObject root, HashSet<Component> made) {
		if (t == typeof(GameObject)) return obj(name, owner.transform, false);
		if (t == typeof(Transform)) return obj(name, owner.transform).transform;
		if (typeof(Component).IsAssignableFrom(t)) {
			Component own = owner.gameObject.GetComponent(t);
			if (own != null && own.GetType() == t && !made.Contains(own)) return own;
			Component only = null;
			int n = 0;
			foreach (Component c in root.GetComponentsInChildren<Component>(true)) {
				if (c.GetType() == t && !made.Contains(c)) { only = c; n++; }
			}
			if (n == 1) return only;
			Component nc = obj(name, owner.transform).AddComponent(t);
			made.Add(nc);
			return nc;
		}
		UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t);
		o.name = name;
		return o;
	}
}

// The example's commands (one a line), doing what the engine and the player would:
//   scene NAME                     load a scene
//   set Class.field V              set a static field (Class.field[i] for an array element),
//   set Object:Component.field V   or a field of a component of a scene object
//   frames N | seconds S           run the engine
//   key NAME down|up               hold or release a key (KeyCode name)
//   button NAME down|up            hold or release an input button ("boost(button)", "assist1", ...)
//   mouse N down|up                hold or release a mouse button
//   axis NAME VALUE                set an input axis
//   click OBJECT METHOD            what a UI button does: SendMessage(METHOD) to the named object,
//                                  refused when the buttons that call it are disabled
//   show                           print the text of every active UILabel
//   print PATH                     print a static field or a component field
//   join NICK [STATE]              seat another client's player in the room (its state, not observing)
//   leave NICK | disconnect        that player leaves the room; the connection drops
//   rpc OBJECT METHOD ARGS...      a message from another client to a [PunRPC] method of the object
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Commands
{
	static bool _setUp;

	public static void setUp () {
		if (_setUp) return;
		_setUp = true;
		Prefabs.register();
		Scenes.register();
	}

	public static void run (string line) {
		setUp();
		string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0]) {
		case "scene": Host.loadScene(w[1]); break;
		case "frames": Host.runFrames(int.Parse(w[1])); break;
		case "seconds": Host.runSeconds(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
		case "key": Host.setKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w[2] == "down"); break;
		case "button": Host.setButton(w[1], w[2] == "down"); break;
		case "mouse": Host.setMouseButton(int.Parse(w[1]), w[2] == "down"); break;
		case "axis": Host.setAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
		case "click":
			GameObject g = find(w[1]);
			UIButton off = g == null ? null : disabledButton(g, w[2]);
			if (g == null) Host.log.WriteLine("no object " + w[1]);
			else if (off != null) Host.log.WriteLine("the button " + off.name + " is disabled");
			else g.SendMessage(w[2]);
			break;
		case "show":
			foreach (UILabel l in labels()) Host.log.WriteLine(l.name + ": " + l.text);
			break;
		case "print": Host.log.WriteLine(w[1] + " = " + text(get(w[1]))); break;
		case "set": set(w[1], w[2]); break;
		case "join":
			PhotonPlayer p = PhotonNetwork.join(w[1]);
			p.CustomProperties["obs"] = false;
			p.CustomProperties["state"] = w.Length > 2 ? int.Parse(w[2]) : 0;
			break;
		case "leave":
			foreach (PhotonPlayer q in PhotonNetwork.playerList) if (q.NickName == w[1]) PhotonNetwork.leave(q);
			break;
		case "disconnect": PhotonNetwork.Disconnect(); break;
		case "rpc": rpc(w[1], w[2]); break;
		default: Host.log.WriteLine("unknown command: " + w[0]); break;
		}
	}

	// a message from another client: "METHOD ARGS..." to a [PunRPC] method of the object's scripts,
	// each argument parsed by the method's parameter type
	static void rpc (string obj, string call) {
		GameObject g = find(obj);
		if (g == null) { Host.log.WriteLine("no object " + obj); return; }
		string[] a = call.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (MonoBehaviour mb in g.GetComponentsInChildren<MonoBehaviour>(true)) {
			if (mb.gameObject != g) continue;
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != a[0] || m.GetCustomAttribute<PunRPC>() == null || ps.Length != a.Length - 1) continue;
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) args[i] = parse(ps[i].ParameterType, a[i + 1]);
				g.GetComponent<PhotonView>().RPC(a[0], PhotonTargets.All, args);
				return;
			}
		}
		Host.log.WriteLine("no [PunRPC] " + a[0] + " with " + (a.Length - 1) + " arguments on " + obj);
	}

	static System.Collections.Generic.IEnumerable<UILabel> labels () {
		foreach (GameObject g in Host.objects()) {
			UILabel l = g.GetComponent<UILabel>();
			if (l != null && g.activeInHierarchy) yield return l;
		}
	}

	// the button that a click on the method belongs to, when every button that calls it is disabled
	static UIButton disabledButton (GameObject target, string method) {
		UIButton off = null;
		foreach (GameObject o in Host.objects()) {
			UIButton b = o.GetComponent<UIButton>();
			if (b == null || !b.onClick.Exists(d => d.target.gameObject == target && d.methodName == method)) continue;
			if (b.isEnabled) return null;
			off = b;
		}
		return off;
	}

	// an object of the scene by name, active or not
	public static GameObject find (string name) {
		GameObject found = GameObject.Find(name);
		if (found != null) return found;
		foreach (GameObject g in Host.objects()) if (g.name == name) return g;
		return null;
	}

	static string text (object v) {
		if (v is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
		if (v is UnityEngine.Object o) return o == null ? "null" : o.name;
		if (v is Array a) {
			string[] parts = new string[a.Length];
			int i = 0;
			foreach (object e in a) parts[i++] = text(e);
			return "[" + string.Join(", ", parts) + "]";
		}
		return v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	// PATH: Class.member[.member...] or Object:Component.member[.member...]; the last step may take an
	// index ([i] or [i,j]) or, on a dictionary, be a key
	static object get (string path) {
		object holder;
		string last;
		int[] index;
		walk(path, out holder, out last, out index);
		object v = read(holder, last);
		return index == null ? v : ((Array)v).GetValue(index);
	}

	static void set (string path, string value) {
		object holder;
		string last;
		int[] index;
		walk(path, out holder, out last, out index);
		if (holder is System.Collections.IDictionary d && member(holder, last) == null) {
			bool b;
			int i;
			d[last] = bool.TryParse(value, out b) ? (object)b : int.TryParse(value, out i) ? (object)i : value;
			return;
		}
		MemberInfo m = member(holder, last);
		Type t = m is FieldInfo fi ? fi.FieldType : ((PropertyInfo)m).PropertyType;
		object target = holder is Type ? null : holder;
		if (index != null) ((Array)read(holder, last)).SetValue(parse(t.GetElementType(), value), index);
		else if (m is FieldInfo f) f.SetValue(target, parse(t, value));
		else ((PropertyInfo)m).SetValue(target, parse(t, value));
	}

	static object parse (Type t, string v) {
		if (t == typeof(string)) return v == "\"\"" ? string.Empty : v;
		if (t.IsEnum) return Enum.Parse(t, v);
		if (t == typeof(Vector3)) {
			string[] p = v.Split(',');
			return new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));
		}
		return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
	}

	static void walk (string path, out object holder, out string last, out int[] index) {
		index = null;
		int b = path.IndexOf('[');
		if (b >= 0) {
			index = Array.ConvertAll(path.Substring(b + 1, path.Length - b - 2).Split(','), int.Parse);
			path = path.Substring(0, b);
		}
		string[] steps = path.Split('.');
		int colon = steps[0].IndexOf(':');
		if (colon >= 0) {
			GameObject g = find(steps[0].Substring(0, colon));
			if (g == null) throw new ArgumentException("no object " + steps[0].Substring(0, colon));
			Type type = findType(steps[0].Substring(colon + 1));
			holder = g.GetComponent(type);
			if (holder == null) throw new ArgumentException("no " + type.Name + " on " + g.name);
		} else {
			holder = findType(steps[0]);
		}
		for (int i = 1; i < steps.Length - 1; i++) holder = read(holder, steps[i]);
		last = steps[steps.Length - 1];
	}

	static MemberInfo member (object holder, string name) {
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
		for (Type t = holder as Type ?? holder.GetType(); t != null; t = t.BaseType) {
			MemberInfo m = (MemberInfo)t.GetField(name, all) ?? t.GetProperty(name, all);
			if (m != null) return m;
		}
		return null;
	}

	static object read (object holder, string name) {
		MemberInfo m = member(holder, name);
		object target = holder is Type ? null : holder;
		if (m is FieldInfo f) return f.GetValue(target);
		if (m is PropertyInfo p) return p.GetValue(target);
		if (holder is System.Collections.IDictionary d) return d[name];
		throw new ArgumentException("no member " + name);
	}

	static Type findType (string name) {
		foreach (Assembly a in new[] { typeof(racingSystem).Assembly, typeof(GameObject).Assembly }) {
			foreach (Type t in a.GetTypes()) if (t.Name == name) return t;
		}
		throw new ArgumentException("no class " + name);
	}
}

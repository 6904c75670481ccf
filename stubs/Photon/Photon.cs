// Stand-in for Photon PUN (a game's server, not rebuilt). Offline mode as PUN has it: RPCs to all or to
// the local player run locally, to others go nowhere. Not offline: a room that holds the local player
// alone, so the online code paths of the scripts run (custom properties, Instantiate,
// InstantiateSceneObject, RPCs by method name to the [PunRPC] methods of the view's object). The host may
// seat other players in the room (join/leave): their properties are what their clients would send.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key] {
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public class PhotonPlayer
{
	public readonly int ID;
	public string NickName = string.Empty;
	public ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();
	public PhotonPlayer (int id) { ID = id; }
	public void SetCustomProperties (ExitGames.Client.Photon.Hashtable props) {
		foreach (KeyValuePair<object, object> p in props) CustomProperties[p.Key] = p.Value;
	}
}

public class Room
{
	public int PlayerCount { get { return PhotonNetwork.playerList.Length; } }
}

public static class PhotonNetwork
{
	public static bool offlineMode;
	public static PhotonPlayer player = new PhotonPlayer(1);
	public static Room room = new Room();
	static readonly List<PhotonPlayer> _others = new List<PhotonPlayer>();
	public static PhotonPlayer[] playerList {
		get {
			List<PhotonPlayer> all = new List<PhotonPlayer> { player };
			all.AddRange(_others);
			return all.ToArray();
		}
	}
	// the local player entered the room first
	public static bool isMasterClient { get { return true; } }

	// the host seats another client's player in the room, or takes it out (PUN then tells every script)
	static int _lastId = 1;
	public static PhotonPlayer join (string nickName) {
		PhotonPlayer p = new PhotonPlayer(++_lastId);
		p.NickName = nickName;
		_others.Add(p);
		return p;
	}
	public static void leave (PhotonPlayer p) {
		_others.Remove(p);
		Host.broadcast("OnPhotonPlayerDisconnected", p);
	}
	internal static PhotonPlayer find (int id) {
		foreach (PhotonPlayer p in playerList) if (p.ID == id) return p;
		return null;
	}

	public static GameObject Instantiate (string prefabName, Vector3 position, Quaternion rotation, int group) {
		return instantiate(prefabName, position, rotation, player.ID);
	}
	public static GameObject InstantiateSceneObject (string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) {
		return instantiate(prefabName, position, rotation, 0);
	}
	static GameObject instantiate (string prefabName, Vector3 position, Quaternion rotation, int ownerId) {
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName);
			return null;
		}
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		foreach (PhotonView v in views) v.ownerId = ownerId;
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
		foreach (PhotonView v in views) v.ownerId = 0;
		return go;
	}

	// the connection drops: PUN tells every script
	public static void Disconnect () { Host.broadcast("OnDisconnectedFromPhoton"); }
}

public class PhotonView : MonoBehaviour
{
	public int ownerId;

	public bool isSceneView { get { return ownerId == 0; } }
	// the master client (the local player) owns the scene views
	public PhotonPlayer owner { get { return isSceneView ? PhotonNetwork.player : PhotonNetwork.find(ownerId); } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID || ownerId == 0 && PhotonNetwork.isMasterClient; } }

	public void RPC (string methodName, PhotonTargets target, params object[] parameters) {
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		execute(methodName, parameters);
	}
	public void RPC (string methodName, PhotonPlayer targetPlayer, params object[] parameters) {
		if (targetPlayer == null) Debug.LogError("RPC can't be sent to target PhotonPlayer being null! Did not send \"" + methodName + "\" call.");
		else if (targetPlayer == PhotonNetwork.player) execute(methodName, parameters);
	}

	void execute (string methodName, object[] parameters) {
		foreach (MonoBehaviour mb in GetComponents()) {
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (m.Name != methodName || m.GetCustomAttribute<PunRPC>() == null || m.GetParameters().Length != parameters.Length) continue;
				try {
					object r = m.Invoke(mb, parameters);
					if (r is IEnumerator e) mb.StartCoroutine(e);
				} catch (TargetInvocationException e) {
					Host.report(e.InnerException, mb, methodName);
				}
				return;
			}
		}
		Debug.LogError("PhotonView with ID " + ownerId + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @RPC(JS) property!");
	}
	List<MonoBehaviour> GetComponents () {
		List<MonoBehaviour> res = new List<MonoBehaviour>();
		foreach (Component c in gameObject._components) if (c is MonoBehaviour mb && !c._destroyed) res.Add(mb);
		return res;
	}
}

public class PhotonTransformView : MonoBehaviour { }

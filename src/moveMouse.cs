/*
 * Waits until commonVariables._buildRefreshing drops to 0, then reparents this transform onto the
 * _miscObj of the partsData under _obj with the highest _selfHierarchy. It then zeroes the local
 * position and rotation there.
 */
using UnityEngine;
using System.Collections;

public class moveMouse : MonoBehaviour {
	public GameObject _obj;
	
	public void setFireMousePos () {
		//近接武器のパーツの位置にマウス位置を修正する
		StartCoroutine(sfmp());
	}
	
	private IEnumerator sfmp(){
		while(commonVariables._buildRefreshing > 0){
			yield return null;
		}
		//生成前のチェックで最も上位の武器用ボーンを適応する
		partsData _target = null;
		// The strict > starting from 0 means a part at level 0 is never picked, and on a tie the
		// first part found wins.
		int _hie = 0;
		partsData[] _allData = _obj.GetComponentsInChildren<partsData>();
		foreach(partsData pd in _allData){
			if(pd._selfHierarchy > _hie){
				if(pd._miscObj != null){
					_hie = pd._selfHierarchy;
					_target = pd;
				}
			}
			yield return null;
		}
		yield return null;
		if(_target != null){
			// The parent is set first, then the local pose is zeroed a frame later.
			transform.parent = _target._miscObj.transform;
			yield return null;
			//座標同期
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}
	}
	
}

/*
 * Shows the locked target's shield, energy and override gauges and its three error icons. OnEnable
 * binds to commonVariables._lockTarget and snaps the bars to the current values. Update eases the
 * bars toward the live values and toggles the override tween and the icons.
 */
using UnityEngine;

public class moreInfomationAstUI : MonoBehaviour {
	public UISprite _shield;
	public UISprite _energy;
	public UISprite _override;
	public TweenAlpha _orTw;
	
	public GameObject _errBst;
	public GameObject _errDam;
	public GameObject _errOr;
	
	private machineStatus _status;
	private statusManagement _sManage;
	private void Update () {
		if(_status != null){
			float _shieldAmt = (float)_status._currentHealth / _status._maxHealth;
			// The bar closes 0.5 × deltaTime of the gap each frame, about 0.83% per frame at 60
			// fps, so it lags the real value.
			_shield.fillAmount = Mathf.Lerp(_shield.fillAmount, _shieldAmt, 0.5f * Time.deltaTime);
			
			float _enAmt = _status._currentEnergy / _status._maxEnergy;
			_energy.fillAmount = Mathf.Lerp(_energy.fillAmount, _enAmt, 0.5f * Time.deltaTime);
			
			// The override gauge runs from 0 to 100 and is divided down to a 0–1 fill.
			float _orAmt = _status._currentOrGage / 100;
			_override.fillAmount = Mathf.Lerp(_override.fillAmount, _orAmt, 0.5f * Time.deltaTime);
			
			if(_status._enabledOverride){
				_orTw.enabled = true;
			}else{
				_orTw.enabled = false;
				_override.alpha = 1.0f;
			}
			
			// Each icon shows while its timer on the target's statusManagement is above 0.
			if(_sManage._errBstTimer > 0){
				_errBst.SetActive(true);
			}else{
				_errBst.SetActive(false);
			}
			if(_sManage._errDamTimer > 0){
				_errDam.SetActive(true);
			}else{
				_errDam.SetActive(false);
			}
			if(_sManage._errOrTimer > 0){
				_errOr.SetActive(true);
			}else{
				_errOr.SetActive(false);
			}
		}
	}
	
	private void OnEnable () {
		// The target is read once per enable, so a new target shows only after the object is
		// disabled and enabled again. _lockTarget must be set by then.
		_status = commonVariables._lockTarget.GetComponent<machineStatus>();
		_sManage = commonVariables._lockTarget.GetComponent<statusManagement>();
		if(_status != null){
			float _shieldAmt = (float)_status._currentHealth / _status._maxHealth;
			_shield.fillAmount = _shieldAmt;
			
			float _enAmt = _status._currentEnergy / _status._maxEnergy;
			_energy.fillAmount = _enAmt;
			
			float _orAmt = _status._currentOrGage / 100;
			_override.fillAmount = _orAmt;
			
			_orTw.enabled = false;
			_override.alpha = 1.0f;
		}
	}
}

/*
 * Drives the unit-building screen UI. Every frame, Update recomputes validation flags from the
 * static playerParameter and commonVariables values and from machineDesign counters. It turns the
 * raised flags into localized alert text and enables or disables the exit and alert-locked
 * buttons, and it also handles keys for photo mode, help, the detailed status window, animation
 * and camera panels, effects and a debug code panel. The refresh methods derive figures such as
 * speed and recharge from raw parameters, store them back into playerParameter, then start a
 * coroutine that grows the status bars over 30 frames; the Assemble variants compare base values
 * with base plus the _add deltas and colour the difference. Screen mode is
 * commonVariables._currentPlace (2 set by backMain, 3 machine design, 4 left weapon, 5 right
 * weapon), and config._language 0 to 4 selects the JP, EN, CT, CS or KR table.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CinematicEffects;

public class machineBuilderUI : MonoBehaviour {

	public GameObject _helpBox;
	public UILabel _helpLabel;
	public UILabel _underHelpLabel;
	/// <summary>
	/// Static index, 0 to 3, into every under-help array; currentlyBase sets 0, vanishUIunder sets
	/// 1 or 2 while the UI is hidden, and the three design-mode methods set 3. Update indexes the
	/// arrays with it every frame, so a value outside 0 to 3 throws.
	/// </summary>
	public static int _underHelpNum;
	/// <summary>
	/// Holds the under-help index that was active when the UI was hidden, so vanishUIunder can
	/// restore it when the UI comes back.
	/// </summary>
	private int _underHelpNumBack;

	/// <summary>
	/// One entry per _underHelpNum value: 0 base screen, 1 photo mode on the base screen, 2 photo
	/// mode in a design screen, 3 design screen. Every language array must keep four entries in
	/// this order.
	/// </summary>
	readonly string[] _underHelpTextJP = new string[4]{
		"[TAB]撮影モード  [Z]パラメータ詳細表示  [H]ヘルプ  [マウス右/中ボタンドラッグ]カメラ回転・移動", 
		"[TAB]UI表示 [B]アニメーション・ポーズ確認 [N]カメラ設定 [F, G]エフェクト表示", "[TAB]UI表示 [B]アニメーション・ポーズ確認",
		"[TAB]アニメーション・ポーズ確認モード  [Z]パラメータ詳細表示  [H]ヘルプ\n[LMB]パーツ選択・配置 [RMB]一部パーツの設定 [R]選択パーツ削除 [A, D]パーツ回転 [C]選択パーツコピー [V]貼り付け"}; 
	readonly string[] _underHelpTextEN = new string[4]{"[TAB]Photo Mode  [Z]Display All Parameters  [H]Help  [Drag RMB/Drag MMB]Move Camera", 
		"[TAB]Display UI [B]Animation Confirmation Mode [N]Camera Settings [F, G]Play Particle Animations", "[TAB]Display UI [B]Animation Confirmation Mode", 
		"[TAB]Confirm Animation  [Z]Display All Parameters  [H]Help\n[LMB]Select/Place Parts [RMB]Configure Part [Delete/R]Remove Part [A, D]Rotate Part [C]Copy Part [V]Paste Part"}; 
	/// <summary>
	/// Sized by its initializer rather than an explicit length, but it still needs the same four
	/// entries as the JP and EN arrays because Update indexes all of them with the same number.
	/// </summary>
	readonly string[] _underHelpTextCT = new string[]{
		"[TAB]攝影模式 [Z]顯示詳細參數設定 [H]求助 [滑鼠標右鍵/滑鼠中間滾輪] 機體轉向／移動", 
		"[TAB]顯示UI [B]動畫・姿勢確認 [N]相機設定 [F, G]顯示效果", "[TAB]顯示UI [B]動畫・姿勢確認",
		"[TAB]動畫・姿勢確認 [Z]顯示詳細參數設定 [H]求助\n[滑鼠標左键]零件選擇・配置 [滑鼠標右鍵]部分零件設定 [R]移除所選零件 [A,D]旋轉零件 [C]複製所選零件 [V]連接機體"}; 
	readonly string[] _underHelpTextCS = new string[]{
		"[TAB]摄影模式 [Z]显示参数详细信息 [鼠标一直按着右键移动/鼠标中间滚轮]翻转/移动相机", 
		"[TAB]显示UI [B]动画・姿势确认 [N]相机设置 [F, G]显示效果", "[TAB]显示UI [B]动画・姿势确认",
		"[TAB]动画・姿势确认 [Z]显示参数详细信息 [H]求助\n[鼠标左键]零件选择/放置 [鼠标右键]部分零件设置 [R]移除选定零件 [A,D]翻转零件 [C]复制选定零件 [V]连接机体"}; 
	readonly string[] _underHelpTextKR = new string[]{
		"[TAB]촬영 모드 [Z]파라미터 상세 표시 [마우스 오른쪽/가운데 버튼 드래그]카메라회전 및 이동", 
		"[TAB]UI 보기 [B]애니메이션 확정 [N]카메라 설정 [F, G]이팩트 표시", "[TAB]UI 보기 [B]애니메이션 확정",
		"[TAB]애니메이션 확인 모드 [Z]파라미터 상세 표시 [H]도움말\n[LMB]파츠 선택 및 배치 [RMB]일부 파츠 설정 [R]선택한 파츠 삭제 [A,D]파츠 회전 [C]선택한 파츠를 복사 [V]복사한 파츠를 붙이기"}; 

	public GameObject _loadingObj;

	public TweenPosition _mainMenu;
	public UIButton _mDesignExitBtn;
	public UIButton _wDesignExitBtn;
	public GameObject _vanishUI;
	public TweenAlpha _topColumn;

	public machineDesign _machineDesign;

	public TweenPosition _partsMenuTw;
	public GameObject[] _mainSubIcons;

	public TweenPosition _paintMenu;
	public TweenAlpha _selectColorPanel;

	public GameObject _machineStatus;
	/// <summary>
	/// Points at one of the five 21-entry name arrays, chosen by config._language at the start of
	/// each machine refresh; entry i is the prefix written into _machineStatusLabels[i].
	/// </summary>
	string[] _machineStatusName;
	readonly string[] _machineStatusNameJP = new string[21]{"シールド耐久値: ", "データ重量: ", "スピード: ", "加速力: ", "コーナリング: ", "総エネルギー: ",
			"エネルギー回復力: ", "ブースト加速力: ", "ブースト消費EN: ", "腕部データ重量: ", "ロックオン距離: ", "ロックオン速度: ", "サイドブースト加速力: ", "サイドブースト消費エネルギー: ",
			"システムエラー復帰時間: ", "被弾エネルギー吸収率: ", "推力: ","旋回推力: ","ブースト推力: ","サイドブースト推力: ","ジェネレータ出力: "};
	readonly string[] _machineStatusNameEN = new string[21]{"Shield Endurance: ", "Data Load: ", "Speed: ", "Acceleration: ", "Cornering: ", "Total Energy: ",
			"Energy Regeneration: ", "Boost Acceleration: ", "Boost Energy Consumption: ", "Arm Data Load: ", "Lock-on Range: ", "Lock-on Speed: ", "Side Boost Acceleration: ", "Side Boost Energy Consumption: ",
			"System Error Recovery Time: ", "Hit Energy Absorption Rate: ", "Thrust: ","Turning Thrust: ","Boost Thrust: ","Side Boost Thrust: ","Generator Output: "};
	readonly string[] _machineStatusNameCT = new string[21]{"護盾耐久度: ", "數據負荷: ", "速度: ", "加速力: ", "轉彎: ", "總能量: ",
			"能量回復力: ", "提升加速力: ", "提升能量消耗: ", "腕部限重: ", "鎖定範圍: ", "鎖定速度: ", "側面提升加速力: ", "側面提升能量消耗: ",
			"系統錯誤回復時間: ", "受到攻擊的能量吸收率: ", "推力: ","迴旋推力: ","提升推力: ","側面推進推力: ","能量儀產量: "};
	readonly string[] _machineStatusNameCS = new string[21]{"护盾耐久值: ", "数据负载: ", "速度: ", "加速力: ", "转向力: ", "总能量: ",
			"能量回复力: ", "提升加速力: ", "提升能量消耗: ", "腕部数据负载: ", "锁定范围: ", "锁定速度: ", "侧面提升加速力: ", "侧面提升能量消耗: ",
			"系统错误恢复时间: ", "中弹能量吸收率: ", "推力: ","转向推力: ","提升推力: ","侧面提升推力: ","发电机输出: "};
	readonly string[] _machineStatusNameKR = new string[21]{"실드 내구치: ", "데이터 중량: ", "최고속도: ", "가속력: ", "코너링: ",
		"에너지 합계: ", "에너지 회복력: ", "부스트 가속력: ", "부스트 에너지 소비량: ", "완부 데이터 중량: ", "록온 거리: ", "록온 속도: ",
		"사이드 부스트 가속력: ", "사이드 부스트 에너지 소비량: ", "시스템 에러 복구 시간: ", "피탄 에너지 흡수율: ", "추력: ","선회시 추력: ",
		"부스트 추력: ","사이드 부스트 추력: ","제너레이터 출력: "};

	/// <summary>
	/// The tweens below belong to the detailed status window that the Z key and showPaint slide and
	/// fade through showStatusDetail.
	/// </summary>
	public TweenAlpha _machineStatusWindow01alpha;
	public TweenPosition _machineStatusWindow01pos;
	public TweenAlpha _machineStatusWindow02alpha;
	/// <summary>
	/// Current visibility of the detailed status window. Update passes it to showStatusDetail, so
	/// true makes the next toggle hide the window and false makes it show.
	/// </summary>
	bool _showStatusDetail;
	/// <summary>
	/// True while showStatusDetail runs; Update ignores Z meanwhile, so a second press during the
	/// 0.3 s fade cannot start an overlapping toggle.
	/// </summary>
	bool _isCurrentlyShowStatusDetail;

	public UILabel _alertLabel;
	/// <summary>
	/// Per-language alert table selected in Update each frame; entry i is the message for
	/// _alertList[i].
	/// </summary>
	string[] _alertTexts;
	/// <summary>
	/// Buttons disabled whenever any alert is raised, unlike the two exit buttons, which a
	/// warning-only state leaves enabled.
	/// </summary>
	public UIButton[] _alertLockBtns;

	/// <summary>
	/// Flags that Update sets each frame. Update scans the whole list and reads _alertTexts at the
	/// same index, so the list must not be longer than the 14-entry text arrays; index 1 counts as
	/// a warning and every other raised index as a danger.
	/// </summary>
	public bool[] _alertList = new bool[9];
	/// <summary>
	/// Index meaning matches Update: 0 collision, 1 over maximum load, 2 no emitter, 3 more than
	/// one emitter, 4 capacity, 6 module limit, 7 cooling, 8 assist count, 9 assist key clash, 10
	/// generator, 11 machine below 8000, 12 weapon above 4000, 13 weapon below 500.
	/// </summary>
	readonly string[] _alertTextsJP = new string[14]{"[パーツが干渉しています]", "[データ重量が最大値をオーバーしています]", "[エミッタがありません]",
		"[エミッタは一つしかつけることができません]", "[キャパシティ（エネルギー容量）不足です。]", "[領域外に配置しています]",
		"[モジュールの配置上限に達しています]", "[再使用不可 - 冷却性能が不足しています]", "[任意で使用可能なアシストモジュールは3つまでしか搭載できません]",
		"[アシストモジュールのキー配置が重複しています]", "[再使用不可 - ジェネレータ出力が不足しています]",
		"[データ重量は8000以上必要です]", "[武装は最大4000以下の重量にしてください]", "[データ重量は500以上必要です]"};
	readonly string[] _alertTextsEN = new string[14]{"", "[Data Load exceeds maximum limit]", 
			"[No emitter]", "[Only one emitter can be equipped at a time]", "[Not enough capacity (Energy Reserves)]", 
			"[Placed outside of allowed area]", "[Module placement limit reached]", "[Not viable - Not enough cooldown ability]", 
			"[You can only equip up to 3 user-triggered Assist Modules]", "[Allotted Assist Module keys are overlapping]", 
			"[Not viable - Not enough generator output]", "[Minimum required data load of 8000]", 
			"[Maximum allowed data load of 4000]", "[Minimum required data load of 500]"}; 
	readonly string[] _alertTextsCT = new string[14]{"", "[數據量超過最大限制]", "[無發射器]", 
			"[只能裝置一個發射器]", "[性能不足（能量槽）]", "[放置於許可領域之外]", 
			"[機型配置超過限制]", "[無法再次使用 - 冷卻力不足]", "[最多只能裝備3個輔助組件]", 
			"[此輔助組件已重複設置]", "[無法再次使用 - 能量儀產量不足]", 
			"[數據負載須要至少8000]", "[請將武器重量最大值設定為4000]", "[數據負載須要至少500]"}; 
	readonly string[] _alertTextsCS = new string[14]{"", "[数据负载超过最大限制]", "[没有发射器]",
		"[只能装载一个发射器]", "[没有足够容量（能量容量）]", "[放置在允许区域外]",
		"[达到组件放置上限]", "[无法再次使用：没有足够的冷却能力]", "[你最多只能装备3个免费使用的辅助组件]",
		"[分配的辅助组件键位重复]", "[无法再次使用：没有足够的发电机输出]",
		"[至少需要8000数据负载]", "[请将武器负载设置最大值为4000]", "[至少需要500数据负载]"};
	readonly string[] _alertTextsKR = new string[14]{"[パーツが干渉しています]", "[데이터 중량이 최대치를 오버하였습니다]", "[이미터가 없습니다]", 
			"[이미터는 하나만 장비할 수 있습니다]", "[캐퍼시터(에너지 용량)가 부족합니다]", "[領域外に配置しています]", 
			"[모듈 배치 한계에 도달했습니다]", "[재사용 불가 - 냉각성능이 부족합니다]", "[임의로 사용하는 어시스트 모듈은 3개까지만 탑재 가능합니다]", 
			"[어시스트 모듈의 키 배치가 중복합니다]", "[재사용 불가 - 제네레이터 출력이 부족합니다]", 
			"[데이터 중량이 8000 이상 필요합니다]", "[무장은 최대 4000 이하의 중량으로 설정해 주십시오]", "[데이터 중량이 500 이상 필요합니다]"};

	/// <summary>
	/// Label and bar i show machine stat i in the order of the status name arrays; moveBars sets
	/// every bar width.
	/// </summary>
	public UILabel[] _machineStatusLabels = new UILabel[21];
	public UISprite[] _machineStatusBars = new UISprite[21];

	/// <summary>
	/// Set true by currentlyBase and false when a weapon design screen opens; while true, Update
	/// keeps the weapon capacity, cooling and generator alerts (4, 7, 10) down.
	/// </summary>
	bool _wepAlertLock;

	//Animation
	public Animator _myAnim;
	/// <summary>
	/// True while a poseSet coroutine is running. chkPoseReset, chkPoseCruise, chkPoseBst,
	/// setPoseInner and savePose skip starting another one, so two Animator sequences cannot
	/// interleave.
	/// </summary>
	private bool _runningPose;
	/// <summary>
	/// Edge flag between the base screen and the design screens. Entering place 2 sets it and
	/// restarts the Animator, and the first frame at place 3 or above consumes it to run
	/// poseSet(10, 0) once.
	/// </summary>
	private bool _runningOnce;
	/// <summary>
	/// Selects which toggle setMovingCondition applies: 0 clears all, 1 boost, 2 reload, 3 fire, 4
	/// kamae, 5 Or, 6 brake.
	/// </summary>
	private int _currentCondition;
	public GameObject _currentConditionObj;

	public machineStatus _status;
	public machineBuildingData _bData;
	private bool _conditionChangeLock;
	public MeshExploder _exploder;

	public ParticleSystem _particleEffect01;
	public ParticleSystem _particleEffect02;
	public ParticleSystem _particleEffect03;

	/// <summary>
	/// Pose number (1 to 14) that savePose writes into the last two characters of the parts code;
	/// getCurrentPose and the saving setPose methods update it, the chkPose previews do not.
	/// </summary>
	int _machinePoseNum;

	/// <summary>
	/// Marker i is lit while a condition is on: 0 boost, 1 reload, 2 fire, 3 kamae, 4 Or, 5 brake,
	/// as set in setMovingCondition.
	/// </summary>
	public GameObject[] _currentAnimEnabledMarker;

	//Naming Machine
	public UILabel _machineName;
	public UILabel _machineNameInputLabel;
	public GameObject _machineNameInput;
	public UIInput _machineNameInputSc; //UIInput
	/// <summary>
	/// Name Update displays outside the weapon screens; Start, submitNewName and refreshMachineName
	/// keep it in step with the main or sub name in playerParameter.
	/// </summary>
	private string _machineNameTmp;

	//Modules
	public GameObject _partsMenuMachine;
	public GameObject _partsMenuWep;
	public UILabel _currentlyModulesNumber;

	//Naming Weapon
	public GameObject _weaponStatus;
	/// <summary>
	/// Per-language weapon label prefixes, chosen at the start of each weapon refresh; entry i
	/// prefixes _weaponStatusLabels[i].
	/// </summary>
	string[] _weaponStatusName;
	readonly string[] _weaponStatusNameJP = new string[21]{"データ重量: ", "シールド: ", "攻撃力: ",
		"弾速: ", "リチャージ時間: ", "排熱時間: ", "エネルギー容量: ", "武器タイプ: ",
		"誘導性能: ", "弾丸消失時間: ", "弾丸サイズ: ", "弾丸重量: ", "衝撃力: ",
		"ジェネレータ出力: ", "冷却性能: ", "常時消費エネルギー: ", "常時発熱: ",
		"攻撃時消費エネルギー: ", "攻撃時発熱: ","秒間攻撃力: ","秒間攻撃力(リチャージ無視): "};
	readonly string[] _weaponStatusNameEN = new string[21]{"Data Load: ", "Shield Endurance: ", "Attack Power: ",
			"Shot Speed: ", "Recharge Time: ", "Heat Exhaust Time: ", "Energy Reserves: ", "Weapon Type: ",
		"Homing Type: ", "Shot Half-life: ", "Shot Size: ", "Shot Load: ", "Impact: ",
		"Generator Output: ", "Cooldown Ability: ", "Passive Energy Consumption: ", "Passive Heat Generation: ",
		"Attack Energy Consumption: ", "Attack Heat: ","Attack Power/sec: ","Attack Power/sec (Ignore Recharge): "};
	readonly string[] _weaponStatusNameCT = new string[21]{"數據負荷: ", "護盾耐久度: ", "攻擊力: ",
			"射擊速度: ", "裝彈時間: ", "散熱時間: ", "能量槽: ", "武器種類: ",
			"自動導引性能: ", "砲彈消失時間: ", "砲彈口徑: ", "砲彈重量: ", "衝擊力: ",
			"能量儀產量: ", "冷卻性能: ", "常態能量消耗: ", "常態熱度: ",
			"攻擊時能量消耗: ", "攻擊時熱度: ","每秒攻擊力: ","每秒攻擊力（装填不計算在內）: "};
	readonly string[] _weaponStatusNameCS = new string[21]{"数据负载: ", "护盾耐久值: ", "攻击力: ",
			"射击速度: ", "装填时间: ", "排热时间: ", "能量容量: ", "武器类型: ",
			"制导性能: ", "弹丸消失时间: ", "弹丸尺寸: ", "弹丸重量: ", "冲击力: ",
			"发电机输出: ", "冷却性能: ", "恒定能量消耗: ", "恒定热量: ",
			"攻击能量消耗: ", "攻击热量: ","攻击力/秒: ","攻击力/秒（装填不计算在内）: "};
	readonly string[] _weaponStatusNameKR = new string[21]{"데이터 중량: ", "실드 내구치: ", "공격력: ",
		"탄속: ", "재충전 시간: ", "냉각시간: ", "에너지 용량: ", "무기 타입: ",
		"유도성능: ", "탄환 소실 시간: ", "탄환 크기: ", "탄환 중량: ", "충격력: ",
		"제너레이터 출력: ", "냉각성능: ", "상시 에너지 소비량: ", "상시 발열량: ", 
		"공격시 에너지 소비량: ", "공격시 발열량: ", "초당 공격력: ", "초당 공격력(재충전 시간 무시): "};

	/// <summary>
	/// Rows follow config._language 0 to 4. Columns 0 to 2 are weapon types (projectile,
	/// close-range, trap) and 4 to 6 homing kinds (semi, full, none); column 3 is left empty and is
	/// not read.
	/// </summary>
	readonly string[,] _weaponStatusSp = new string[5,7]{{ "射撃", "近接", "設置罠", "", "半誘導", "完全誘導","なし" },
			{ "Projectile", "Close-range", "Trap", "", "Semi-homing", "Full-homing","None" },
			{ "射擊", "近距離", "陷阱", "", "半導引", "全導引","無" },
			{ "射弹", "近距离", "陷阱", "", "半制导", "全制导","无" },
			{ "사격", "근접", "설치형 트랩", "", "반유도", "완전 유도","없음" }};

	public TweenAlpha _weaponStatusWindow01alpha;
	public TweenPosition _weaponStatusWindow01pos;
	public TweenAlpha _weaponStatusWindow02alpha;

	public UILabel[] _weaponStatusLabels = new UILabel[21];
	public UISprite[] _weaponStatusBars = new UISprite[21];
	/// <summary>
	/// Unclamped recharge and cooling times for base plus add values, recomputed both in Update for
	/// alerts 10 and 7 and in refreshRightUnderStatusAssembleWep as the preview DPS divisors.
	/// </summary>
	private float _currentRecharge;
	private float _currentCooling;

	public UILabel _wepNameInputLabel;
	public GameObject _wepNameInput;
	public UIInput _wepNameInputSc; //UIInput

	//helpPanel
	public GameObject _helpPanel;

	//cameraSettingPanel
	public GameObject _cameraSettingPanel;

	/// <summary>
	/// Parallel palettes indexed by _currentBgCol: first pedestal material, second pedestal
	/// material, and camera background plus fog, for Default, Dark and Bright.
	/// </summary>
	private string[] _daizaColors01 = new string[]{"#151515", "#000000", "#f8f8f8"};
	private string[] _daizaColors02 = new string[]{"#3E3E3E", "#353535", "#ffffff"};
	private string[] _bgColors = new string[]{"#414345", "#0f0f0f", "#ffffff"};
	public Material _daizaMat;
	public Material _daizaMat2;
	public Camera _mainCam;
	public DepthOfField _dof;


	public UILabel _camSettingBgLabel;
	public UILabel _camSettingDofModeLabel;
	public UILabel _camSettingDofDistLabel;
	public UILabel _camSettingLightLabel;
	/// <summary>
	/// Cycle counters for the four camera-setting buttons; each method increments before applying,
	/// so the first press moves past the starting index.
	/// </summary>
	private int _currentBgCol;
	private int _currentDofMode;
	private int _currentDofDist;
	private int _currentLightPos;
	/// <summary>
	/// Light positions paired by index with _lightRange; both arrays must keep four entries because
	/// camSettingLightPos wraps at 3.
	/// </summary>
	private Vector3[] _lightPos = new Vector3[4]{new Vector3(-0.82f, 2.92f, -1.75f), new Vector3(0f, 2.7f, 1.16f),
		new Vector3(0f, -2.07f, -0.45f), new Vector3(-2.1f, 0.725f, -0.7f)};
	private float[] _lightRange = new float[4]{10f, 16f, 20f, 8f};
	public Light _mainLight;

	//Debug
	public GameObject _dbgPartsCode;
	public UILabel _dbgPartsCodeLabel;
	public UIInput _dbgPartsCodeInput;

	/// <summary>
	/// Publishes the status and building-data components through commonVariables for other scripts.
	/// Setting _currentBgCol to -1 lets the increment in camSettingBgCol land on 0, so the Default
	/// palette is applied at start.
	/// </summary>
	void Start () {

		_machineNameInputLabel.text = playerParameter._machineNameMain;
		_machineNameTmp = playerParameter._machineNameMain;
		commonVariables._machineStatus = _status;
		commonVariables._buildingData = _bData;
		_currentBgCol = -1;
		camSettingBgCol ();

		// Starts the endless loop that shows the loading overlay while anything holds
		// commonVariables._fleezeControl.
		StartCoroutine (loadingObjRefresh ());
	}

	/// <summary>
	/// Waits 3 s, then polls every frame forever. The overlay is visible whenever _fleezeControl is
	/// above zero; switchMainSubProcess raises it, and Update refuses Tab while the overlay is up.
	/// </summary>
	IEnumerator loadingObjRefresh(){

		yield return new WaitForSeconds (3f);

		while(true){

			if (commonVariables._fleezeControl > 0) {
				_loadingObj.SetActive (true);
			} else {
				_loadingObj.SetActive (false);
			}

			yield return null;
		}

	}

	void Update () {

		//Parts collision alert
		if (commonVariables._partsCollisionError > 0) {
			// Any part collision counted elsewhere raises alert 0, a danger that locks the exit
			// buttons.
			_alertList [0] = true;
		} else {
			_alertList [0] = false;
		}

		//Max data load alert
		if ((playerParameter._maxWeight + playerParameter._addMaxWeight) < (playerParameter._currentWeight + playerParameter._addCurrentWeight +
			playerParameter._wWeightL + playerParameter._wWeightR) && commonVariables._currentPlace <= 3) {

			_alertList [1] = true;
		} else {
			_alertList [1] = false;
		}

		//Amount of emitter
		if (_machineDesign._emitterNum == 0) {
			// Emitter count 0 raises alert 2 and 2 or more raises alert 3, so only exactly one
			// emitter clears both.
			_alertList [2] = true;
		} else {
			_alertList [2] = false;
		}
		if (_machineDesign._emitterNum >= 2) {
			_alertList [3] = true;
		} else {
			_alertList [3] = false;
		}

		//Capacity alert - weapon
		if ((playerParameter._wCapacity + playerParameter._wAddCapacity) < 
			(playerParameter._wFireUsage + playerParameter._wAddFireUsage) && !_wepAlertLock) {
			// Weapon capacity check: attack energy use above capacity, both including add values,
			// raises alert 4 unless the weapon alerts are locked.
			_alertList [4] = true;
		} else {
			_alertList [4] = false;
		}

		//Cooldown alert
		_currentCooling = (playerParameter._wFireHeat + playerParameter._wAddFireHeat) /
			((playerParameter._wBaseCooling + playerParameter._wAddBaseCooling) - (playerParameter._wHeat + playerParameter._wAddHeat));
		if ((float.IsInfinity (_currentCooling) || float.IsNaN (_currentCooling) || _currentCooling <= 0f) && !_wepAlertLock) {
			_alertList [7] = true;
		} else {
			_alertList [7] = false;
		}

		//Not enough generator output alert 
		_currentRecharge = (playerParameter._wFireUsage + playerParameter._wAddFireUsage) /
			((playerParameter._wGeneration + playerParameter._wAddGeneration) - (playerParameter._wUsage + playerParameter._wAddUsage));
		if ((float.IsInfinity (_currentRecharge) || float.IsNaN (_currentRecharge) || _currentRecharge <= 0f) && !_wepAlertLock) {
			_alertList [10] = true;
		} else {
			_alertList [10] = false;
		}

		//Max modules alert
		if (commonVariables._currentPlace == 3) {

			// Machine design screen: module limit 80 and the stored machine name. Both H handlers
			// set _fleezeBuilding to the panel's state after the toggle, so opening help freezes
			// building and closing it releases it; H is ignored while photo mode is on or the
			// rename box is open.
			_currentlyModulesNumber.text = "MODULES " + _machineDesign._moduleNum + " / 80";

			if (_machineDesign._moduleNum > 80) {
				_alertList [6] = true;
			} else {
				_alertList [6] = false;
			}

			_machineName.text = _machineNameTmp;

			if(Input.GetKeyDown(KeyCode.H) && _vanishUI.activeInHierarchy && !_machineNameInput.activeInHierarchy){

				commonVariables._fleezeBuilding = !_helpPanel.activeInHierarchy;
				_helpPanel.SetActive (!_helpPanel.activeInHierarchy);
			}

		} else if (commonVariables._currentPlace >= 4) {

			// Weapon screens allow 34 modules; the name label shows which arm is being edited
			// instead of the machine name.
			_currentlyModulesNumber.text = "MODULES " + _machineDesign._moduleNum + " / 34";

			if (_machineDesign._moduleNum > 34) {
				_alertList [6] = true;
			} else {
				_alertList [6] = false;
			}

			if(commonVariables._currentPlace == 4){
				_machineName.text = "L-WEAPON";
			}else{
				_machineName.text = "R-WEAPON";
			}

			if(Input.GetKeyDown(KeyCode.H) && _vanishUI.activeInHierarchy && !_wepNameInput.activeInHierarchy){

				commonVariables._fleezeBuilding = !_helpPanel.activeInHierarchy;
				_helpPanel.SetActive (!_helpPanel.activeInHierarchy);
			}

		} else {
			// The base screen has no module limit, so alert 6 is forced down when leaving a design
			// screen.
			_alertList [6] = false;

			_machineName.text = _machineNameTmp;

			if(Input.GetKeyDown(KeyCode.H) && _vanishUI.activeInHierarchy && !_machineNameInput.activeInHierarchy){

				commonVariables._fleezeBuilding = !_helpPanel.activeInHierarchy;
				_helpPanel.SetActive (!_helpPanel.activeInHierarchy);
			}

		}

		//Assist module limit alert
		if (_machineDesign._assistNum > 3) {
			// More than three user-triggered assist modules raises alert 8.
			_alertList [8] = true;
		} else {
			_alertList [8] = false;
		}

		//Assist module key config 
		if (_machineDesign._astUsingKeySlot [0] > 1 || _machineDesign._astUsingKeySlot [1] > 1 || _machineDesign._astUsingKeySlot [2] > 1) {
			// Each of the first three key slots holds a count of assist modules bound to it; a
			// count above 1 means two modules share a key and raises alert 9.
			_alertList [9] = true;
		} else {
			_alertList [9] = false;
		}

		//Data weight minimum limit - machine
		if(8000f > playerParameter._currentWeight + playerParameter._addCurrentWeight + playerParameter._wWeightL + playerParameter._wWeightR &&
			commonVariables._currentPlace <= 3){

			// Machine screens require at least 8000 total load (frame, add weight and both
			// weapons); below that, alert 11.
			_alertList [11] = true;
		} else {
			_alertList [11] = false;
		}

		//Data weight maximum limit - weapon
		if(playerParameter._wWeightR + playerParameter._wAddWeight > 4000f && commonVariables._currentPlace == 5){

			// Weapon maximum: the right weapon is checked at place 5 and the left at place 4, each
			// plus _wAddWeight. Example: left 3800 + 300 = 4100 at place 4 raises alert 12.
			_alertList [12] = true;
		} else if(playerParameter._wWeightL + playerParameter._wAddWeight > 4000f && commonVariables._currentPlace == 4){

			_alertList [12] = true;
		}else{
			_alertList [12] = false;
		}

		//Data weight minimum limit - weapon
		if(playerParameter._wWeightR + playerParameter._wAddWeight < 500f && commonVariables._currentPlace == 5){

			// Weapon minimum of 500 with the same side selection; left 450 + 0 at place 4 raises
			// alert 13.
			_alertList [13] = true;
		} else if(playerParameter._wWeightL + playerParameter._wAddWeight < 500f && commonVariables._currentPlace == 4){

			_alertList [13] = true;
		}else{
			_alertList [13] = false;
		}

		//Alert text
		if (config._language == 0) {
			// Language values outside 0 to 4 leave the previous table in place.
			_alertTexts = _alertTextsJP;
		} else if (config._language == 1) {
			_alertTexts = _alertTextsEN;
		} else if (config._language == 2) {
			_alertTexts = _alertTextsCT;
		} else if (config._language == 3) {
			_alertTexts = _alertTextsCS;
		} else if (config._language == 4) {
			_alertTexts = _alertTextsKR;
		}

		// Builds one line per raised flag in index order. Only index 1 marks a warning; any other
		// raised index marks a danger.
		bool _isDanger = false;
		bool _isWarning = false;
		string _alertBuilder = string.Empty;
		for (int x = 0; x < _alertList.Length; x++) {
			if (_alertList [x]) {
				_alertBuilder += _alertTexts [x] + "\n";
				if (x == 1) {
					_isWarning = true;
				} else {
					_isDanger = true;
				}
			}
		}
		_alertLabel.text = _alertBuilder;

		//Exit button lock
		if (_isDanger || _isWarning) {
			// Danger disables both exit buttons and all alert-locked buttons. A warning alone
			// keeps the exits enabled but still disables the alert-locked buttons. With
			// config._usingDebug everything stays enabled.
			if (!config._usingDebug) {
				if (_isDanger) {
					_mDesignExitBtn.isEnabled = false;
					_wDesignExitBtn.isEnabled = false;
				} else if (_isWarning) {
					_mDesignExitBtn.isEnabled = true;
					_wDesignExitBtn.isEnabled = true;
				}
				for (int x = 0; x < _alertLockBtns.Length; x++) {
					_alertLockBtns [x].isEnabled = false;
				}
			} else {
				_mDesignExitBtn.isEnabled = true;
				_wDesignExitBtn.isEnabled = true;

				for (int x = 0; x < _alertLockBtns.Length; x++) {
					_alertLockBtns [x].isEnabled = true;
				}
			}
		} else {
			_mDesignExitBtn.isEnabled = true;
			_wDesignExitBtn.isEnabled = true;

			for (int x = 0; x < _alertLockBtns.Length; x++) {
				_alertLockBtns [x].isEnabled = true;
			}
		}

		// Z toggles the detailed status window, except in paint mode (_alwaysRepaintMode) or while
		// a previous toggle is still animating.
		if(Input.GetKeyDown(KeyCode.Z) && !commonVariables._alwaysRepaintMode && !_isCurrentlyShowStatusDetail){
			StartCoroutine (showStatusDetail (_showStatusDetail));
		} 

		//Vanish UI
		if(Input.GetKeyDown(KeyCode.Tab) && !_helpPanel.activeInHierarchy && !_loadingObj.activeInHierarchy){
			// Tab toggles photo mode unless help or the loading overlay is showing. vanishUIunder
			// reads the new state, so it must start after the toggle. In design screens, showing
			// the UI again releases building, stops the Animator and clears all preview
			// conditions; hiding it freezes building and lets animations play.
			_vanishUI.SetActive (!_vanishUI.activeInHierarchy);
			StartCoroutine ("vanishUIunder");
			_currentConditionObj.SetActive (false);
			if (commonVariables._currentPlace >= 3) {
				if (_vanishUI.activeInHierarchy) {
					commonVariables._fleezeBuilding = false;
					_myAnim.speed = 0;
					animationCheckNone ();
				} else {
					commonVariables._fleezeBuilding = true;
					_myAnim.speed = 1;
				}
			}

		}

		// Picks the under-help line for the current language; _underHelpNum must already be 0 to
		// 3.
		if(config._language == 0){
			_underHelpLabel.text = _underHelpTextJP [_underHelpNum];
		}else if(config._language == 1){
			_underHelpLabel.text = _underHelpTextEN [_underHelpNum];
		}else if(config._language == 2){
			_underHelpLabel.text = _underHelpTextCT [_underHelpNum];
		}else if(config._language == 3){
			_underHelpLabel.text = _underHelpTextCS [_underHelpNum];
		}else if(config._language == 4){
			_underHelpLabel.text = _underHelpTextKR [_underHelpNum];
		}

		//Animation check mode
		if(!_vanishUI.activeInHierarchy && commonVariables._currentPlace >= 2){

			// In photo mode from the base screen onward, B toggles the animation condition panel
			// and N opens camera settings. Each key closes the other panel, so they never stay
			// open together through these keys.
			if (Input.GetKeyDown (KeyCode.B)) {
				_cameraSettingPanel.SetActive (false);
				_currentConditionObj.SetActive (!_currentConditionObj.activeInHierarchy);
			}

			if (Input.GetKeyDown (KeyCode.N)) {
				_currentConditionObj.SetActive (false);
				_cameraSettingPanel.SetActive(true);
			}

		}

		//Effect Play
		if (!_vanishUI.activeInHierarchy && commonVariables._currentPlace == 2) {
			// Effects only play on the base screen in photo mode: F bursts the mesh exploder and G
			// emits 280, 280 and 220 particles from the three systems.
			if (Input.GetKeyDown (KeyCode.F)) {
				_exploder.Explode (null);
			}

			if (Input.GetKeyDown (KeyCode.G)) {
				_particleEffect01.Emit (280);
				_particleEffect02.Emit (280);
				_particleEffect03.Emit (220);
			}
		} else if (commonVariables._currentPlace >= 3) {
			// The first frame in a design screen runs the idle pose sequence once; the base-screen
			// branch below only runs when the effect branch is not taken, that is with the UI
			// visible.
			if (_runningOnce) {
				StartCoroutine (poseSet (10, 0));
			}
			_runningOnce = false;
		} else if (commonVariables._currentPlace == 2 && !_runningOnce) {
			_runningOnce = true;
			_myAnim.speed = 1f;
		}

		// Period toggles a debug panel listing, as quoted comma-separated lines, the main name, a
		// fixed numeric string, both weapon codes, the parts code, the colour code and the name
		// again with a leading 0. The same text goes into an input so it can be selected and
		// copied.
		if (Input.GetKeyDown (KeyCode.Period)) {
			_dbgPartsCode.SetActive (!_dbgPartsCode.activeInHierarchy);
			_dbgPartsCodeLabel.text = "\"" + playerParameter._machineNameMain + "\"," + "\n" +
				"\"58010651011\"," + "\n" +
				"\"" + playerParameter._wepLCodeMain + "\"," + "\n" +
				"\"" + playerParameter._wepRCodeMain + "\"," + "\n" +
				"\"" + playerParameter._partsCodeMain + "\"," + "\n" +
				"\"" + playerParameter._colorMain + "\"," + "\n" +
				"\"0" + playerParameter._machineNameMain + "\"";
			_dbgPartsCodeInput.value = _dbgPartsCodeLabel.text;
		}
	}

	/// <summary>
	/// The three check buttons preview movement states through poseSet: reset uses branch 0, cruise
	/// branch 2 and boost branch 1, each skipped while another sequence runs.
	/// </summary>
	public void chkPoseReset(){
		if(!_runningPose)
			StartCoroutine (poseSet (0, 0));
	}
	public void chkPoseCruise(){
		if(!_runningPose)
			StartCoroutine (poseSet (2, 0));
	}
	public void chkPoseBst(){
		if(!_runningPose)
			StartCoroutine (poseSet (1, 0));
	}
	/// <summary>
	/// chkPose01 to chkPose14 only preview a pose; they pass false so _machinePoseNum and the saved
	/// code are left alone.
	/// </summary>
	public void chkPose01(){
		setPoseInner (1, false);
	}
	public void chkPose02(){
		setPoseInner (2, false);
	}
	public void chkPose03(){
		setPoseInner (3, false);
	}
	public void chkPose04(){
		setPoseInner (4, false);
	}
	public void chkPose05(){
		setPoseInner (5, false);
	}
	public void chkPose06(){
		setPoseInner (6, false);
	}
	public void chkPose07(){
		setPoseInner (7, false);
	}
	public void chkPose08(){
		setPoseInner (8, false);
	}
	public void chkPose09(){
		setPoseInner (9, false);
	}
	public void chkPose10(){
		setPoseInner (10, false);
	}
	public void chkPose11(){
		setPoseInner (11, false);
	}
	public void chkPose12(){
		setPoseInner (12, false);
	}
	public void chkPose13(){
		setPoseInner (13, false);
	}
	public void chkPose14(){
		setPoseInner (14, false);
	}

	/// <summary>
	/// Runs one Animator sequence per branch and clears _runningPose at its end. Branch 7 resets
	/// pose to 0, waits 0.7 s, sets the new pose at full layer-7 weight, waits 0.6 s and freezes
	/// the Animator. Branches 1 and 2 leave it playing (boost layer on, or ready flag with layers 1
	/// and 7 off). Branch 10 clears both layers, waits 0.7 s and freezes. Branch 0 clears without
	/// waiting.
	/// </summary>
	IEnumerator poseSet(int layerNum, int poseNum){

		_runningPose = true;

		// The pose integer drops to 0 first so the Animator leaves the previous pose before the
		// new number is set.
		if(layerNum == 7){
			_myAnim.speed = 1;
			_myAnim.SetInteger ("pose", 0);
			yield return new WaitForSeconds (0.7f);
			_myAnim.SetInteger ("pose", poseNum);
			_myAnim.SetLayerWeight (layerNum, 1);
			yield return new WaitForSeconds (0.6f);
			_myAnim.speed = 0;
			_runningPose = false;
		}else if(layerNum == 1){
			_myAnim.speed = 1;
			_myAnim.SetLayerWeight (7, 0);
			_myAnim.SetLayerWeight (layerNum, 1);
			yield return new WaitForSeconds (0.5f);
			_runningPose = false;
		}else if(layerNum == 2){
			_myAnim.speed = 1;
			_myAnim.SetBool ("ready", true);
			_myAnim.SetLayerWeight (7, 0);
			_myAnim.SetLayerWeight (1, 0);
			yield return new WaitForSeconds (0.5f);
			_runningPose = false;
		}else if(layerNum == 10){
			_myAnim.speed = 1;
			_myAnim.SetBool ("ready", false);
			_myAnim.SetLayerWeight (7, 0);
			_myAnim.SetLayerWeight (1, 0);
			yield return new WaitForSeconds (0.7f);
			_myAnim.speed = 0;
			_runningPose = false;
		}else if(layerNum == 0){
			_myAnim.speed = 1;
			_myAnim.SetBool ("ready", false);
			_myAnim.SetLayerWeight (7, 0);
			_myAnim.SetLayerWeight (1, 0);
			_runningPose = false;
		}

	}

	/// <summary>
	/// Called right after Tab flips the UI. When the UI is back, it restores the saved help index
	/// and shows the line. When hidden, it saves the index and shows the photo-mode line (2 past
	/// the base screen, 1 on it), then after 3 s hides the line only if the UI is still hidden.
	/// </summary>
	IEnumerator vanishUIunder(){

		if (_vanishUI.activeInHierarchy) {
			_underHelpNum = _underHelpNumBack;
			_underHelpLabel.gameObject.SetActive (true);
		} else {
			_underHelpNumBack = _underHelpNum;
			if (commonVariables._currentPlace > 2) {
				_underHelpNum = 2;
			} else {
				_underHelpNum = 1;
			}
			yield return new WaitForSeconds (3f);
			if (!_vanishUI.activeInHierarchy) {
				_underHelpLabel.gameObject.SetActive (false);
			}
		}

	}

	/// <summary>
	/// Each animationCheck method sets the condition number and starts setMovingCondition, which
	/// applies it; None also hides the panel and is used to reset on mode changes.
	/// </summary>
	public void animationCheckNone(){
		_conditionChangeLock = true;
		_currentCondition = 0;
		StartCoroutine (setMovingCondition ());
	}

	public void animationCheckBst(){
		_conditionChangeLock = true;
		_currentCondition = 1;
		StartCoroutine (setMovingCondition ());
	}
	public void animationCheckReload(){
		_conditionChangeLock = true;
		_currentCondition = 2;
		StartCoroutine (setMovingCondition ());
	}
	public void animationCheckAtk(){
		_conditionChangeLock = true;
		_currentCondition = 3;
		StartCoroutine (setMovingCondition ());
	}
	public void animationCheckKamae(){
		_conditionChangeLock = true;
		_currentCondition = 4;
		StartCoroutine (setMovingCondition ());
	}
	public void animationCheckOr(){
		_conditionChangeLock = true;
		_currentCondition = 5;
		StartCoroutine (setMovingCondition ());
	}
	public void animationCheckBrk(){
		_conditionChangeLock = true;
		_currentCondition = 6;
		StartCoroutine (setMovingCondition ());
	}

	/// <summary>
	/// Plays the select sound and toggles the chosen condition on _status. Left and right flags
	/// flip together and the marker follows the left flag. Fire on forces kamae on, kamae off
	/// forces fire off, Or on forces boost on, and boost off clears Or. The lock flag is released
	/// after 1 s.
	/// </summary>
	IEnumerator setMovingCondition(){

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_BUILDING_BUTTON_SELECT);

		// Condition 0 clears every flag and marker regardless of their previous state.
		if (_currentCondition == 0) {
			_currentConditionObj.SetActive (false);
			_status._animBst = false;
			_status._animBrake = false;
			_status._animFireL = false;
			_status._animFireR = false;
			_status._animKamaeL = false;
			_status._animKamaeR = false;
			_status._animReloadL = false;
			_status._animReloadR = false;
			_status._animOr = false;
			for(int x = 0; x < _currentAnimEnabledMarker.Length; x++){
				_currentAnimEnabledMarker [x].SetActive (false);
			}
		} else if (_currentCondition == 1) {
			_status._animBst = !_status._animBst;
			_currentAnimEnabledMarker [0].SetActive (_status._animBst);
			if (!_status._animBst) {
				_status._animOr = false;
				_currentAnimEnabledMarker [4].SetActive (false);
			}
		} else if (_currentCondition == 2) {
			_status._animReloadL = !_status._animReloadL;
			_status._animReloadR = !_status._animReloadR;
			_currentAnimEnabledMarker [1].SetActive (_status._animReloadL);
		} else if (_currentCondition == 3) {
			_status._animFireL = !_status._animFireL;
			_status._animFireR = !_status._animFireR;
			_currentAnimEnabledMarker [2].SetActive (_status._animFireL);
			if (_status._animFireL) {
				_status._animKamaeL = true;
				_status._animKamaeR = true;
				_currentAnimEnabledMarker [3].SetActive (true);
			}
		} else if (_currentCondition == 4) {
			_status._animKamaeL = !_status._animKamaeL;
			_status._animKamaeR = !_status._animKamaeR;
			_currentAnimEnabledMarker [3].SetActive (_status._animKamaeL);
			if (!_status._animKamaeL) {
				_status._animFireL = false;
				_status._animFireR = false;
				_currentAnimEnabledMarker [2].SetActive (false);
			}
		} else if (_currentCondition == 5) {
			_status._animOr = !_status._animOr;
			_currentAnimEnabledMarker [4].SetActive (_status._animOr);
			if (_status._animOr) {
				_status._animBst = true;
				_currentAnimEnabledMarker [0].SetActive (true);
			}
		} else if (_currentCondition == 6) {
			_status._animBrake = !_status._animBrake;
			_currentAnimEnabledMarker [5].SetActive (_status._animBrake);
		}

		yield return new WaitForSeconds (1f);
		_conditionChangeLock = false;

	}

	/// <summary>
	/// Cycles 0, 1, 2, 0. Each hex string is parsed into a colour; the result is applied to both
	/// pedestal materials, the camera background and the fog, so the fog matches the background.
	/// </summary>
	public void camSettingBgCol(){
		_currentBgCol++;
		if (_currentBgCol > 2) {
			_currentBgCol = 0;
		}
		Color _col01 = Color.black;
		Color _col02 = Color.black;
		Color _col03 = Color.black;
		if (_currentBgCol == 0) {
			_camSettingBgLabel.text = "Default";
			ColorUtility.TryParseHtmlString (_daizaColors01 [0], out _col01);
			ColorUtility.TryParseHtmlString (_daizaColors02 [0], out _col02);
			ColorUtility.TryParseHtmlString (_bgColors [0], out _col03);
		} else if(_currentBgCol == 1){
			_camSettingBgLabel.text = "Dark";
			ColorUtility.TryParseHtmlString (_daizaColors01 [1], out _col01);
			ColorUtility.TryParseHtmlString (_daizaColors02 [1], out _col02);
			ColorUtility.TryParseHtmlString (_bgColors [1], out _col03);
		}else if(_currentBgCol == 2){
			_camSettingBgLabel.text = "Bright";
			ColorUtility.TryParseHtmlString (_daizaColors01 [2], out _col01);
			ColorUtility.TryParseHtmlString (_daizaColors02 [2], out _col02);
			ColorUtility.TryParseHtmlString (_bgColors [2], out _col03);
		}

		_daizaMat.color = _col01;
		_daizaMat2.color = _col02;
		_mainCam.backgroundColor = _col03;
		RenderSettings.fogColor = _col03;
	}

	/// <summary>
	/// Cycles None, Low, Mid, High. Only None and Low touch enabled; Mid and High are always
	/// reached through Low in this cycle, so the effect is already on when their blur radii (20,
	/// 30) are set.
	/// </summary>
	public void camSettingDofMode(){
		_currentDofMode++;
		if (_currentDofMode > 3) {
			_currentDofMode = 0;
		}
		if (_currentDofMode == 0) {
			_camSettingDofModeLabel.text = "None";
			_dof.enabled = false;
		} else if (_currentDofMode == 1) {
			_camSettingDofModeLabel.text = "Low";
			_dof.enabled = true;
			_dof.focus.farBlurRadius = 8;
			_dof.focus.nearBlurRadius = 8;
		} else if(_currentDofMode == 2){
			_camSettingDofModeLabel.text = "Mid";
			_dof.focus.farBlurRadius = 20;
			_dof.focus.nearBlurRadius = 20;
		}else if(_currentDofMode == 3){
			_camSettingDofModeLabel.text = "High";
			_dof.focus.farBlurRadius = 30;
			_dof.focus.nearBlurRadius = 30;
		}
	}

	/// <summary>
	/// Steps 0 to 10 and wraps, giving a focus plane of 4 + 0.3 per step, from 4.0 to 7.0. Example:
	/// step 5 gives 5.5. The first press shows 4.3 because the counter starts at 0 and increments
	/// first.
	/// </summary>
	public void camSettingDofDist(){
		_currentDofDist++;
		if (_currentDofDist > 10) {
			_currentDofDist = 0;
		}
		_camSettingDofDistLabel.text = (4 + (_currentDofDist * 0.3f)).ToString ();
		_dof.focus.focusPlane = 4 + (_currentDofDist * 0.3f);
	}

	/// <summary>
	/// Moves the light through four preset positions with matching ranges; the label is one-based,
	/// so index 0 reads "Pos 1". The first press goes to index 1.
	/// </summary>
	public void camSettingLightPos(){
		_currentLightPos++;
		if (_currentLightPos > 3) {
			_currentLightPos = 0;
		}
		_mainLight.transform.localPosition = _lightPos [_currentLightPos];
		_mainLight.range = _lightRange [_currentLightPos];
		_camSettingLightLabel.text = "Pos " + (_currentLightPos + 1);
	}

	public void camSettingClose(){
		_cameraSettingPanel.SetActive (false);
	}

	/// <summary>
	/// The showHelpBox methods set a localized tooltip and move the shared box to the matching menu
	/// row. Rows step down 60 units from y 404 to 44, and the eighth sits at 24. Each plays the
	/// select sound.
	/// </summary>
	public void hideHelpBox(){
		_helpBox.SetActive (false);
	}
	public void showHelpBox01(){
		if(config._language == 0){
			_helpLabel.text = "機体の設計を行います。";
		}else if(config._language == 1){
			_helpLabel.text = "Design your unit.";
		}else if(config._language == 2){
			_helpLabel.text = "設計你的機器人。";
		}else if(config._language == 3){
			_helpLabel.text = "设计你的机甲。";
		}else if(config._language == 4){
			_helpLabel.text = "탑승할 기체를 설계합니다.";
		}
		_helpBox.transform.localPosition = new Vector3 (300, 404, 0);
		_helpBox.SetActive (true);

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_BUILDING_BUTTON_SELECT);
	}
	public void showHelpBox02(){
		if(config._language == 0){
			_helpLabel.text = "カラーリングを変更します。";
		}else if(config._language == 1){
			_helpLabel.text = "Change coloring.";
		}else if(config._language == 2){
			_helpLabel.text = "變更顏色。";
		}else if(config._language == 3){
			_helpLabel.text = "变更着色。";
		}else if(config._language == 4){
			_helpLabel.text = "컬러링을 변경합니다.";
		}
		_helpBox.transform.localPosition = new Vector3 (300, 344, 0);
		_helpBox.SetActive (true);

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_BUILDING_BUTTON_SELECT);
	}
	public void showHelpBox03(){
		if(config._language == 0){
			_helpLabel.text = "機体名を変更します。";
		}else if(config._language == 1){
			_helpLabel.text = "Change unit name.";
		}else if(config._language == 2){
			_helpLabel.text = "變更機器人名稱。";
		}else if(config._language == 3){
			_helpLabel.text = "变更机甲名称。";
		}else if(config._language == 4){
			_helpLabel.text = "기체 이름을 변경합니다.";
		}
		_helpBox.transform.localPosition = new Vector3 (300, 284, 0);
		_helpBox.SetActive (true);

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_BUILDING_BUTTON_SELECT);
	}
	public void showHelpBox04(){
		if(config._language == 0){
			_helpLabel.text = "レース終了時のポーズを指定します。";
		}else if(config._language == 1){
			_helpLabel.text = "Set a pose for race completion.";
		}else if(config._language == 2){
			_helpLabel.text = "賽道完成時指定姿勢 (來擺個超酷的POST吧！ )";
		}else if(config._language == 3){
			_helpLabel.text = "赛道完成时指定姿势 (来摆个超酷的POST吧！ )";
		}else if(config._language == 4){
			_helpLabel.text = "레이스 종료시의 포즈를 선택합니다.";
		}
		_helpBox.transform.localPosition = new Vector3 (300, 224, 0);
		_helpBox.SetActive (true);

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_BUILDING_BUTTON_SELECT);
	}
	public void showHelpBox05(){
		if(config._language == 0){
			_helpLabel.text = "条件を指定してテストプレイを行います。";
		}else if(config._language == 1){
			_helpLabel.text = "Select conditions and try out test play.";
		}else if(config._language == 2){
			_helpLabel.text = "選擇條件並進行測試。";
		}else if(config._language == 3){
			_helpLabel.text = "选择条件并进行测试。";
		}else if(config._language == 4){
			_helpLabel.text = "조건을 지정하여 테스트 플레이를 실행합니다.";
		}
		_helpBox.transform.localPosition = new Vector3 (300, 164, 0);
		_helpBox.SetActive (true);

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_BUILDING_BUTTON_SELECT);
	}
	public void showHelpBox06(){
		if(config._language == 0){
			_helpLabel.text = "メイン/サブ機体を切り替えます。";
		}else if(config._language == 1){
			_helpLabel.text = "Alternate between main and sub units.";
		}else if(config._language == 2){
			_helpLabel.text = "在主要與次要機器人中進行切換。";
		}else if(config._language == 3){
			_helpLabel.text = "在主副机甲之间交替。";
		}else if(config._language == 4){
			_helpLabel.text = "메인/서브 기체를 교환합니다.";
		}
		_helpBox.transform.localPosition = new Vector3 (300, 104, 0);
		_helpBox.SetActive (true);

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_BUILDING_BUTTON_SELECT);
	}
	public void showHelpBox07(){
		if(config._language == 0){
			_helpLabel.text = "機体データの保存や読み込みを行います。";
		}else if(config._language == 1){
			_helpLabel.text = "Save or load unit data.";
		}else if(config._language == 2){
			_helpLabel.text = "儲存並載入機器人資料。";
		}else if(config._language == 3){
			_helpLabel.text = "保存和加载机甲数据。";
		}else if(config._language == 4){
			_helpLabel.text = "기체 데이터를 세이브, 로드 합니다.";
		}
		_helpBox.transform.localPosition = new Vector3 (300, 44, 0);
		_helpBox.SetActive (true);

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_BUILDING_BUTTON_SELECT);
	}

	public void showHelpBox08(){
		if(config._language == 0){
			_helpLabel.text = "機体・武器カスタマイズのチュートリアルを行います。";
		}else if(config._language == 1){
			_helpLabel.text = "";
		}else if(config._language == 2){
			_helpLabel.text = "";
		}else if(config._language == 3){
			_helpLabel.text = "";
		}else if(config._language == 4){
			_helpLabel.text = "";
		}
		_helpBox.transform.localPosition = new Vector3 (300, 24, 0);
		_helpBox.SetActive (true);

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_BUILDING_BUTTON_SELECT);
	}

	/// <summary>
	/// Opens paint mode: slides the paint and main menus and the colour panel. Setting
	/// _alwaysRepaintMode blocks the Z toggle, and showStatusDetail(true) collapses the detailed
	/// window. exitPaint reverses the tweens but does not reopen the window.
	/// </summary>
	public void showPaint(){

		_paintMenu.PlayForward ();
		_mainMenu.PlayForward ();
		_selectColorPanel.PlayForward ();
		commonVariables._alwaysRepaintMode = true;

		StartCoroutine (showStatusDetail (true));
	}

	public void exitPaint(){

		_mainMenu.PlayReverse ();
		_paintMenu.PlayReverse ();
		_selectColorPanel.PlayReverse ();
		commonVariables._alwaysRepaintMode = false;
	}

	/// <summary>
	/// Enters machine design (place 3): clears preview conditions, shows design key help, and swaps
	/// in the machine parts menu and status panel.
	/// </summary>
	public void currentlyMachineDesign(){
		commonVariables._currentPlace = 3;
		animationCheckNone ();
		_underHelpNum = 3;
		_partsMenuMachine.SetActive (true);
		_partsMenuWep.SetActive (false);
		_machineStatus.SetActive (true);
		_weaponStatus.SetActive (false);

	}

	/// <summary>
	/// Enters left-weapon design (place 4). initBuildWeapon runs on the design component, and
	/// clearing _wepAlertLock lets the weapon alerts 4, 7 and 10 fire. The right-weapon method
	/// below differs only in using place 5.
	/// </summary>
	public void currentlyWeaponDesignL(){
		commonVariables._currentPlace = 4;
		animationCheckNone ();
		_underHelpNum = 3;
		_partsMenuMachine.SetActive (false);
		_partsMenuWep.SetActive (true);
		_machineStatus.SetActive (false);
		_weaponStatus.SetActive (true);
		_machineDesign.initBuildWeapon ();
		_wepAlertLock = false;
	}
	public void currentlyWeaponDesignR(){
		commonVariables._currentPlace = 5;
		animationCheckNone ();
		_underHelpNum = 3;
		_partsMenuMachine.SetActive (false);
		_partsMenuWep.SetActive (true);
		_machineStatus.SetActive (false);
		_weaponStatus.SetActive (true);
		_machineDesign.initBuildWeapon ();
		_wepAlertLock = false;
	}

	/// <summary>
	/// Returns the status panel to the machine view without changing _currentPlace. It locks the
	/// weapon alerts and zeroes the weapon add values so later bar and DPS math starts from base
	/// figures.
	/// </summary>
	public void currentlyBase(){
		_underHelpNum = 0;
		_machineStatus.SetActive (true);
		_weaponStatus.SetActive (false);
		_wepAlertLock = true;
		initAddValuesWep ();
	}

	/// <summary>
	/// Sets the shared mode to the base screen and releases any building freeze.
	/// </summary>
	public void backMain(){
		commonVariables._currentPlace = 2;
		commonVariables._fleezeBuilding = false;
	}

	/// <summary>
	/// Base-only machine stats. Add values are zeroed first, then each derived figure is computed,
	/// stored in playerParameter for moveBars and other readers, and printed.
	/// </summary>
	public void refreshRightUnderStatus(){

		//colored numbers
		initAddValues();

		if(config._language == 0){
			_machineStatusName = _machineStatusNameJP;
		}else if(config._language == 1){
			_machineStatusName = _machineStatusNameEN;
		}else if(config._language == 2){
			_machineStatusName = _machineStatusNameCT;
		}else if(config._language == 3){
			_machineStatusName = _machineStatusNameCS;
		}else if(config._language == 4){
			_machineStatusName = _machineStatusNameKR;
		}

		float _x = 0;
		// Total load including both weapons drives every formula below. The cornering factor is 2
		// minus load over maximum; for example 8000 / 10000 gives 1.2.
		float _weightX = playerParameter._currentWeight + playerParameter._wWeightL + playerParameter._wWeightR;
		float _corneringX = 2f - (_weightX / playerParameter._maxWeight);

		//Shield
		_machineStatusLabels[0].text = _machineStatusName[0] + playerParameter._maxHealth;
		_machineStatusLabels[1].text = _machineStatusName[1] + _weightX + " / " + playerParameter._maxWeight;
		// Speed: round(log10(thrust × 0.3 / (load × 2) × 1200) × 250), floored at 50, with half of
		// any excess over 180 kept. Example: thrust 200 and load 8000 give 60 / 16000 × 1200 =
		// 4.5, log 0.653, then 163; a raw 220 would become 200.
		_x = Mathf.RoundToInt (Mathf.Log10 ((playerParameter._thrust * 0.3f) / (_weightX * 2f) * 1200f) * 250f);
		if (_x < 50f) {
			_x = 50f;
		}
		if (_x > 180f) {
			_x = 180f + ((_x - 180f) * 0.5f);
		}
		playerParameter._maxSpeed = _x;
		_machineStatusLabels [2].text = _machineStatusName [2] + _x.ToString ("f1");
		// Acceleration: only the first term is rounded, then 7 × log10(load) is added. Example:
		// thrust 200 and load 8000 give log10(2.25) × 200 = 70.4, / 8000 × 9000 = 79.2 rounded to
		// 79, plus 27.3 = 106.3; floored at 30.
		_x = Mathf.RoundToInt ((Mathf.Log10 ((playerParameter._thrust * 90f) / _weightX) * 200f) / _weightX * 9000f) +
		Mathf.Log10 (_weightX) * 7f;
		if (_x < 30f) {
			_x = 30f;
		}
		playerParameter._acceleration = _x;
		_machineStatusLabels [3].text = _machineStatusName [3] + _x.ToString ("f1");
		// Cornering is rounded to two decimals through ×215, round, then /100. Example: force 400
		// and load 8000 give 40 / 16000 × 1200 = 3, log 0.477 × 215 = 102.6, then 103 and 1.03;
		// negatives become 0.
		_x = Mathf.RoundToInt (Mathf.Log10 ((playerParameter._corneringForce * 0.1f) / (_weightX * 2f) * 1200f) * 215f) / 100f;
		if (_x < 0) {
			_x = 0;
		}
		playerParameter._cornerring = _x;
		_machineStatusLabels [4].text = _machineStatusName [4] + _x;
		_machineStatusLabels [5].text = _machineStatusName [5] + playerParameter._maxEnergy;

		// Energy regeneration: 300 × log10(cornering factor) + 145 × log10(generator / 19), with
		// half of any excess over 150 kept. Example: factor 1.2 and generator 76 give 23.8 + 87.3
		// = 111.1. A load of twice the maximum or more makes the factor non-positive, and the log
		// result is then not finite.
		_x = Mathf.Log10(_corneringX) * 300f + Mathf.Log10(playerParameter._defaultGenerator / 19f) * 145f;
		if (_x > 150) {
			_x = 150f + ((_x - 150f) * 0.5f);
		}
		playerParameter._energyRecharge = _x;
		_machineStatusLabels [6].text = _machineStatusName [6] + _x.ToString ("f2");
		// Boost acceleration: (log10(boost × 0.15) − 1.4) × 235 minus load × 0.0027, rounded,
		// floored at 30, with half of any excess over 160 kept. Example: boost 500 and load 8000
		// give 111.6 − 21.6 = 90.
		_x = Mathf.RoundToInt (((Mathf.Log10 (playerParameter._boostForce * 0.15f) - 1.4f) * 235f) - (_weightX * 0.0027f));
		if (_x < 30f) {
			_x = 30f;
		}
		if (_x > 160f) {
			_x = 160f + ((_x - 160f) * 0.5f);
		}
		playerParameter._boostAccel = _x;
		_machineStatusLabels [7].text = _machineStatusName [7] + _x;
		// Boost energy use is 0.32 of boost thrust, rounded; 500 gives 160.
		_x = Mathf.RoundToInt (playerParameter._boostForce * 0.32f);
		playerParameter._boostConsume = _x;
		_machineStatusLabels [8].text = _machineStatusName [8] + _x;
		_machineStatusLabels [9].text = _machineStatusName [9] + playerParameter._wWeightL.ToString ("f0") + "(L) " + playerParameter._wWeightR.ToString ("f0") + "(R)";
		// Lock-on range is displayed capped at config._maxLockrange, without changing the stored
		// value.
		if (playerParameter._lockonRange > config._maxLockrange) {
			_machineStatusLabels [10].text = _machineStatusName [10] + config._maxLockrange;
		} else {
			_machineStatusLabels [10].text = _machineStatusName [10] + playerParameter._lockonRange;
		}
		// Lock-on time and error recovery time are 100 and 750 divided by processing speed; 200
		// gives 0.50 s and 3.75 s (shown as 3.8 s).
		_x = 100f / playerParameter._processingSpeed;
		_machineStatusLabels [11].text = _machineStatusName [11] + _x.ToString ("f2") + "s";
		// Side boost acceleration: round(log10(side force × 0.1 / (load × 3) × 1500) × 750),
		// floored at 0. Example: 300 and 8000 give 1.875, log 0.273, then 205. Its consumption is
		// 2.1 × force, rounded (630).
		_x = Mathf.RoundToInt (Mathf.Log10 ((playerParameter._sideBoostForce * 0.1f) / (_weightX * 3f) * 1500f) * 750f);
		if (_x < 0) {
			_x = 0;
		}
		playerParameter._sideBoostAccel = _x;
		_machineStatusLabels [12].text = _machineStatusName [12] + _x;
		_x = Mathf.RoundToInt (playerParameter._sideBoostForce * 2.1f);
		playerParameter._sideBoostConsume = _x;
		_machineStatusLabels [13].text = _machineStatusName [13] + _x;
		_x = 750f / playerParameter._processingSpeed;
		_machineStatusLabels [14].text = _machineStatusName [14] + _x.ToString ("f1") + "s";
		_x = playerParameter._absorbEnergy * 1f;
		_machineStatusLabels [15].text = _machineStatusName [15] + _x.ToString ("f0") + "%";
		_machineStatusLabels [16].text = _machineStatusName [16] + playerParameter._thrust;
		_machineStatusLabels [17].text = _machineStatusName [17] + playerParameter._corneringForce;
		_machineStatusLabels [18].text = _machineStatusName [18] + playerParameter._boostForce;
		_machineStatusLabels [19].text = _machineStatusName [19] + playerParameter._sideBoostForce;
		_machineStatusLabels [20].text = _machineStatusName [20] + playerParameter._defaultGenerator;

		// Started by name, so the bar animation runs as a separate coroutine after the labels are
		// already updated.
		StartCoroutine ("moveBars");

	}

	/// <summary>
	/// Preview variant: each derived stat is computed twice, from base values (_x) and from base
	/// plus the _add deltas (_x2). Base goes into playerParameter and the difference into the
	/// matching _add field. It does not zero the add values first, so it shows whatever deltas were
	/// set before the call.
	/// </summary>
	public void refreshRightUnderStatusAssemble(){

		//colored numbers

		if(config._language == 0){
			_machineStatusName = _machineStatusNameJP;
		}else if(config._language == 1){
			_machineStatusName = _machineStatusNameEN;
		}else if(config._language == 2){
			_machineStatusName = _machineStatusNameCT;
		}else if(config._language == 3){
			_machineStatusName = _machineStatusNameCS;
		}else if(config._language == 4){
			_machineStatusName = _machineStatusNameKR;
		}

		// Colour tag for the bracketed delta: [00ccff] marks an improvement and [ff0000] a loss.
		// For consumption and time figures, lower is better, so those tests flip to <= 0.
		string _stB = string.Empty;
		float _x = 0, _x2 = 0;
		float _weightX = playerParameter._currentWeight + playerParameter._wWeightL + playerParameter._wWeightR;
		float _corneringX = 2f - (_weightX / playerParameter._maxWeight);
		// Cornering factor with added load over added maximum, used only for the preview energy
		// regeneration.
		float _corneringX2 = 2f - ((_weightX + playerParameter._addCurrentWeight) / (playerParameter._maxWeight + playerParameter._addMaxWeight));

		//Shield
		if (playerParameter._addMaxHealth >= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[0].text = _machineStatusName[0] + (playerParameter._maxHealth + playerParameter._addMaxHealth) + _stB + " ( " + playerParameter._addMaxHealth + " )";
		// Load line shows combined load / combined maximum followed by base load / base maximum in
		// brackets, with no colour tag.
		_machineStatusLabels[1].text = _machineStatusName[1] + (_weightX + playerParameter._addCurrentWeight) + " / " + (playerParameter._maxWeight + playerParameter._addMaxWeight) + " ( " + _weightX + " / " + playerParameter._maxWeight + " )";
		_x = Mathf.RoundToInt( Mathf.Log10( (playerParameter._thrust * 0.3f) / (_weightX * 2f) * 1200f) * 250f);
		_x2 = Mathf.RoundToInt(Mathf.Log10( ((playerParameter._thrust + playerParameter._addThrust) * 0.3f) / ((_weightX + playerParameter._addCurrentWeight) * 2f) * 1200f) * 250f);
		if (_x < 50f) {
			_x = 50f;
		}
		if (_x2 < 50f) {
			_x2 = 50f;
		}
		if (_x > 180f) {
			_x = 180f + ((_x - 180f) * 0.5f);
		}
		if (_x2 > 180f) {
			_x2 = 180f + ((_x2 - 180f) * 0.5f);
		}
		playerParameter._maxSpeed = _x;
		// The stored delta is taken after both values are clamped, so base + delta in moveBars
		// reproduces the clamped preview value.
		playerParameter._addMaxSpeed = _x2 - _x;
		if (playerParameter._addMaxSpeed >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[2].text = _machineStatusName[2] + (playerParameter._maxSpeed + playerParameter._addMaxSpeed).ToString("f1") + _stB + " ( " + playerParameter._addMaxSpeed.ToString("f1") + " )";

		// Same acceleration formula as the base refresh, evaluated once for base load and thrust
		// and once with the add values folded in.
		_x = Mathf.RoundToInt( Mathf.Log10( (playerParameter._thrust * 90f) / _weightX ) * 200f / _weightX * 9000f) + Mathf.Log10(_weightX) * 7f;
		_x2 = Mathf.RoundToInt(Mathf.Log10( ((playerParameter._thrust + playerParameter._addThrust) * 90f) / (_weightX + playerParameter._addCurrentWeight) ) * 200f / (_weightX + playerParameter._addCurrentWeight) * 9000f)
			+ Mathf.Log10(_weightX + playerParameter._addCurrentWeight) * 7f;
		if (_x < 30f) {
			_x = 30f;
		}
		if (_x2 < 30f) {
			_x2 = 30f;
		}
		playerParameter._acceleration = _x;
		playerParameter._addAcceleration = _x2 - _x;
		if (_x2 - _x >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[3].text = _machineStatusName[3] + _x2.ToString("f1") + _stB + " ( " + (_x2 - _x).ToString("f1") + " )";
		_x = Mathf.RoundToInt(Mathf.Log10( (playerParameter._corneringForce * 0.1f) / (_weightX * 2f) * 1200f) * 215f) / 100f;
		_x2 = Mathf.RoundToInt(Mathf.Log10( ((playerParameter._corneringForce + playerParameter._addCorneringForce) * 0.1f) / ((_weightX + playerParameter._addCurrentWeight) * 2f) * 1200f) * 215f) / 100f;
		if (_x < 0) {
			_x = 0;
		}
		if (_x2 < 0) {
			_x2 = 0;
		}
		playerParameter._cornerring = _x;
		// The delta is rounded to two decimals, the same precision as the cornering value itself;
		// for example 1.07 − 1.03 is stored as 0.04.
		playerParameter._addCornerring = Mathf.RoundToInt((_x2 - _x) * 100) / 100f;
		if (_x2 - _x >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[4].text = _machineStatusName[4] + _x2 + _stB + " ( " + playerParameter._addCornerring + " )";

		if (playerParameter._addMaxEnergy >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[5].text = _machineStatusName[5] + (playerParameter._maxEnergy + playerParameter._addMaxEnergy) + _stB + " ( " + playerParameter._addMaxEnergy + " )";

		// Same regeneration formula for both sides; the preview adds extra generator output and
		// uses the preview cornering factor.
		_x = Mathf.Log10(_corneringX) * 300f + Mathf.Log10(playerParameter._defaultGenerator / 19f) * 145f;
		_x2 = Mathf.Log10(_corneringX2) * 300f + Mathf.Log10((playerParameter._defaultGenerator + playerParameter._addDefaultGenerator) / 19f) * 145f;
		if (_x > 150) {
			_x = 150f + ((_x - 150f) * 0.5f);
		}
		if (_x2 > 150) {
			_x2 = 150f + ((_x2 - 150f) * 0.5f);
		}
		playerParameter._energyRecharge = _x;
		playerParameter._addEnergyRecharge = _x2 - _x;
		if (_x2 - _x >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[6].text = _machineStatusName[6] + _x2.ToString("f2") + _stB + " ( " + (_x2 - _x).ToString("f2") + " )";

		_x = Mathf.RoundToInt((Mathf.Log10(playerParameter._boostForce * 0.15f) - 1.4f) * 235f - (_weightX * 0.0027f));
		_x2 = Mathf.RoundToInt((Mathf.Log10((playerParameter._boostForce + playerParameter._addBoostForce) * 0.15f) - 1.4f) * 235f - ((_weightX + playerParameter._addCurrentWeight) * 0.0027f));
		if (_x < 30f) {
			_x = 30f;
		}
		if (_x > 160f) {
			_x = 160f + ((_x - 160f) * 0.5f);
		}
		if (_x2 < 30f) {
			_x2 = 30f;
		}
		if (_x2 > 160f) {
			_x2 = 160f + ((_x2 - 160f) * 0.5f);
		}
		playerParameter._boostAccel = _x;
		playerParameter._addBoostAccel = _x2 - _x;
		if (_x2 - _x >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[7].text = _machineStatusName[7] + _x2 + _stB + " ( " + (_x2 - _x) + " )";

		// Boost consumption is compared as rounded integers; an increase is shown red.
		_x = Mathf.RoundToInt(playerParameter._boostForce * 0.32f);
		_x2 = Mathf.RoundToInt((playerParameter._boostForce + playerParameter._addBoostForce) * 0.32f);
		playerParameter._boostConsume = _x;
		playerParameter._addBoostConsume = _x2 - _x;
		if (_x2 - _x <= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[8].text = _machineStatusName[8] + _x2 + _stB + " ( " + (_x2 - _x) + " )";

		_machineStatusLabels[9].text = _machineStatusName[9] + playerParameter._wWeightL.ToString("f0") + "(L) " +
		playerParameter._wWeightR.ToString("f0") + "(R)";
		// The colour follows the sign of the range delta, but when the combined range exceeds the
		// cap, the label shows the cap with the raw delta.
		if (playerParameter._addLockonRange >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		if (playerParameter._lockonRange + playerParameter._addLockonRange > config._maxLockrange) {
			_machineStatusLabels [10].text = _machineStatusName [10] + config._maxLockrange + _stB + " ( " + playerParameter._addLockonRange + " )";
		} else {
			_machineStatusLabels[10].text = _machineStatusName[10] + (playerParameter._lockonRange + playerParameter._addLockonRange) + _stB + " ( " + playerParameter._addLockonRange + " )";
		}

		// Shorter lock-on time is better, so a non-positive change is blue. Example: speed 200
		// rising to 250 gives 0.50 to 0.40 s, a −0.10 s change.
		_x = (100f / playerParameter._processingSpeed);
		_x2 = (100f / (playerParameter._addProcessingSpeed + playerParameter._processingSpeed));
		if (_x2 - _x <= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[11].text = _machineStatusName[11] + _x2.ToString("f2") + "s" + _stB + " ( " + (_x2 - _x).ToString("f2") + "s )";

		_x = Mathf.RoundToInt(Mathf.Log10( (playerParameter._sideBoostForce * 0.1f) / (_weightX * 3f) * 1500f) * 750f);
		_x2 = Mathf.RoundToInt(Mathf.Log10( ((playerParameter._sideBoostForce + playerParameter._addSideBoostForce) * 0.1f) / ((_weightX + playerParameter._addCurrentWeight) * 3f) * 1500f) * 750f);
		if (_x < 0) {
			_x = 0;
		}
		if (_x2 < 0) {
			_x2 = 0;
		}
		playerParameter._sideBoostAccel = _x;
		playerParameter._addSideBoostAccel = _x2 - _x;
		if (_x2 - _x >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[12].text = _machineStatusName[12] + _x2 + _stB + " ( " + (_x2 - _x) + " )";

		_x = Mathf.RoundToInt(playerParameter._sideBoostForce * 2.1f);
		_x2 = Mathf.RoundToInt((playerParameter._sideBoostForce + playerParameter._addSideBoostForce) * 2.1f);
		playerParameter._sideBoostConsume = _x;
		playerParameter._addSideBoostConsume = _x2 - _x;
		if (_x2 - _x <= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[13].text = _machineStatusName[13] + _x2 + _stB + " ( " + (_x2 - _x) + " )";

		_x = 750f / playerParameter._processingSpeed;
		_x2 = 750f / (playerParameter._addProcessingSpeed + playerParameter._processingSpeed);
		if (_x2 - _x <= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[14].text = _machineStatusName[14] + _x2.ToString("f1") + "s" + _stB + " ( " + (_x2 - _x).ToString("f1") + "s )";

		_x = playerParameter._absorbEnergy * 1f;
		_x2 = (playerParameter._absorbEnergy + playerParameter._addAbsorbEnergy) * 1f;
		if (_x2 - _x >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[15].text = _machineStatusName[15] + _x2.ToString("f0") + "%" + _stB + " ( " + (_x2 - _x).ToString("f0") + "% )";

		if (playerParameter._addThrust >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[16].text = _machineStatusName[16] + (playerParameter._thrust + playerParameter._addThrust) + _stB + " ( " + playerParameter._addThrust + " )";

		if (playerParameter._addCorneringForce >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[17].text = _machineStatusName[17] + (playerParameter._corneringForce + playerParameter._addCorneringForce) + _stB + " ( " + playerParameter._addCorneringForce + " )";

		if (playerParameter._addBoostForce >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[18].text = _machineStatusName[18] + (playerParameter._boostForce + playerParameter._addBoostForce) + _stB + " ( " + playerParameter._addBoostForce + " )";

		if (playerParameter._addSideBoostForce >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[19].text = _machineStatusName[19] + (playerParameter._sideBoostForce + playerParameter._addSideBoostForce) + _stB + " ( " + playerParameter._addSideBoostForce + " )";

		if (playerParameter._addDefaultGenerator >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_machineStatusLabels[20].text = _machineStatusName[20] + (playerParameter._defaultGenerator + playerParameter._addDefaultGenerator) + _stB + " ( " + playerParameter._addDefaultGenerator + " )";

		StartCoroutine ("moveBars");

	}

	/// <summary>
	/// Zeroes every machine add value so the base refresh and the following bar animation show no
	/// preview deltas.
	/// </summary>
	private void initAddValues(){

		playerParameter._addMaxHealth = 0;
		playerParameter._addMaxWeight = 0;
		playerParameter._addCurrentWeight = 0;
		playerParameter._addMaxSpeed = 0f;
		playerParameter._addAcceleration= 0f;
		playerParameter._addCorneringForce= 0f;
		playerParameter._addCornerring= 0f;
		playerParameter._addBoostAccel= 0f;
		playerParameter._addBoostConsume= 0f;
		playerParameter._addBoostForce= 0f;
		playerParameter._addSideBoostAccel= 0f;
		playerParameter._addSideBoostConsume= 0f;
		playerParameter._addSideBoostForce= 0f;
		playerParameter._addMaxEnergy= 0f;
		playerParameter._addDefaultGenerator= 0f;
		playerParameter._addLockonRange= 0f;
		playerParameter._addProcessingSpeed= 0f;
		playerParameter._addEnergyRecharge= 0f;
		playerParameter._addThrust= 0f;
		playerParameter._addAbsorbEnergy= 0f;

	}

	/// <summary>
	/// Scales each stat against a fixed reference to a width out of 220 (for example shield 9700 /
	/// 19400 gives 110) and grows every bar from zero to that width in 30 equal per-frame steps.
	/// Each call starts again from zero because _v3 is new.
	/// </summary>
	IEnumerator moveBars(){

		float[] _v = new float[21];

		//Shield
		_v[0] = ((playerParameter._maxHealth + playerParameter._addMaxHealth) / 19400f) * 220f;

		//Weight
		_v[1] = ((playerParameter._currentWeight + playerParameter._addCurrentWeight + playerParameter._wWeightL + playerParameter._wWeightR) / 10775f) * 220f;

		//Speed
		_v[2] = ((playerParameter._maxSpeed + playerParameter._addMaxSpeed) / 175f) * 220f;

		//Acceleration
		_v[3] = ((playerParameter._acceleration + playerParameter._addAcceleration) / 94f) * 220f;

		//Cornering
		_v[4] = ((playerParameter._cornerring + playerParameter._addCornerring) / 1.05f) * 220f;

		//TotalEnergy
		_v[5] = ((playerParameter._maxEnergy + playerParameter._addMaxEnergy) / 440f) * 220f;

		//EnergyRegeneration
		_v[6] = ((playerParameter._energyRecharge + playerParameter._addEnergyRecharge) / 121f) * 220f;

		//BoostAcceleration
		_v[7] = ((playerParameter._boostAccel + playerParameter._addBoostAccel) / 135f) * 220f;

		//BoostEnergyConsumption
		_v[8] = ((playerParameter._boostConsume + playerParameter._addBoostConsume) / 272f) * 220f;

		//ArmDataLoad
		_v[9] = ((playerParameter._wWeightL + playerParameter._wWeightR) / 3300f) * 220f;

		//LockonRange
		if (playerParameter._lockonRange + playerParameter._addLockonRange > config._maxLockrange) {
			_v [10] = (config._maxLockrange / 350f) * 220f;
		} else {
			_v [10] = ((playerParameter._lockonRange + playerParameter._addLockonRange) / 350f) * 220f;
		}

		//LockonSpeed
		float _ls = (100f / (playerParameter._processingSpeed + playerParameter._addProcessingSpeed));
		// Lock-on time in seconds maps directly: 1 s fills the full 220 width.
		_v[11] = (_ls / 1f) * 220f;

		//SideBoostAcceleration
		_v[12] = ((playerParameter._sideBoostAccel + playerParameter._addSideBoostAccel) / 220f) * 220f;

		//SideBoostEnergyConsumption
		_v[13] = ((playerParameter._sideBoostConsume + playerParameter._addSideBoostConsume) / 882f) * 220f;

		//ErrorRecoveryTime
		float _ert = (750f / (playerParameter._processingSpeed + playerParameter._addProcessingSpeed));
		// Recovery time is scaled against 7.7 s for a full bar.
		_v[14] = (_ert / 7.7f) * 220f;

		//HitEnergyAbsorptionRate
		_v[15] = ((playerParameter._absorbEnergy + playerParameter._addAbsorbEnergy) / 10f) * 220f;

		//Thrust
		_v[16] = ((playerParameter._thrust + playerParameter._addThrust) / 300f) * 220f;

		//TurningThrust
		_v[17] = ((playerParameter._corneringForce + playerParameter._addCorneringForce) / 550f) * 220f;

		//BoostThrust
		_v[18] = ((playerParameter._boostForce + playerParameter._addBoostForce) / 850f) * 220f;

		//SideBoostThrust
		_v[19] = ((playerParameter._sideBoostForce + playerParameter._addSideBoostForce) / 420f) * 220f;

		//GeneratorOutput
		_v[20] = ((playerParameter._defaultGenerator + playerParameter._addDefaultGenerator) / 96f) * 220f;

		// Per-frame increment is one thirtieth of the target width, so the bars reach their target
		// after exactly 30 frames.
		float[] _v2 = new float[21];
		for (int x = 0; x < 21; x++) {
			_v2[x] = _v[x] / 30f;
		}

		float[] _v3 = new float[21];
		for (int x = 0; x < 30; x++) {
			for (int y = 0; y < 21; y++) {
				_v3[y] += _v2[y];
				_machineStatusBars [y].width = Mathf.RoundToInt(_v3[y]);
			}
			yield return null;
		}

	}

	/// <summary>
	/// Base-only weapon stats. Add values are zeroed, then derived figures are stored back into
	/// playerParameter. Power is base × (coefficient + 1); attack energy use is power × 0.1 and
	/// attack heat is power × heat coefficient. Example: 500 and 0.2 give 600, then 60, and with
	/// 0.15 give 90.
	/// </summary>
	public void refreshRightUnderStatusWep(){

		//colored numbers
		initAddValuesWep();

		if(config._language == 0){
			_weaponStatusName = _weaponStatusNameJP;
		}else if(config._language == 1){
			_weaponStatusName = _weaponStatusNameEN;
		}else if(config._language == 2){
			_weaponStatusName = _weaponStatusNameCT;
		}else if(config._language == 3){
			_weaponStatusName = _weaponStatusNameCS;
		}else if(config._language == 4){
			_weaponStatusName = _weaponStatusNameKR;
		}

		float _x = 0f;

		playerParameter._wPow = playerParameter._wBasePow * (playerParameter._wPowCoe + 1f);
		playerParameter._wFireUsage = playerParameter._wPow * 0.1f;
		playerParameter._wFireHeat = playerParameter._wPow * playerParameter._wHeatCoe;

		if (commonVariables._currentPlace == 4) {
			// The displayed weight belongs to the arm being edited: left at place 4, right
			// otherwise.
			_weaponStatusLabels[0].text = _weaponStatusName[0] + playerParameter._wWeightL;
		} else {
			_weaponStatusLabels[0].text = _weaponStatusName[0] + playerParameter._wWeightR;
		}
		_weaponStatusLabels[1].text = _weaponStatusName[1] + playerParameter._wShield;
		_weaponStatusLabels[2].text = _weaponStatusName[2] + playerParameter._wPow; //Wep Pow
		playerParameter._wSpd = playerParameter._wBaseSpd * (playerParameter._wSpdCoe + 1f);
		_weaponStatusLabels[3].text = _weaponStatusName[3] + playerParameter._wSpd; //Wep Spd

		// Recharge time is attack usage / (generator − passive usage), for example 60 / (150 − 30)
		// = 0.5 s. Any lower result, including a negative one from passive usage above output, is
		// raised to 0.1 s. The cooling time below uses the same rule with heat.
		playerParameter._wRecharge = playerParameter._wFireUsage / (playerParameter._wGeneration - playerParameter._wUsage);
		if (playerParameter._wRecharge < 0.1f) {
			playerParameter._wRecharge = 0.1f;
		}
		_weaponStatusLabels[4].text = _weaponStatusName[4] + playerParameter._wRecharge.ToString("f2") + "s";
		playerParameter._wCooling = playerParameter._wFireHeat / (playerParameter._wBaseCooling - playerParameter._wHeat);
		if (playerParameter._wCooling < 0.1f) {
			playerParameter._wCooling = 0.1f;
		}
		_weaponStatusLabels[5].text = _weaponStatusName[5] + playerParameter._wCooling.ToString("f2") + "s";
		_weaponStatusLabels[6].text = _weaponStatusName[6] + playerParameter._wCapacity;

		// Weapon type 1 uses column 2 (trap), type 2 column 1 (close-range) and any other value
		// column 0 (projectile); homing type 1 uses semi, 2 full, and others none.
		if (playerParameter._wType == 1) {
			_weaponStatusLabels [7].text = _weaponStatusName [7] + _weaponStatusSp [config._language, 2];
		} else if (playerParameter._wType == 2) {
			_weaponStatusLabels [7].text = _weaponStatusName [7] + _weaponStatusSp [config._language, 1];
		} else {
			_weaponStatusLabels [7].text = _weaponStatusName [7] + _weaponStatusSp [config._language, 0];
		}

		if (playerParameter._wHomingType == 1) {
			_weaponStatusLabels [8].text = _weaponStatusName [8] + _weaponStatusSp [config._language, 4];
		} else if (playerParameter._wHomingType == 2) {
			_weaponStatusLabels [8].text = _weaponStatusName [8] + _weaponStatusSp [config._language, 5];
		} else {
			_weaponStatusLabels [8].text = _weaponStatusName [8] + _weaponStatusSp [config._language, 6];
		}

		// Shot time adds the coefficient rather than scaling by it. Bullet size scales with only
		// 0.3 of the power coefficient, and impact is speed × bullet weight.
		playerParameter._wTime = playerParameter._wBaseTime + playerParameter._wTimeCoe;
		_weaponStatusLabels[9].text = _weaponStatusName[9] + playerParameter._wTime.ToString("f2") + "s";
		playerParameter._wBulletSize = playerParameter._wBaseBulletSize * ((playerParameter._wPowCoe * 0.3f) + 1f);
		_weaponStatusLabels[10].text = _weaponStatusName[10] + playerParameter._wBulletSize.ToString("f2");
		playerParameter._wBulletWeight = playerParameter._wBaseBulletWeight * (playerParameter._wWeightCoe + 1f);
		_weaponStatusLabels[11].text = _weaponStatusName[11] + playerParameter._wBulletWeight.ToString("f1");
		_weaponStatusLabels[12].text = _weaponStatusName[12] + (playerParameter._wSpd * playerParameter._wBulletWeight).ToString("f0");
		_weaponStatusLabels[13].text = _weaponStatusName[13] + playerParameter._wGeneration;
		_weaponStatusLabels[14].text = _weaponStatusName[14] + playerParameter._wBaseCooling;
		_weaponStatusLabels[15].text = _weaponStatusName[15] + playerParameter._wUsage;
		_weaponStatusLabels[16].text = _weaponStatusName[16] + playerParameter._wHeat;
		_weaponStatusLabels[17].text = _weaponStatusName[17] + playerParameter._wFireUsage; //Associated. (wPow * 0.10)
		_weaponStatusLabels[18].text = _weaponStatusName[18] + playerParameter._wFireHeat; //Associated. (wPow * wHeatCoe)

		// Sustained damage per second divides power by the longer of the cooling and recharge
		// cycles. Example: 600 / max(0.75, 0.5) = 800. The second figure divides by cooling alone.
		_x = playerParameter._wPow / Mathf.Max 
			(playerParameter._wCooling, playerParameter._wRecharge);
		_weaponStatusLabels[19].text = _weaponStatusName[19] + _x.ToString("f0"); //Depended

		_x = playerParameter._wPow / playerParameter._wCooling;
		_weaponStatusLabels[20].text = _weaponStatusName[20] + _x.ToString("f0"); //Independent

		StartCoroutine ("moveBarsWep");
	}

	/// <summary>
	/// Weapon preview: base values (_x) versus base plus add values (_x2), with the delta in
	/// brackets. Add values are not zeroed here, and several _wAdd fields derived from others are
	/// written back for moveBarsWep.
	/// </summary>
	public void refreshRightUnderStatusAssembleWep(){

		//colored numbers

		if(config._language == 0){
			_weaponStatusName = _weaponStatusNameJP;
		}else if(config._language == 1){
			_weaponStatusName = _weaponStatusNameEN;
		}else if(config._language == 2){
			_weaponStatusName = _weaponStatusNameCT;
		}else if(config._language == 3){
			_weaponStatusName = _weaponStatusNameCS;
		}else if(config._language == 4){
			_weaponStatusName = _weaponStatusNameKR;
		}

		string _stB = string.Empty;
		float _x = 0f, _x2 = 0f;
		// Lower weapon weight is better, so zero or negative added weight is blue.
		if (playerParameter._wAddWeight <= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		if (commonVariables._currentPlace == 4) {
			_weaponStatusLabels[0].text = _weaponStatusName[0] + (playerParameter._wWeightL + playerParameter._wAddWeight) + _stB + " ( " + playerParameter._wAddWeight + " )";
		} else {
			_weaponStatusLabels[0].text = _weaponStatusName[0] + (playerParameter._wWeightR + playerParameter._wAddWeight) + _stB + " ( " + playerParameter._wAddWeight + " )";
		}
		if (playerParameter._wAddShield >= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[1].text = _weaponStatusName[1] + (playerParameter._wShield + playerParameter._wAddShield) + _stB + " ( " + playerParameter._wAddShield + " )";

		// Preview power multiplies added base power by the added coefficient. Example: 500 × 1.2 =
		// 600 against (500 + 100) × (1.2 + 0.1) = 780, an added power of 180.
		_x = playerParameter._wBasePow * (playerParameter._wPowCoe + 1f);
		_x2 = (playerParameter._wBasePow + playerParameter._wAddBasePow) * (playerParameter._wPowCoe + playerParameter._wAddPowCoe + 1f);
		playerParameter._wAddPow = _x2 - _x;

		if (_x2 - _x >= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[2].text = _weaponStatusName[2] + (_x2) + _stB + " ( " + (_x2 - _x).ToString("f0") + " )"; //Wep Pow

		_x = playerParameter._wBaseSpd * (playerParameter._wSpdCoe + 1f);
		_x2 = (playerParameter._wBaseSpd + playerParameter._wAddBaseSpd) * (playerParameter._wSpdCoe + playerParameter._wAddSpdCoe + 1f);
		playerParameter._wAddSpd = _x2 - _x;
		if (_x2 - _x >= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[3].text = _weaponStatusName[3] + (_x2) + _stB + " ( " + (_x2 - _x) + " )"; //Wep Spd

		// Added attack energy use follows added power at the same 0.1 rate; 180 added power gives
		// 18.
		playerParameter._wAddFireUsage = playerParameter._wAddPow * 0.1f;

		// Recharge time for base and preview. Only positive results below 0.1 are raised, so a
		// zero or negative preview survives and is shown as "none".
		_x = playerParameter._wFireUsage / (playerParameter._wGeneration - playerParameter._wUsage);
		_x2 = (playerParameter._wFireUsage + playerParameter._wAddFireUsage) / 
			((playerParameter._wGeneration + playerParameter._wAddGeneration) - (playerParameter._wUsage + playerParameter._wAddUsage));
		if (_x < 0.1f && _x > 0) {
			_x = 0.1f;
		}
		if (_x2 < 0.1f && _x2 > 0) {
			_x2 = 0.1f;
		}
		// Writes the recharge inputs to the Unity console on every call.
		Debug.Log ("CHARGE\nfUsage#" + playerParameter._wFireUsage + " afUsage#" + playerParameter._wAddFireUsage + 
			" \nGen#" + playerParameter._wGeneration + " aGen#" + playerParameter._wAddGeneration +
			" \nUsage#" + playerParameter._wUsage + " aUsage#" + playerParameter._wAddUsage);
		playerParameter._wAddRecharge = (_x2) - _x;

		// A non-positive preview time means output does not exceed passive usage, and the label
		// shows "none" instead of a time.
		if (_x2 <= 0) {
			_weaponStatusLabels [4].text = _weaponStatusName [4] + "none";
		}else{
			if (_x2 - _x <= 0) {
				_stB = "[00ccff]";
			} else {
				_stB = "[ff0000]";
			}
			_weaponStatusLabels[4].text = _weaponStatusName[4] + (_x2).ToString("f2") + "s" + _stB + " ( " + (_x2 - _x).ToString("f2") + "s )";
		}

		// Added attack heat scales with added power through the unchanged heat coefficient; the
		// cooling time below follows the same clamp and "none" rules as recharge.
		playerParameter._wAddFireHeat = playerParameter._wAddPow * playerParameter._wHeatCoe;

		_x = playerParameter._wFireHeat / (playerParameter._wBaseCooling - playerParameter._wHeat);
		_x2 = (playerParameter._wFireHeat + playerParameter._wAddFireHeat) / ((playerParameter._wBaseCooling + playerParameter._wAddBaseCooling)
		- (playerParameter._wHeat + playerParameter._wAddHeat));
		if (_x < 0.1f && _x > 0) {
			_x = 0.1f;
		}
		if (_x2 < 0.1f && _x2 > 0) {
			_x2 = 0.1f;
		}

		// The cooling delta is stored for moveBarsWep, whose heat-exhaust and DPS bars use base
		// plus this delta.
		playerParameter._wAddCooling = (_x2) - _x;

		if (_x2 <= 0) {
			_weaponStatusLabels [5].text = _weaponStatusName [5] + "none";
		}else{
			if (_x2 - _x <= 0) {
				_stB = "[00ccff]";
			} else {
				_stB = "[ff0000]";
			}
			_weaponStatusLabels[5].text = _weaponStatusName[5] + (_x2).ToString("f2") + "s" + _stB + " ( " + (_x2 - _x).ToString("f2") + "s )";
		}
		Debug.Log ("COOL\nfHeat#" + playerParameter._wFireHeat + " afHeat#" + playerParameter._wAddFireHeat + 
			" \nBcol#" + playerParameter._wBaseCooling + " aBcol#" + playerParameter._wAddBaseCooling +
			" \nHeat#" + playerParameter._wHeat + " aHeat#" + playerParameter._wAddHeat);

		if (playerParameter._wAddCapacity >= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[6].text = _weaponStatusName[6] + (playerParameter._wCapacity + playerParameter._wAddCapacity) + _stB + " ( " + playerParameter._wAddCapacity + " )";
		
		if (playerParameter._wType == 1) {
			_weaponStatusLabels [7].text = _weaponStatusName [7] + _weaponStatusSp [config._language, 2];
		} else if (playerParameter._wType == 2) {
			_weaponStatusLabels [7].text = _weaponStatusName [7] + _weaponStatusSp [config._language, 1];
		} else {
			_weaponStatusLabels [7].text = _weaponStatusName [7] + _weaponStatusSp [config._language, 0];
		}

		// Homing preview uses flags seeded by initAddValuesWep from the base type, possibly
		// changed elsewhere before the call; full homing takes precedence over half.
		if (playerParameter._wAddHomingFull >= 1) {
			_weaponStatusLabels [8].text = _weaponStatusName [8] + _weaponStatusSp [config._language, 5];
		} else if (playerParameter._wAddHomingHalf >= 1) {
			_weaponStatusLabels [8].text = _weaponStatusName [8] + _weaponStatusSp [config._language, 4];
		} else {
			_weaponStatusLabels [8].text = _weaponStatusName [8] + _weaponStatusSp [config._language, 6];
		}

		// Shot time preview adds both the base and coefficient deltas, matching the additive base
		// formula.
		_x = playerParameter._wBaseTime + playerParameter._wTimeCoe;
		_x2 = (playerParameter._wBaseTime + playerParameter._wAddBaseTime) + (playerParameter._wTimeCoe + playerParameter._wAddTimeCoe);
		if (_x2 - _x >= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[9].text = _weaponStatusName[9] + (_x2).ToString("f2") + "s" + _stB + " ( " + (_x2 - _x).ToString("f2") + "s )";

		_x = playerParameter._wBaseBulletSize * ((playerParameter._wPowCoe * 0.3f) + 1f);
		_x2 = (playerParameter._wBaseBulletSize + playerParameter._wAddBaseBulletSize) * (((playerParameter._wPowCoe + playerParameter._wAddPowCoe) * 0.3f) + 1f);
		if (_x2 - _x >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[10].text = _weaponStatusName[10] + (_x2).ToString("f2") + _stB + " ( " + (_x2 - _x).ToString("f2") + " )";

		_x = playerParameter._wBaseBulletWeight * (playerParameter._wWeightCoe + 1f);
		_x2 = (playerParameter._wBaseBulletWeight + playerParameter._wAddBaseBulletWeight) * (playerParameter._wWeightCoe + playerParameter._wAddWeightCoe + 1f);
		playerParameter._wAddBulletWeight = _x2 - _x;
		if (_x2 - _x >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[11].text = _weaponStatusName[11] + (_x2).ToString("f2") + _stB + " ( " + (_x2 - _x).ToString("f2") + " )";

		_x = playerParameter._wSpd * playerParameter._wBulletWeight;
		_x2 = (playerParameter._wSpd + playerParameter._wAddSpd) * (playerParameter._wBulletWeight + playerParameter._wAddBulletWeight);
		if (_x2 - _x >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[12].text = _weaponStatusName[12] + (_x2).ToString("f0") + _stB + " ( " + (_x2 - _x).ToString("f0") + " )";

		if (playerParameter._wAddGeneration >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[13].text = _weaponStatusName[13] + (playerParameter._wGeneration + playerParameter._wAddGeneration) + _stB + " ( " + playerParameter._wAddGeneration + " )";

		if (playerParameter._wAddBaseCooling >= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[14].text = _weaponStatusName[14] + (playerParameter._wBaseCooling + playerParameter._wAddBaseCooling) + _stB + " ( " + playerParameter._wAddBaseCooling + " )";

		if (playerParameter._wAddUsage <= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[15].text = _weaponStatusName[15] + (playerParameter._wUsage + playerParameter._wAddUsage) + _stB + " ( " + playerParameter._wAddUsage + " )";

		if (playerParameter._wAddHeat <= 0f) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[16].text = _weaponStatusName[16] + (playerParameter._wHeat + playerParameter._wAddHeat) + _stB + " ( " + playerParameter._wAddHeat + " )";

		if(playerParameter._wAddFireUsage <= 0){
			_stB = "[00ccff]";
		}else{
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[17].text = _weaponStatusName[17] + (playerParameter._wFireUsage + playerParameter._wAddFireUsage).ToString("f0") + _stB + " ( " + playerParameter._wAddFireUsage.ToString("f0") + " )"; //Associated. (wPow * 0.10)

		if(playerParameter._wAddFireHeat <= 0){
			_stB = "[00ccff]";
		}else{
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[18].text = _weaponStatusName[18] + (playerParameter._wFireHeat + playerParameter._wAddFireHeat).ToString("f0") + _stB + " ( " + playerParameter._wAddFireHeat.ToString("f0") + " )"; //Associated. (wPow * wHeatCoe)

		//Recharge * Cooldown + DPS
		_currentRecharge = (playerParameter._wFireUsage + playerParameter._wAddFireUsage) / 
			((playerParameter._wGeneration + playerParameter._wAddGeneration) - (playerParameter._wUsage + playerParameter._wAddUsage));
		_currentCooling = (playerParameter._wFireHeat + playerParameter._wAddFireHeat) /
			((playerParameter._wBaseCooling + playerParameter._wAddBaseCooling) - (playerParameter._wHeat + playerParameter._wAddHeat));

		// The preview DPS divides by the unclamped times computed just above, while the base DPS
		// uses the clamped stored times; the divisor is whichever cycle is longer.
		_x = playerParameter._wPow / Mathf.Max 
			(playerParameter._wCooling, playerParameter._wRecharge);
		_x2 = (playerParameter._wPow + playerParameter._wAddPow) / Mathf.Max
			(_currentCooling, _currentRecharge);
		if (_x2 - _x >= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[19].text = _weaponStatusName[19] + (_x2).ToString("f0") + _stB + " ( " + (_x2 - _x).ToString("f0") + " )";

		_x = playerParameter._wPow / playerParameter._wCooling;
		_x2 = (playerParameter._wPow + playerParameter._wAddPow) / _currentCooling;
		if (_x2 - _x >= 0) {
			_stB = "[00ccff]";
		} else {
			_stB = "[ff0000]";
		}
		_weaponStatusLabels[20].text = _weaponStatusName[20] + (_x2).ToString("f0") + _stB + " ( " + (_x2 - _x).ToString("f0") + " )"; //Independent

		StartCoroutine ("moveBarsWep");
	}

	/// <summary>
	/// Zeroes every weapon add value, then seeds the homing preview flags from the base homing
	/// type: 1 sets half, 2 sets full, others clear both.
	/// </summary>
	private void initAddValuesWep(){

		playerParameter._wAddBaseCooling = 0f;
		playerParameter._wAddBaseTime = 0f;
		playerParameter._wAddBulletImpact = 0f;
		playerParameter._wAddBulletSize = 0f;
		playerParameter._wAddBulletWeight = 0f;
		playerParameter._wAddCapacity = 0f;
		playerParameter._wAddCooling = 0f;
		playerParameter._wAddFireHeat = 0f;
		playerParameter._wAddFireUsage = 0f;
		playerParameter._wAddGeneration = 0f;
		playerParameter._wAddHeat = 0f;
		playerParameter._wAddPowCoe = 0f;
		playerParameter._wAddRecharge = 0f;
		playerParameter._wAddShield = 0f;
		playerParameter._wAddSpdCoe = 0f;
		playerParameter._wAddTimeCoe = 0f;
		playerParameter._wAddUsage = 0f;
		playerParameter._wAddWeight = 0f;
		playerParameter._wAddWeightCoe = 0f;
		playerParameter._wAddPow = 0f;
		playerParameter._wAddBasePow = 0f;
		playerParameter._wAddSpd = 0f;
		playerParameter._wAddTime = 0f;
		playerParameter._wAddBaseBulletSize = 0f;
		playerParameter._wAddBaseSpd = 0f;
		playerParameter._wAddBaseBulletWeight = 0f;

		if (playerParameter._wHomingType == 1) {
			playerParameter._wAddHomingHalf = 1;
			playerParameter._wAddHomingFull = 0;
		} else if (playerParameter._wHomingType == 2) {
			playerParameter._wAddHomingHalf = 0;
			playerParameter._wAddHomingFull = 1;
		} else {
			playerParameter._wAddHomingHalf = 0;
			playerParameter._wAddHomingFull = 0;
		}
	}

	/// <summary>
	/// Weapon counterpart of moveBars: each stat is scaled against its own reference out of 220 and
	/// grown over 30 frames. Type and homing bars (7, 8) are held at zero width.
	/// </summary>
	IEnumerator moveBarsWep(){

		float[] _v = new float[21];

		//Data Weight
		if (commonVariables._currentPlace == 4) {
			// Weight bars use different scales per arm: the left against 2200, the right against
			// 1500.
			_v[0] = ((playerParameter._wWeightL + playerParameter._wAddWeight) / 2200f) * 220f;
		} else {
			_v[0] = ((playerParameter._wWeightR + playerParameter._wAddWeight) / 1500f) * 220f;
		}

		//Wep Shield
		_v[1] = ((playerParameter._wShield + playerParameter._wAddShield) / 2000f) * 220f;

		//Wep Pow
		_v[2] = ((playerParameter._wPow + playerParameter._wAddPow) / 2000f) * 220f;

		//Wep Spd
		_v[3] = ((playerParameter._wSpd + playerParameter._wAddSpd) / 320f) * 220f;

		//Recharge
		_v[4] = ((playerParameter._wRecharge + playerParameter._wAddRecharge) / 2f) * 220f;

		//Heat Exhaust
		_v[5] = ((playerParameter._wCooling + playerParameter._wAddCooling) / 2f) * 220f;

		//Capacity
		_v[6] = ((playerParameter._wCapacity + playerParameter._wAddCapacity) / 400f) * 220f;

		//Weapon Type
		_v[7] = 0f;

		//Homing Type
		_v[8] = 0f;

		//Shot Half-life
		float _time = playerParameter._wBaseTime * ((playerParameter._wTimeCoe + playerParameter._wAddTimeCoe) + 1f);
		// Shot time bar uses the base time scaled by the coefficient plus one, against 3 s for
		// full width.
		_v[9] = (_time / 3f) * 220f;

		//Shot Size
		float _size = playerParameter._wBaseBulletSize * (((playerParameter._wPowCoe + playerParameter._wAddPowCoe) * 0.5f) + 1f);
		// Shot size bar applies half of the power coefficient, against a 1.5 reference.
		_v[10] = (_size / 1.5f) * 220f;

		//Shot Load
		float _wei = playerParameter._wBaseBulletWeight * ((playerParameter._wWeightCoe + playerParameter._wAddWeightCoe) + 1f);
		_v[11] = (_wei / 30f) * 220f;

		//Impact
		float _imp = (playerParameter._wSpd + playerParameter._wAddSpd) * (playerParameter._wBulletWeight + playerParameter._wAddBulletWeight);
		_v[12] = (_imp / 4000f) * 220f;

		//Gen Out
		_v[13] = ((playerParameter._wGeneration + playerParameter._wAddGeneration) / 300f) * 220f;

		//Base Cooling
		_v[14] = ((playerParameter._wBaseCooling + playerParameter._wAddBaseCooling) / 300f) * 220f;

		//Sav Eng Cons
		_v[15] = ((playerParameter._wUsage + playerParameter._wAddUsage) / 120f) * 220f;

		//Sav Heat Gen
		_v[16] = ((playerParameter._wHeat + playerParameter._wAddHeat) / 120f) * 220f;

		//Atk Eng Cons
		_v[17] = ((playerParameter._wFireUsage + playerParameter._wAddFireUsage) / 200f) * 220f;

		//Atk Heat Cons
		_v[18] = ((playerParameter._wFireHeat + playerParameter._wAddFireHeat) / 200f) * 220f;

		//DPS1
		float _dps = (playerParameter._wPow + playerParameter._wAddPow) 
			/ Mathf.Max(playerParameter._wCooling + playerParameter._wAddCooling, playerParameter._wRecharge + playerParameter._wAddRecharge);
		// Both DPS bars use base plus added power over base plus added times, against 2000 for
		// full width.
		_v[19] = (_dps / 2000f) * 220;

		//DPS2
		_dps = (playerParameter._wPow + playerParameter._wAddPow) / (playerParameter._wCooling + playerParameter._wAddCooling);
		_v[20] = (_dps / 2000f) * 220f;

		float[] _v2 = new float[21];
		for (int x = 0; x < 21; x++) {
			_v2[x] = _v[x] / 30f;
		}

		float[] _v3 = new float[21];
		for (int x = 0; x < 30; x++) {
			for (int y = 0; y < 21; y++) {
				_v3[y] += _v2[y];
				_weaponStatusBars [y].width = Mathf.RoundToInt(_v3[y]);
			}
			yield return null;
		}

	}

	/// <summary>
	/// Hides at once when sw is true, with all tweens reversed. Otherwise the top column and first
	/// windows slide in, and 0.3 s later the second windows fade in; the in-progress flag covers
	/// that wait.
	/// </summary>
	IEnumerator showStatusDetail(bool sw){

		_isCurrentlyShowStatusDetail = true;
		if (sw) {
			_showStatusDetail = false;
			_topColumn.PlayReverse ();
			_machineStatusWindow01pos.PlayReverse();
			_machineStatusWindow02alpha.PlayReverse();
			_weaponStatusWindow01pos.PlayReverse();
			_weaponStatusWindow02alpha.PlayReverse();
		} else {
			_showStatusDetail = true;
			_topColumn.PlayForward ();
			_machineStatusWindow01pos.PlayForward();
			_weaponStatusWindow01pos.PlayForward();
			yield return new WaitForSeconds (0.3f);
			_machineStatusWindow02alpha.PlayForward();
			_weaponStatusWindow02alpha.PlayForward();
		}
		_isCurrentlyShowStatusDetail = false;

		yield return null;

	}

	public void showRenameBox(){

		_machineNameInput.SetActive (true);

		// Prefills the rename box with the name of whichever unit, main or sub, is currently being
		// built.
		if (commonVariables._asmCurrentBuildingIsMain) {
			_machineNameInputLabel.text = playerParameter._machineNameMain;
			_machineNameInputSc.value = playerParameter._machineNameMain;
		} else {
			_machineNameInputLabel.text = playerParameter._machineNameSub;
			_machineNameInputSc.value = playerParameter._machineNameSub;
		}
	}

	/// <summary>
	/// Reads the label text of the input, stores it as the main or sub name, and refreshes
	/// _machineNameTmp so Update shows it on the next frame.
	/// </summary>
	public void submitNewName(){
		if (commonVariables._asmCurrentBuildingIsMain) {
			playerParameter._machineNameMain = _machineNameInputLabel.text;
			_machineNameTmp = playerParameter._machineNameMain;
		} else {
			playerParameter._machineNameSub = _machineNameInputLabel.text;
			_machineNameTmp = playerParameter._machineNameSub;
		}
		_machineNameInput.SetActive (false);

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_DIALOG_SELECT);
	}

	/// <summary>
	/// Used after a main/sub switch so the displayed name follows the newly active unit.
	/// </summary>
	public void refreshMachineName(){
		if (commonVariables._asmCurrentBuildingIsMain) {
			_machineNameTmp = playerParameter._machineNameMain;
		} else {
			_machineNameTmp = playerParameter._machineNameSub;
		}
	}

	public void showRenameBoxWep(){

		// An empty weapon name is replaced by "new weapon" before the box opens, so the input
		// never starts blank.
		if (playerParameter._wName == string.Empty) {
			playerParameter._wName = "new weapon";
		}

		_wepNameInput.SetActive (true);
		_wepNameInputLabel.text = playerParameter._wName;
		_wepNameInputSc.value = playerParameter._wName;
	}

	/// <summary>
	/// Stores the new weapon name and then calls svCurrently on the design component.
	/// </summary>
	public void submitNewNameWep(){
		playerParameter._wName = _wepNameInputLabel.text;
		_wepNameInput.SetActive (false);
		_machineDesign.svCurrently ();

		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_DIALOG_SELECT);
	}

	/// <summary>
	/// On the weapon screens the parts menu tween plays forward; elsewhere the main menu slides
	/// back. Building is released in both cases.
	/// </summary>
	public void svExit(){
		if (commonVariables._currentPlace >= 4) {
			_partsMenuTw.PlayForward ();
		} else {
			_mainMenu.PlayReverse ();
		}
		commonVariables._fleezeBuilding = false;
	}

	public void switchMainSub(){
		StartCoroutine (switchMainSubProcess ());
	}

	/// <summary>
	/// Swaps the active unit between main and sub. The freeze counter goes up first, which shows
	/// the loading overlay and stops Tab; the builders get the other unit's parts, weapon and
	/// colour codes and are flagged to rebuild.
	/// </summary>
	IEnumerator switchMainSubProcess(){

		commonVariables._fleezeControl++;
		// One frame passes after the counter rises before the swap is applied.
		yield return null;
		commonVariables._asmCurrentBuildingIsMain = !commonVariables._asmCurrentBuildingIsMain;

		if (commonVariables._asmCurrentBuildingIsMain) {
			_machineDesign._buildMachine._partsCode = playerParameter._partsCodeMain;
			_machineDesign._buildWepL._partsCode = playerParameter._wepLCodeMain;
			_machineDesign._buildWepR._partsCode = playerParameter._wepRCodeMain;
			_machineDesign._buildData._colorCode = playerParameter._colorMain;
			_mainSubIcons [0].SetActive (true);
			_mainSubIcons [1].SetActive (false);
		} else {
			_machineDesign._buildMachine._partsCode = playerParameter._partsCodeSub;
			_machineDesign._buildWepL._partsCode = playerParameter._wepLCodeSub;
			_machineDesign._buildWepR._partsCode = playerParameter._wepRCodeSub;
			_machineDesign._buildData._colorCode = playerParameter._colorSub;
			_mainSubIcons [1].SetActive (true);
			_mainSubIcons [0].SetActive (false);
		}

		// All three builders are flagged, so machine and both weapons are rebuilt together from
		// the codes just assigned.
		_machineDesign._buildMachine._rebuildSw = true;
		_machineDesign._buildWepL._rebuildSw = true;
		_machineDesign._buildWepR._rebuildSw = true;

		refreshMachineName ();

		yield return new WaitForSeconds (0.5f);

		// Repaint mode stays on while waiting for the counter to fall to 1, meaning only this
		// coroutine's own hold remains. After 1.5 s more, repaint mode is cleared and the hold is
		// released.
		commonVariables._alwaysRepaintMode = true;
		while(commonVariables._fleezeControl != 1){
			yield return null;
		}
		yield return new WaitForSeconds (1.5f);
		commonVariables._alwaysRepaintMode = false;

		commonVariables._fleezeControl--;
	}

	/// <summary>
	/// The last two characters of the machine parts code hold the pose number; for example a code
	/// ending in 07 previews pose 7. A code ending in AL falls back to pose 1. int.Parse throws on
	/// any other non-numeric ending.
	/// </summary>
	public void getCurrentPose(){
		string _pn = _machineDesign._buildMachine._partsCode;
		string _pn2 = _pn.Substring (_pn.Length - 2);
		if (_pn2 != "AL") {
			setPoseInner (int.Parse (_pn2), false);
			_machinePoseNum = int.Parse (_pn2);
		} else {
			setPoseInner (1, false);
			_machinePoseNum = 1;
		}
	}

	/// <summary>
	/// setPose01 to setPose14 preview a pose and record it in _machinePoseNum for the next
	/// savePose.
	/// </summary>
	public void setPose01(){
		setPoseInner (1, true);
	}
	public void setPose02(){
		setPoseInner (2, true);
	}
	public void setPose03(){
		setPoseInner (3, true);
	}
	public void setPose04(){
		setPoseInner (4, true);
	}
	public void setPose05(){
		setPoseInner (5, true);
	}
	public void setPose06(){
		setPoseInner (6, true);
	}
	public void setPose07(){
		setPoseInner (7, true);
	}
	public void setPose08(){
		setPoseInner (8, true);
	}
	public void setPose09(){
		setPoseInner (9, true);
	}
	public void setPose10(){
		setPoseInner (10, true);
	}
	public void setPose11(){
		setPoseInner (11, true);
	}
	public void setPose12(){
		setPoseInner (12, true);
	}
	public void setPose13(){
		setPoseInner (13, true);
	}
	public void setPose14(){
		setPoseInner (14, true);
	}

	/// <summary>
	/// Does nothing while another pose sequence runs, so a rejected click records no pose;
	/// otherwise it plays the pose on layer 7.
	/// </summary>
	private void setPoseInner(int _spn, bool _isSave){

		if(!_runningPose){
			if (_isSave) {
				_machinePoseNum = _spn;
			}
			StartCoroutine (poseSet (7, _spn));
		}

	}

	public void savePose(){
		// "d2" pads to two digits, so pose 7 becomes 07.
		string _spn = _machinePoseNum.ToString ("d2");
		string _pn = _machineDesign._buildMachine._partsCode;
		string _pn2 = _pn.Substring (_pn.Length - 4);
		// A code ending in EDAL gets 01 plus the pose appended, for example …EDAL becomes
		// …EDAL0107. Any other code has its last two characters replaced, for example …0103
		// becomes …0107.
		if (_pn2 != "EDAL") {
			_pn = _pn.Substring (0, _pn.Length - 2) + _spn;
		} else {
			_pn = _pn + "01" + _spn;
		}
		// The new code goes to whichever unit is being built and to the machine builder, then the
		// Animator is reset if no sequence is running.
		if (commonVariables._asmCurrentBuildingIsMain) {
			playerParameter._partsCodeMain = _pn;
		} else {
			playerParameter._partsCodeSub = _pn;
		}
		_machineDesign._buildMachine._partsCode = _pn;
		if(!_runningPose)
			StartCoroutine (poseSet (0, 0));
	}

	/// <summary>
	/// Saves the last player machine, stores the target scene name in
	/// commonVariables._loadSceneName, and loads the scene named loading.
	/// </summary>
	public void moveMainmenu(){

		playerParameter.saveLastPlayerMachine ();

		commonVariables._loadSceneName = "mainMenu";
		UnityEngine.SceneManagement.SceneManager.LoadScene("loading");
	}

	/// <summary>
	/// Sound helpers used as button callbacks: select, confirm, cancel and design-complete effects.
	/// </summary>
	public void selectSE(){
		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_BUILDING_BUTTON_SELECT);
	}
	public void decideSE(){
		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_DIALOG_SELECT);
	}
	public void canselSE(){
		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_DIALOG_CANCEL);
	}
	public void decideLargeSE(){
		SoundManager.Instance.PlaySE(SoundDataBase.SoundSE.SE_DESIGN_DONE);
	}

}

/*
 * Drives the main menu scene. On load it restores the main machine's parts and colour, picks
 * description texts for the active language, shows stored stats, requests achievements, and runs
 * at most one grade-up or unlock popup before writing the player's grade and money line. While the
 * scene runs, Update keeps one coroutine alive that every ten seconds swaps the showcased machine
 * between the main and sub loadouts, explodes the old mesh and flags the builders to rebuild.
 * Hover handlers for the title, garage and settings menus share one set of description boxes and
 * labels, so each menu maps its buttons onto those slots differently. Other handlers open the
 * single-play panel, switch scenes through a loading scene, quit, or play menu sound effects.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class menuManageMain : MonoBehaviour {
    public static int _currentSelection;
    public static int _currentSelectionChild = 1;

    /// <summary>
    /// Written at the end of lvupAndSecretCheck, after any popup's four-second wait, and again by
    /// the debug data reset in Update.
    /// </summary>
    public UILabel _playerInfomationLabel;

    public UILabel _mydataTimepast;

    public UILabel _mydataBreak;

    public UILabel _mydataSpeed;

    /// <summary>
    /// One shared fade serves every popup in lvupAndSecretCheck. It plays forward to show and
    /// reverses after four seconds. The child object activated just before it decides which popup
    /// is seen.
    /// </summary>
    public TweenAlpha _lvWidgetTw;

    public GameObject _lvLvuObj;

    public GameObject _lvEarnGP;

    public GameObject _lvExrace;

    public GameObject _lvSecret01Obj;

    public GameObject _lvSecret02Obj;

    /// <summary>
    /// Needs at least seven entries: title buttons 01–06 use indices 0–5 and button 00 uses index
    /// 6.
    /// </summary>
    public GameObject[] _titleMenuCursors;

    /// <summary>
    /// Needs at least four entries, one for each garage button 00–03.
    /// </summary>
    public GameObject[] _garageMenuCursors;

    /// <summary>
    /// Needs at least four entries, one for each setting button 00–03.
    /// </summary>
    public GameObject[] _settingMenuCursors;

    public TweenAlpha _titleTweenAlpha;

    public UIButton _grandprixBtn;

    public TweenAlpha _singlePlayTw;

    public UILabel _singleTitleLabel;

    public UILabel _singleTitleUnder;

    public UILabel _singleRaceMachineName;

    public UILabel _singleRaceMachineWeight;

    /// <summary>
    /// Shared by all three menus and paired by index with _descriptionLabels. Title button 00 uses
    /// slot 6 and the other title buttons use slots 0–5. Garage and setting buttons use slots 1–4,
    /// so it needs at least seven entries.
    /// </summary>
    public GameObject[] _descriptionBoxes;

    public UILabel[] _descriptionLabels;

    /// <summary>
    /// Indexed directly by grade. Slot 0 is shown only in trial mode and grades 1–10 map to slots
    /// 1–10, so a grade outside 0–10 would throw when the label is built.
    /// </summary>
    private string[] _playerRankCodes = new string[11]
    {
    "TRIAL MODE",
    "01-Novice",
    "02-Fragment",
    "03-Breaker",
    "04-Painter",
    "05-Scluptor",
    "06-Artist",
    "07-Wizard",
    "08-Genius",
    "09-Iris",
    "BREAK ARTIST"
    };

    /// <summary>
    /// Each of the three subtitle arrays holds five entries indexed directly by config._language,
    /// so the load handlers need that value to stay in 0–4.
    /// </summary>
    private string[] _singleTitleUnderGpRaceTexts = new string[5]
    {
    "複数のレースからなるグランプリ。総合順位が３位以上でクリアとなる",
    "Grand Prix made up of several races. Win, place, or show to clear this mode.",
    "格蘭披治大賽是由數項競賽組成，只要獲得綜合排名前三名就能通過。",
    "格兰披治是由数项竞赛组成，只要获得综合排名前三名就能通过。",
    "복수의 레이스로 구성된 그랑프리입니다.  클리어하려면 종합 순위가 3위 이상이 되어야 합니다."
    };

    private string[] _singleTitleUnderRaceTexts = new string[5]
    {
    "手軽にレースをプレイしよう！ 3位以内にゴールすればクリアとなる",
    "Enter races at your leisure! Win, place, or show to clear this mode.",
    "隨時參加比賽吧！只要獲得排名前三名就能通過。",
    "随时参加比赛吧！只要获得排名前三名就能通过。",
    "가볍게 즐기는 레이스!  클리어하려면 3위 이내로 골인해야 합니다."
    };

    private string[] _singleTitleUnderTatkTexts = new string[5]
    {
    "好きなコースを選んでタイムアタック！ 機体を撃破するとボーナスタイムが獲得できます",
    "Choose your favorite course and take on Time Attack mode! Score extra bonus time by destroying other units.",
    "選擇你最喜歡的賽道進行時間挑戰賽吧！摧毀其他機甲可以獲得額外時間及分數。",
    "选择你最喜欢的赛道进行时间挑战赛吧！摧毁其他机甲可以获得额外时间及分数。",
    "원하는 코스의 타임어택 모드! 다른 유닛을 격파하면 보너스 타임을 획득할 수 있습니다."
    };

    /// <summary>
    /// All five language tables keep the same order. Texts 0–6 serve the title buttons, 6–9 the
    /// garage buttons and 10–13 the settings buttons.
    /// </summary>
    private string[] _descriptionTextsJP = new string[19]
    {
    "オンラインマルチプレイを行います。",
    "複数のレースで構成されるメインモードです。",
    "非公式の野良レースです。手軽に賞金を稼ぐならこちら。",
    "タイムアタックモードです。ブレイクアーツ最速を目指せ。",
    "マシンのカスタマイズや自分の情報を確認できます。",
    "ゲームの設定を行います。",
    "問答無用でゲームを終了します。",
    "マシンの作成を行います。",
    "様々なデータを確認します。",
    string.Empty,
    "グラフィックに関する設定を行います。重いと思ったらまずこちら。",
    "サウンドボリュームの設定を行います。",
    "ゲームパッドのキーコンフィグを行います。",
    "その他、ゲームに関する設定",
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty
    };

    private string[] _descriptionTextsEN = new string[19]
    {
    "Play online multiplayer mode.",
    "The main game mode, comprising multiple races.",
    "An unofficial, unauthorized race. A good place to make some quick prize money.",
    "Time Attack mode. Try to become the fastest artist in BreakArts.",
    "Here you can customize your machine and check your own information.",
    "Configure game settings.",
    "Simulation Shutdown Routine: Disconnect from Neo-Cerebral VR.",
    "Create your machine.",
    "Check various data.",
    string.Empty,
    "Configure graphics settings. If the game feels slow, try here.",
    "Configure sound and volume settings.",
    "ゲームパッドのキーコンフィグを行います。",
    "Other game-related settings.",
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty
    };

    private string[] _descriptionTextsCT = new string[19]
    {
    "多人線上模式。",
    "主要遊戲模式包含多種競賽。",
    "參加非官方、非正式的競賽，可快捷賺取獎金。",
    "時間挑戰賽模式。挑戰成為BreakArts中速度最快的機甲駕駛員。",
    "這裡可以自創獨特的機器人，以及查看個人資訊。",
    "配置遊戲設定。",
    "直接離開遊戲。",
    "創建個人機器人。",
    "檢查各種數據。",
    string.Empty,
    "圖形顯示設定，如果遊戲速度過慢，可以試著從這裡調整。",
    "調整聲音與音量設定。",
    "ゲームパッドのキーコンフィグを行います。",
    "其他遊戲相關設定。",
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty
    };

    private string[] _descriptionTextsCS = new string[19]
    {
    "多人在线模式。",
    "主要游戏模式，包括多人竞赛。",
    "参加非官方、非正式的竞赛，可快捷赚取奖金。",
    "时间挑战赛模式。 挑战成为BreakArts中速度最快的机甲驾驶员。",
    "自定个人的机体及检索个人信息。",
    "配置游戏设置。",
    "直接退出游戏。",
    "创造你的机甲。",
    "检查各种数据。",
    string.Empty,
    "配置图形设置。如果游戏时感觉很慢，可以试着从这里调整。",
    "配置声音和音量设置。",
    "ゲームパッドのキーコンフィグを行います。",
    "其他游戏相关设置。",
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty
    };

    private string[] _descriptionTextsKR = new string[19]
    {
    "온라인 멀티플레이 모드입니다.",
    "복수의 레이스로 구성된 메인 모드입니다.",
    "비공식 레이스입니다. 빠르게 상금을 벌기 위한 모드.",
    "브레이크아츠에서 가장 빠른 아티스트를 가리는 모드입니다.",
    "탑승할 머신의 커스터마이즈, 플레이어 정보등을 확인할 수 있습니다.",
    "게임 옵션을 설정합니다.",
    "즉시 게임을 종료합니다.",
    "탑승 기체를 제작합니다.",
    "여러가지 데이터를 확인할 수 있습니다.",
    string.Empty,
    "그래픽 관련 설정을 조정할 수 있습니다. 게임이 느린 것 같다면, 먼저 이곳을 체크해보세요.",
    "사운 볼륨을 설정합니다.",
    "ゲームパッドのキーコンフィグを行います。",
    "그외 게임에 관련된 설정을 조정합니다.",
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty
    };

    /// <summary>
    /// Points at one of the five language tables once refreshDescriptionTextData has matched a
    /// language. It is null before that, so the hover handlers depend on Start having run.
    /// </summary>
    private string[] _descriptionTexts;

    /// <summary>
    /// Guard so Update starts only one changeMachineMainSub at a time. The coroutine clears it as
    /// its last step.
    /// </summary>
    private bool _runningMachineChange;

    /// <summary>
    /// Says which loadout is on display. It drives the [MAIN]/[SUB] label in Update and is flipped
    /// by changeMachineMainSub.
    /// </summary>
    private bool _currentlyShowMain = true;

    public MeshExploder _exploder;

    public buildMachine _buildMachine;

    public machineBuildingData _buildData;

    public buildWeapon _buildLwep;

    public buildWeapon _buildRwep;

    public machineStatus _status;

    public UILabel _versionLabel;

    public GameObject _trialMes;

    public GameObject _loadingObj;

    public TweenAlpha _svPanel;

    /// <summary>
    /// Seeds the showcase builders with the main loadout so the first display matches
    /// _currentlyShowMain being true. The sub loadout appears only after the first ten-second
    /// toggle.
    /// </summary>
    private void Awake() {
        this._versionLabel.text = config._gameVersion;
        // Networking is set to offline, and the shared place and race status go back to zero on
        // every entry to this scene.
        PhotonNetwork.offlineMode = true;
        commonVariables._currentPlace = 0;
        commonVariables._cv_raceStatus = 0;
        this._buildMachine._partsCode = playerParameter._partsCodeMain;
        this._buildLwep._partsCode = playerParameter._wepLCodeMain;
        this._buildRwep._partsCode = playerParameter._wepRCodeMain;
        this._buildData._colorCode = playerParameter._colorMain;
        this._currentlyShowMain = true;
        SoundManager.Instance.PlayBGM(-1);
        forcefeedbackManage.stopVibration();
    }

    /// <summary>
    /// Descriptions are chosen first so hover handlers have text. The grade check runs as a
    /// coroutine because its popups wait four seconds before the info label is written.
    /// </summary>
    private void Start() {
        this.refreshDescriptionTextData();
        this.refreshMydata();
        this.checkAchieve();
        StartCoroutine(this.lvupAndSecretCheck());
    }

    /// <summary>
    /// Any language value outside 0–4 leaves the current array unchanged. That array is still null
    /// if no earlier call matched.
    /// </summary>
    public void refreshDescriptionTextData() {
        if (config._language == 0) {
            this._descriptionTexts = this._descriptionTextsJP;
        } else if (config._language == 1) {
            this._descriptionTexts = this._descriptionTextsEN;
        } else if (config._language == 2) {
            this._descriptionTexts = this._descriptionTextsCT;
        } else if (config._language == 3) {
            this._descriptionTexts = this._descriptionTextsCS;
        } else if (config._language == 4) {
            this._descriptionTexts = this._descriptionTextsKR;
        }
    }

    private void checkAchieve() {
        // The two counts come from checkPlayableClass with true and with false. Each is compared
        // with ==, so only an exact match requests an unlock, and the else-if allows at most one
        // of each pair per call.
        int _gpClasses = playerParameter.checkPlayableClass(true);
        int _allClasses = playerParameter.checkPlayableClass(false);
        if (_gpClasses == 27) {
            SteamAchievements.UnlockAchievement("ACHIEVEMENT_16");
        } else if (_gpClasses == 30) {
            SteamAchievements.UnlockAchievement("ACHIEVEMENT_18");
        }
        if (_allClasses == 108) {
            SteamAchievements.UnlockAchievement("ACHIEVEMENT_15");
        } else if (_allClasses == 120) {
            SteamAchievements.UnlockAchievement("ACHIEVEMENT_17");
        }
        bool achieved;
        bool _anyLocked = false;
        // Checks achievements 01–18. The "d2" format pads to two digits, e.g. i = 4 gives
        // "ACHIEVEMENT_04". A failed lookup counts as locked, so ACHIEVEMENT_20 is requested only
        // when all 18 report unlocked.
        for (int i = 1; i <= 18; i++) {
            if (SteamAchievements.GetAchievement("ACHIEVEMENT_" + i.ToString("d2"), out achieved)) {
                if (!achieved) {
                    _anyLocked = true;
                }
            } else {
                _anyLocked = true;
            }
        }
        if (!_anyLocked) {
            SteamAchievements.UnlockAchievement("ACHIEVEMENT_20");
        }
    }

    /// <summary>
    /// Shows at most one popup per scene load, chosen by the else-if chain in priority order:
    /// grade-up, the RGP notice, secret 01, secret 02, then the extra race. Each popup fades in,
    /// waits four seconds and fades out. Only then is the info label written and the grand prix
    /// lock checked.
    /// </summary>
    private IEnumerator lvupAndSecretCheck() {
        // Money needed to leave grade g is g³·3500 + round((g−1)³·3500). Grade 1 needs 3500 + 0 =
        // 3500; grade 2 needs 28000 + 3500 = 31500.
        int _tMoney = playerParameter._currentGrade* playerParameter._currentGrade* playerParameter._currentGrade* 3500 + Mathf.RoundToInt(Mathf.Pow(playerParameter._currentGrade - 1, 3f) * 3500f);
        // Promotes by a single grade per load even when the money covers several, and never past
        // grade 10.
        if (_tMoney <= playerParameter._currentMoney && playerParameter._currentGrade != 10) {
            playerParameter._currentGrade++;
            // Recomputed for the new grade so the percentage below shows progress toward the next
            // one. For example, a player promoted to grade 2 with 20000 sees 20000 / 31500 →
            // "63%".
            _tMoney = playerParameter._currentGrade* playerParameter._currentGrade* playerParameter._currentGrade* 3500 + Mathf.RoundToInt(Mathf.Pow(playerParameter._currentGrade - 1, 3f) * 3500f);
            this._lvWidgetTw.PlayForward();
            this._lvLvuObj.SetActive(true);
            yield return new WaitForSeconds(4f);
            this._lvWidgetTw.PlayReverse();
            if (playerParameter._currentGrade == 4) {
                SteamAchievements.UnlockAchievement("ACHIEVEMENT_04");
            } else if (playerParameter._currentGrade == 7) {
                SteamAchievements.UnlockAchievement("ACHIEVEMENT_05");
            } else if (playerParameter._currentGrade == 10) {
                SteamAchievements.UnlockAchievement("ACHIEVEMENT_06");
            }
        } else if (playerParameter._currentGrade > 1 && SaveData.GetInt("RGP", 0) == 0) {
            if (config._isGameSaving) {
                SaveData.SetInt("RGP", 1);
            }
            this._lvWidgetTw.PlayForward();
            this._lvEarnGP.SetActive(true);
            yield return new WaitForSeconds(4f);
            this._lvWidgetTw.PlayReverse();
        } else if (SaveData.GetInt("secret01", 0) == 0 && playerParameter.checkSecretParts01()) {
            this._lvWidgetTw.PlayForward();
            this._lvSecret01Obj.SetActive(true);
            yield return new WaitForSeconds(4f);
            this._lvWidgetTw.PlayReverse();
        } else if (SaveData.GetInt("secret02", 0) == 0 && playerParameter.checkSecretParts02()) {
            this._lvWidgetTw.PlayForward();
            this._lvSecret02Obj.SetActive(true);
            yield return new WaitForSeconds(4f);
            this._lvWidgetTw.PlayReverse();
        } else if (SaveData.GetInt("exrace", 0) == 0 && playerParameter.checkExrace()) {
            this._lvWidgetTw.PlayForward();
            this._lvExrace.SetActive(true);
            yield return new WaitForSeconds(4f);
            this._lvWidgetTw.PlayReverse();
        }
        // Money is cast to float before dividing, so 15750 of 31500 gives 50 rather than the
        // integer result 0.
        float _ngp = (float)playerParameter._currentMoney / _tMoney * 100f;
        if (!config._trialMode) {
            this._playerInfomationLabel.text = "[ARTIST GRADE] " + this._playerRankCodes[playerParameter._currentGrade] + "   [CAPITAL] $" + playerParameter._currentMoney + " ( " + _ngp.ToString("f0") + "% )";
        } else {
            // Trial mode always shows slot 0 and hides the capital amount.
            this._playerInfomationLabel.text = "[ARTIST GRADE] " + this._playerRankCodes[0] + "   [CAPITAL] $-----";
        }
        // The grand prix button is locked at grade 1 unless debug mode is on. Nothing in this
        // class enables it again.
        if (playerParameter._currentGrade == 1 && !config._usingDebug) {
            this._grandprixBtn.isEnabled = false;
        }
    }

    private void Update() {
        // Restarts the showcase cycle whenever the previous coroutine has finished, giving roughly
        // one swap attempt every ten seconds.
        if (!this._runningMachineChange) {
            this._runningMachineChange = true;
            StartCoroutine(this.changeMachineMainSub());
        }
        // The name label is rebuilt every frame, so it follows the flag as soon as the coroutine
        // or the currentlyShowed handlers change it.
        if (this._currentlyShowMain) {
            this._singleRaceMachineName.text = "[MAIN] " + playerParameter._machineNameMain;
        } else {
            this._singleRaceMachineName.text = "[SUB] " + playerParameter._machineNameSub;
        }
        // The parentheses force numeric addition of the body weight and both weapon weights before
        // concatenation. Without them each value would be appended as separate text.
        this._singleRaceMachineWeight.text = "WEIGHT " + (this._status._currentWeight + playerParameter._wWeightL + playerParameter._wWeightR);
        // The loading indicator shows only while controls are frozen and the panel's alpha has
        // fully reached 1.
        if (commonVariables._fleezeControl > 0 && this._svPanel.value >= 1f) {
            this._loadingObj.SetActive(true);
        } else {
            this._loadingObj.SetActive(false);
        }
        if (config._usingDebug) {
            // F4 must be the key just pressed while LeftControl is already held down.
            if (Input.GetKeyDown(KeyCode.F4) && Input.GetKey(KeyCode.LeftControl)) {
                playerParameter.deletePlayerData();
                // The percentage is written as a fixed 0% after the reset instead of being
                // recomputed.
                this._playerInfomationLabel.text = "[ARTIST GRADE] " + this._playerRankCodes[playerParameter._currentGrade] + "   [CAPITAL] $" + playerParameter._currentMoney + " (0%)";
            }
            if (Input.GetKeyDown(KeyCode.F1)) {
                playerParameter._currentRating += 100;
                Debug.Log("Set Rating: " + playerParameter._currentRating);
            }
            if (Input.GetKeyDown(KeyCode.F2)) {
                playerParameter._currentRating -= 100;
                Debug.Log("Set Rating: " + playerParameter._currentRating);
            }
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.F9)) {
                config._alwaysSpVoice = true;
            }
        }
    }

    /// <summary>
    /// Waits ten seconds, then toggles only if controls are not frozen and no loading screen is
    /// showing. Otherwise it ends without changes, and Update starts a fresh ten-second wait on the
    /// next frame.
    /// </summary>
    private IEnumerator changeMachineMainSub() {
        yield return new WaitForSeconds(10f);
        if (commonVariables._fleezeControl <= 0 && !commonVariables._isShowLoading) {
            this._currentlyShowMain = !this._currentlyShowMain;
            // Body, colour and both weapon codes are all assigned from the newly selected loadout
            // before the rebuild flags are raised below.
            if (this._currentlyShowMain) {
                this._buildMachine._partsCode = playerParameter._partsCodeMain;
                this._buildData._colorCode = playerParameter._colorMain;
                this._buildLwep._partsCode = playerParameter._wepLCodeMain;
                this._buildRwep._partsCode = playerParameter._wepRCodeMain;
            } else {
                this._buildMachine._partsCode = playerParameter._partsCodeSub;
                this._buildData._colorCode = playerParameter._colorSub;
                this._buildLwep._partsCode = playerParameter._wepLCodeSub;
                this._buildRwep._partsCode = playerParameter._wepRCodeSub;
            }
            // Explodes the currently shown mesh, then raises each builder's rebuild flag.
            this._exploder.Explode(null);
            this._buildMachine._rebuildSw = true;
            this._buildLwep._rebuildSw = true;
            this._buildRwep._rebuildSw = true;
            // Always-repaint stays on while the freeze count is above zero, plus one further
            // second once it drops back.
            commonVariables._alwaysRepaintMode = true;
            while (commonVariables._fleezeControl > 0) {
                yield return null;
            }
            yield return new WaitForSeconds(1f);
            commonVariables._alwaysRepaintMode = false;
        }
        // Cleared on both the toggle and skip paths so Update can schedule the next cycle.
        this._runningMachineChange = false;
    }

    /// <summary>
    /// Only sets the flag; the builders keep their current codes. The next cycle flips from this
    /// value, so after currentlyShowedSub the following toggle loads the main loadout.
    /// </summary>
    public void currentlyShowedMain() {
        this._currentlyShowMain = true;
    }

    public void currentlyShowedSub() {
        this._currentlyShowMain = false;
    }

    /// <summary>
    /// Title button 00 uses cursor, label and box slot 6 with text 0; buttons 01–06 use slot n−1
    /// with text n. Every hover clears all cursors first so only one stays lit.
    /// </summary>
    public void titleBtn00over() {
        this.resetTitleCursor();
        this._titleMenuCursors[6].SetActive(true);
        this._descriptionLabels[6].text = this._descriptionTexts[0];
        this._descriptionBoxes[6].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    /// <summary>
    /// Each out handler hides every cursor but only its own description box.
    /// </summary>
    public void titleBtn00out() {
        this.resetTitleCursor();
        this._descriptionBoxes[6].SetActive(false);
    }

    public void titleBtn01over() {
        this.resetTitleCursor();
        this._titleMenuCursors[0].SetActive(true);
        this._descriptionLabels[0].text = this._descriptionTexts[1];
        this._descriptionBoxes[0].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void titleBtn01out() {
        this.resetTitleCursor();
        this._descriptionBoxes[0].SetActive(false);
    }

    public void titleBtn02over() {
        this.resetTitleCursor();
        this._titleMenuCursors[1].SetActive(true);
        this._descriptionLabels[1].text = this._descriptionTexts[2];
        this._descriptionBoxes[1].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void titleBtn02out() {
        this.resetTitleCursor();
        this._descriptionBoxes[1].SetActive(false);
    }

    public void titleBtn03over() {
        this.resetTitleCursor();
        this._titleMenuCursors[2].SetActive(true);
        this._descriptionLabels[2].text = this._descriptionTexts[3];
        this._descriptionBoxes[2].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void titleBtn03out() {
        this.resetTitleCursor();
        this._descriptionBoxes[2].SetActive(false);
    }

    public void titleBtn04over() {
        this.resetTitleCursor();
        this._titleMenuCursors[3].SetActive(true);
        this._descriptionLabels[3].text = this._descriptionTexts[4];
        this._descriptionBoxes[3].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void titleBtn04out() {
        this.resetTitleCursor();
        this._descriptionBoxes[3].SetActive(false);
    }

    public void titleBtn05over() {
        this.resetTitleCursor();
        this._titleMenuCursors[4].SetActive(true);
        this._descriptionLabels[4].text = this._descriptionTexts[5];
        this._descriptionBoxes[4].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void titleBtn05out() {
        this.resetTitleCursor();
        this._descriptionBoxes[4].SetActive(false);
    }

    public void titleBtn06over() {
        this.resetTitleCursor();
        this._titleMenuCursors[5].SetActive(true);
        this._descriptionLabels[5].text = this._descriptionTexts[6];
        this._descriptionBoxes[5].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void titleBtn06out() {
        this.resetTitleCursor();
        this._descriptionBoxes[5].SetActive(false);
    }

    private void resetTitleCursor() {
        for (int i = 0; i < this._titleMenuCursors.Length; i++) {
            this._titleMenuCursors[i].SetActive(false);
        }
    }

    /// <summary>
    /// Garage buttons 00–03 use cursor n, label and box n+1, and texts 6–9.
    /// </summary>
    public void garageBtn00over() {
        this.resetGarageCursor();
        this._garageMenuCursors[0].SetActive(true);
        this._descriptionLabels[1].text = this._descriptionTexts[6];
        this._descriptionBoxes[1].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void garageBtn00out() {
        this.resetGarageCursor();
        this._descriptionBoxes[1].SetActive(false);
    }

    public void garageBtn01over() {
        this.resetGarageCursor();
        this._garageMenuCursors[1].SetActive(true);
        this._descriptionLabels[2].text = this._descriptionTexts[7];
        this._descriptionBoxes[2].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void garageBtn01out() {
        this.resetGarageCursor();
        this._descriptionBoxes[2].SetActive(false);
    }

    public void garageBtn02over() {
        this.resetGarageCursor();
        this._garageMenuCursors[2].SetActive(true);
        this._descriptionLabels[3].text = this._descriptionTexts[8];
        this._descriptionBoxes[3].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void garageBtn02out() {
        this.resetGarageCursor();
        this._descriptionBoxes[3].SetActive(false);
    }

    public void garageBtn03over() {
        this.resetGarageCursor();
        this._garageMenuCursors[3].SetActive(true);
        this._descriptionLabels[4].text = this._descriptionTexts[9];
        this._descriptionBoxes[4].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void garageBtn03out() {
        this.resetGarageCursor();
        this._descriptionBoxes[4].SetActive(false);
    }

    private void resetGarageCursor() {
        for (int i = 0; i < this._garageMenuCursors.Length; i++) {
            this._garageMenuCursors[i].SetActive(false);
        }
    }

    /// <summary>
    /// Setting buttons 00–03 use cursor n, label and box n+1, and texts 10–13.
    /// </summary>
    public void settingBtn00over() {
        this.resetSettingCursor();
        this._settingMenuCursors[0].SetActive(true);
        this._descriptionLabels[1].text = this._descriptionTexts[10];
        this._descriptionBoxes[1].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void settingBtn00out() {
        this.resetSettingCursor();
        this._descriptionBoxes[1].SetActive(false);
    }

    public void settingBtn01over() {
        this.resetSettingCursor();
        this._settingMenuCursors[1].SetActive(true);
        this._descriptionLabels[2].text = this._descriptionTexts[11];
        this._descriptionBoxes[2].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void settingBtn01out() {
        this.resetSettingCursor();
        this._descriptionBoxes[2].SetActive(false);
    }

    public void settingBtn02over() {
        this.resetSettingCursor();
        this._settingMenuCursors[2].SetActive(true);
        this._descriptionLabels[3].text = this._descriptionTexts[12];
        this._descriptionBoxes[3].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void settingBtn02out() {
        this.resetSettingCursor();
        this._descriptionBoxes[3].SetActive(false);
    }

    public void settingBtn03over() {
        this.resetSettingCursor();
        this._settingMenuCursors[3].SetActive(true);
        this._descriptionLabels[4].text = this._descriptionTexts[13];
        this._descriptionBoxes[4].SetActive(true);
        SoundManager.Instance.PlaySE(3);
    }

    public void settingBtn03out() {
        this.resetSettingCursor();
        this._descriptionBoxes[4].SetActive(false);
    }

    private void resetSettingCursor() {
        for (int i = 0; i < this._settingMenuCursors.Length; i++) {
            this._settingMenuCursors[i].SetActive(false);
        }
    }

    /// <summary>
    /// Fades the title out and the single-play panel in, then fills the title and subtitle.
    /// config._language indexes the five-entry subtitle array directly.
    /// </summary>
    public void loadSingleTatk() {
        this._titleTweenAlpha.PlayForward();
        this._singlePlayTw.PlayForward();
        this._singleTitleLabel.text = "TIME ATTACK MODE";
        this._singleTitleUnder.text = this._singleTitleUnderTatkTexts[config._language];
        SoundManager.Instance.PlaySE(0);
    }

    public void loadSingleRaceGp() {
        this._titleTweenAlpha.PlayForward();
        this._singlePlayTw.PlayForward();
        this._singleTitleLabel.text = "BREAKARTS GRAND PRIX";
        this._singleTitleUnder.text = this._singleTitleUnderGpRaceTexts[config._language];
        SoundManager.Instance.PlaySE(0);
    }

    public void loadSingleRaceUr() {
        this._titleTweenAlpha.PlayForward();
        this._singlePlayTw.PlayForward();
        this._singleTitleLabel.text = "QUICK RACE MODE";
        this._singleTitleUnder.text = this._singleTitleUnderRaceTexts[config._language];
        SoundManager.Instance.PlaySE(0);
    }

    /// <summary>
    /// Reverses only the title fade and leaves _singlePlayTw as it was.
    /// </summary>
    public void closeSingleMenu() {
        this._titleTweenAlpha.PlayReverse();
        SoundManager.Instance.PlaySE(2);
    }

    /// <summary>
    /// loadAcvData runs first so the three fields are current. "f0" rounds to a whole number, e.g.
    /// 123.6 shows as 124, and the time gains an m suffix.
    /// </summary>
    private void refreshMydata() {
        playerParameter.loadAcvData();
        this._mydataBreak.text = playerParameter._acvBreakCount.ToString();
        this._mydataSpeed.text = playerParameter._acvMaxSpeed.ToString("f0");
        this._mydataTimepast.text = playerParameter._acvDesignPastTime.ToString("f0") + "m";
    }

    public void trialMesClose() {
        this._trialMes.SetActive(false);
    }

    /// <summary>
    /// Opens a fixed external page through Application.OpenURL.
    /// </summary>
    public void trialJumpGoodspage() {
        Application.OpenURL("https://goods-shop.example/");
    }

    /// <summary>
    /// Stores the destination in commonVariables._loadSceneName, then opens the intermediate
    /// "loading" scene. onlineMultiPlay follows the same two steps.
    /// </summary>
    public void garageMvDesign() {
        SoundManager.Instance.PlaySE(1);
        commonVariables._loadSceneName = "machineBuilder";
        UnityEngine.SceneManagement.SceneManager.LoadScene("loading");
    }

    public void onlineMultiPlay() {
        SoundManager.Instance.PlaySE(1);
        commonVariables._loadSceneName = "omLobby";
        UnityEngine.SceneManagement.SceneManager.LoadScene("loading");
    }

    /// <summary>
    /// Application.Quit has no effect inside the Unity editor.
    /// </summary>
    public void endGame() {
        Application.Quit();
    }

    /// <summary>
    /// These sound indices match the handlers above: 3 for hover, 0 for decide, 2 for cancel and 1
    /// for a large decide.
    /// </summary>
    public void selectSE() {
        SoundManager.Instance.PlaySE(3);
    }

    public void decideSE() {
        SoundManager.Instance.PlaySE(0);
    }

    public void canselSE() {
        SoundManager.Instance.PlaySE(2);
    }

    public void decideLargeSE() {
        SoundManager.Instance.PlaySE(1);
    }
}

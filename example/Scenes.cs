// The scenes, built in code as the Unity editor would hold them: main menu, machine builder,
// the six race courses and the loading scene.
using UnityEngine;

/// <summary>
/// Builds each scene's objects in code and registers the builders with Host by name; every race
/// course is the same ring, differing only in its checkpoint count.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Radius of the ring's centre line: cruise points and checkpoints sit on it, the deceleration
	/// band sits 70 to either side, the walls 145 to either side and the start lanes 8 to either
	/// side.
	/// </summary>
	public const float courseRadius = 300f;
	public const int cruisePoints = 24;

	public static void register () {
		Host.registerScene("loading", () => Build.obj("loading").AddComponent<loadingScene>());
		Host.registerScene("mainMenu", mainMenu);
		Host.registerScene("machineBuilder", machineBuilder);
		for (int c = 1; c <= 6; c++) {
			// The loop variable is copied on each pass so each lambda keeps its own course;
			// capturing c itself would give every race scene the value 7 that ends the loop.
			int course = c;
			Host.registerScene("raceC0" + c, () => race(course));
		}
	}

	/// <summary>
	/// Gives a point on the ring in the XZ plane at height y; for example, angle 0 gives (radius,
	/// y, 0) and angle pi/2 gives (0, y, radius).
	/// </summary>
	static Vector3 onCourse (float angle, float radius, float y) {
		return new Vector3(radius * (float)System.Math.Cos(angle), y, radius * (float)System.Math.Sin(angle));
	}
	/// <summary>
	/// Faces along the tangent (-sin, 0, cos), the direction in which the angle grows, which is the
	/// order the checkpoints are laid out in; at angle 0 it looks along +Z.
	/// </summary>
	static Quaternion alongCourse (float angle) {
		return Quaternion.LookRotation(new Vector3(-(float)System.Math.Sin(angle), 0f, (float)System.Math.Cos(angle)));
	}

	// a closed ring course: cruise points, checkpoints (the last on the start line), deceleration
	// area on both sides, start grid, podium, camera, HUD and tutorial
	static void race (int course) {
		const float tau = 2f * (float)System.Math.PI;
		// A sphere of radius 99998 centred 100000 down has its top at y = -2, which makes a nearly
		// flat ground under the course; the course itself runs at y = 3.
		GameObject ground = Build.at("ground", new Vector3(0f, -100000f, 0f));
		Build.sphere(ground, 99998f, false, Prefabs.groundLayer);

		// The points are tagged and parented here so the container's Awake takes these children,
		// in creation order, as its cruise targets.
		GameObject cruise = Build.obj("cruiseTargets");
		cruise.tag = "cruiseTargets";
		cruise.AddComponent<autoCruiseTargetsContainer>();
		for (int i = 0; i < cruisePoints; i++) {
			Build.at("cruisePoint" + i, onCourse(tau * i / cruisePoints, courseRadius, 3f), cruise.transform);
		}
		// Checkpoint k sits at angle tau*k/chk, so the last one lands on angle 0, the start line;
		// with 4 checkpoints they sit at 90, 180, 270 and 360 degrees.
		int chk = int.Parse(singleData._courseData[course, 1]);
		for (int k = 1; k <= chk; k++) {
			Build.sphere(Build.at("chkPoint" + k, onCourse(tau * k / chk, courseRadius, 3f)), 70f, true, Prefabs.chkPointLayer);
		}
		// Two bands of 36 spheres, one every 10 degrees with radius 45, overlap because their
		// centres are about 65 apart outside and 40 inside. Their tops reach y = -5, within the 50
		// unit downward ray attitudeControl casts. A machine on the centre line is 70 from them
		// and misses; one more than about 25 off the line hits.
		for (int i = 0; i < 36; i++) {
			float a = tau * i / 36;
			Build.sphere(Build.at("gndOutOuter" + i, onCourse(a, courseRadius + 70f, -50f)), 45f, false, Prefabs.gndOutLayer);
			Build.sphere(Build.at("gndOutInner" + i, onCourse(a, courseRadius - 70f, -50f)), 45f, false, Prefabs.gndOutLayer);
		}

		// walls on the wall layer along both edges, beyond the deceleration area
		for (int i = 0; i < 60; i++) {
			float a = tau * i / 60;
			// The walls begin at radius 415 outside (445 - 30) and 185 inside (155 + 30), exactly
			// where the deceleration band ends (370 + 45 and 230 - 45).
			Build.sphere(Build.at("wallOuter" + i, onCourse(a, courseRadius + 145f, 3f)), 30f, false, Prefabs.wallLayer);
			Build.sphere(Build.at("wallInner" + i, onCourse(a, courseRadius - 145f, 3f)), 30f, false, Prefabs.wallLayer);
		}

		GameObject sys = Build.obj("racingSystem");
		racingSystem rs = sys.AddComponent<racingSystem>();
		// Build.fill is not run over this object, so the scene references it gets are the ones
		// assigned below.
		rs._photonView = sys.AddComponent<PhotonView>();
		// The grid is four rows of two: row s/2 stands 0.06 + 0.04*row radians behind the start
		// line, with even slots on the inner lane (292) and odd slots on the outer lane (308); for
		// example, slot 5 is row 2, 0.14 radians back, at radius 308, and each slot faces along
		// the course toward the line.
		for (int s = 0; s < 8; s++) {
			float a = -(0.06f + 0.04f * (s / 2));
			GameObject p = Build.at("startPosition" + s, onCourse(a, courseRadius + (s % 2 == 0 ? -8f : 8f), 3f));
			p.transform.rotation = alongCourse(a);
			rs._startPositions[s] = p;
		}
		rs._wpBase = Build.at("podium", new Vector3(0f, 2f, 0f));
		rs._wpBase.SetActive(false);
		rs._resultRanks = Build.obj("resultRanks");
		rs._resultPlayerNames = new UILabel[3];
		for (int i = 0; i < 3; i++) {
			// First place stands at x = 0, second at -10 and third at +10, one unit above the
			// podium base at the ring's centre.
			rs._wpPos[i] = Build.at("podiumPos" + (i + 1), new Vector3(i == 0 ? 0f : (i == 1 ? -10f : 10f), 3f, 0f)).transform;
			rs._resultPlayerNames[i] = Build.label("resultName" + (i + 1), rs._resultRanks.transform);
		}
		rs._debugObj = Build.obj("debug", null, false);
		rs._dbgText = Build.label("dbgText", rs._debugObj.transform);

		// The camera sits 60 back from the start line in -Z, just behind the last grid row, which
		// reaches about 55 back (300 times sin 0.18).
		GameObject cam = Build.at("Main Camera", new Vector3(courseRadius, 30f, -60f));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		racingUI hud = Build.obj("hud").AddComponent<racingUI>();
		hud._countLabel = Build.label("countLabel", hud.transform);
		hud._mesLabel = Build.label("mesLabel", hud.transform);
		hud._moreInfo = Build.obj("moreInfo", hud.transform, false);
		hud._moreInfo.AddComponent<moreInfomationAstUI>();
		// Fill runs after the labels and the info panel are set, so it only fills the HUD
		// references that are still null, searching the tree under hud.
		Build.fill(hud.gameObject);

		racingTutorial tut = Build.obj("tutorial").AddComponent<racingTutorial>();
		tut._tutorialRoot = Build.obj("tutorialRoot", tut.transform, false);
		tut._titleLabel = Build.label("tutorialTitle", tut._tutorialRoot.transform);
		tut._detailLabel = Build.label("tutorialDetail", tut._tutorialRoot.transform);
		tut._movRoot = Build.obj("movRoot", tut._tutorialRoot.transform, false);
		tut._movPlace = Build.obj("movPlace", tut._movRoot.transform).AddComponent<UITexture>();
		// There are eleven slots but only nine movies; fill never creates a MovieTexture, so the
		// last two stay null.
		tut._movTex = new MovieTexture[11];
		for (int i = 0; i < 9; i++) {
			tut._movTex[i] = new MovieTexture();
			tut._movTex[i].name = "tutorialMovie" + (i + 1);
		}
		tut._confirmHelp = new GameObject[] { Build.obj("confirmHelp", tut.transform, false), Build.obj("helpLater", tut.transform, false) };
		Build.label("confirmLabel", tut._confirmHelp[0].transform, "Show the racing tutorial?");
		Build.label("laterLabel", tut._confirmHelp[1].transform, "The tutorial is in the pause menu");
		tut._poseMenu = Build.obj("pauseMenu", tut.transform, false);
		Build.fill(tut.gameObject);
	}

	static void mainMenu () {
		GameObject g = Build.obj("menu");
		menuManageMain m = g.AddComponent<menuManageMain>();
		m._titleMenuCursors = objs("titleCursor", 7, g.transform);
		m._garageMenuCursors = objs("garageCursor", 4, g.transform);
		m._settingMenuCursors = objs("settingCursor", 4, g.transform);
		m._descriptionBoxes = objs("descriptionBox", 7, g.transform);
		m._descriptionLabels = new UILabel[7];
		for (int i = 0; i < 7; i++) m._descriptionLabels[i] = Build.label("descriptionLabel" + i, m._descriptionBoxes[i].transform);
		m._svPanel = Build.obj("singlePanel", g.transform).AddComponent<TweenAlpha>();
		m._svPanel.value = 1f;
		m._trialMes = Build.obj("trialMes", g.transform);
		Build.label("trialLabel", m._trialMes.transform, "TRIAL VERSION");
		m._titleTweenAlpha = Build.obj("titlePanel", g.transform).AddComponent<TweenAlpha>();
		m._singlePlayTw = Build.obj("singlePlayPanel", g.transform).AddComponent<TweenAlpha>();
		m._lvWidgetTw = Build.obj("lvWidget", g.transform).AddComponent<TweenAlpha>();
		// The grand prix button sends loadSingleRaceGp to the menu script on click, and the click
		// command refuses this while the button is disabled.
		m._grandprixBtn = button("grandprixBtn", g.transform, m, "loadSingleRaceGp");
		m._loadingObj = Build.obj("loadingObj", g.transform, false);
		Build.label("loadingLabel", m._loadingObj.transform, "NOW LOADING");

		// The preview is a separate root, so fill(g) below neither visits its scripts nor picks
		// components from it; the menu gets them only through these assignments.
		GameObject preview = Build.obj("preview");
		m._buildMachine = preview.AddComponent<buildMachine>();
		m._buildData = preview.AddComponent<machineBuildingData>();
		m._status = preview.AddComponent<machineStatus>();
		m._exploder = preview.AddComponent<MeshExploder>();
		m._buildLwep = Build.obj("previewWepL", preview.transform).AddComponent<buildWeapon>();
		m._buildRwep = Build.obj("previewWepR", preview.transform).AddComponent<buildWeapon>();
		Build.fill(g);
	}

	// a button that calls the script's methods on click
	static UIButton button (string name, Transform parent, MonoBehaviour target, params string[] methods) {
		UIButton b = Build.obj(name, parent).AddComponent<UIButton>();
		foreach (string m in methods) b.onClick.Add(new EventDelegate(target, m));
		return b;
	}

	/// <summary>
	/// Makes n hidden children named name0 up to name(n-1).
	/// </summary>
	static GameObject[] objs (string name, int n, Transform parent) {
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++) a[i] = Build.obj(name + i, parent, false);
		return a;
	}

	static void machineBuilder () {
		GameObject g = Build.obj("builder");
		machineBuilderUI b = g.AddComponent<machineBuilderUI>();
		// the scene holds an alert flag for each of the fourteen alert texts
		b._alertList = new bool[14];

		// The machine is a root of its own beside the builder, so the closing fill(g) fills only
		// the builder's tree; the design and the builder are linked to each other both ways here.
		GameObject machine = Build.obj("machine");
		machineDesign d = machine.AddComponent<machineDesign>();
		d._buildMachine = machine.AddComponent<buildMachine>();
		d._buildData = machine.AddComponent<machineBuildingData>();
		d._buildWepL = Build.obj("wepL", machine.transform).AddComponent<buildWeapon>();
		d._buildWepR = Build.obj("wepR", machine.transform).AddComponent<buildWeapon>();
		d._emitterNum = 1;
		b._machineDesign = d;
		d._builderUI = b;
		b._status = machine.AddComponent<machineStatus>();
		b._bData = d._buildData;
		b._exploder = machine.AddComponent<MeshExploder>();
		b._myAnim = machine.AddComponent<Animator>();

		b._vanishUI = Build.obj("ui", g.transform);
		b._underHelpLabel = Build.label("underHelp", g.transform);
		b._alertLabel = Build.label("alert", b._vanishUI.transform);
		b._machineName = Build.label("machineName", b._vanishUI.transform);
		b._currentlyModulesNumber = Build.label("modules", b._vanishUI.transform);
		b._machineStatus = Build.obj("machineStatusPanel", b._vanishUI.transform);
		b._weaponStatus = Build.obj("weaponStatusPanel", b._vanishUI.transform, false);
		for (int i = 0; i < 21; i++) {
			b._machineStatusLabels[i] = Build.label("machineStatus" + i, b._machineStatus.transform);
			b._machineStatusBars[i] = Build.obj("machineBar" + i, b._machineStatus.transform).AddComponent<UISprite>();
			b._weaponStatusLabels[i] = Build.label("weaponStatus" + i, b._weaponStatus.transform);
			b._weaponStatusBars[i] = Build.obj("weaponBar" + i, b._weaponStatus.transform).AddComponent<UISprite>();
		}
		// the exits go back to the base; leaving for the menu saves the machine
		b._mDesignExitBtn = button("machineDesignExit", b._vanishUI.transform, b, "backMain", "currentlyBase");
		b._wDesignExitBtn = button("weaponDesignExit", b._vanishUI.transform, b, "backMain", "currentlyBase");
		// The test play button gets an empty click list, and the save button sends moveMainmenu.
		b._alertLockBtns = new UIButton[] { button("testPlayBtn", b._vanishUI.transform, b), button("saveBtn", b._vanishUI.transform, b, "moveMainmenu") };
		b._mainSubIcons = new GameObject[] { Build.obj("mainIcon", g.transform), Build.obj("subIcon", g.transform, false) };
		b._currentAnimEnabledMarker = objs("animMarker", 6, g.transform);

		b._helpBox = Build.obj("helpBox", b._vanishUI.transform, false);
		b._helpLabel = Build.label("help", b._helpBox.transform);
		b._helpPanel = Build.obj("helpPanel", g.transform, false);
		b._cameraSettingPanel = Build.obj("cameraSettings", g.transform, false);
		b._camSettingBgLabel = Build.label("camBg", b._cameraSettingPanel.transform);
		b._camSettingDofModeLabel = Build.label("camDofMode", b._cameraSettingPanel.transform);
		b._camSettingDofDistLabel = Build.label("camDofDist", b._cameraSettingPanel.transform);
		b._camSettingLightLabel = Build.label("camLight", b._cameraSettingPanel.transform);
		b._machineNameInput = Build.obj("nameInput", b._vanishUI.transform, false);
		b._machineNameInputLabel = Build.label("nameInputLabel", b._machineNameInput.transform);
		b._wepNameInput = Build.obj("wepNameInput", b._vanishUI.transform, false);
		b._wepNameInputLabel = Build.label("wepNameInputLabel", b._wepNameInput.transform);
		b._dbgPartsCode = Build.obj("dbgPartsCode", g.transform, false);
		b._dbgPartsCodeLabel = Build.label("dbgPartsCodeLabel", b._dbgPartsCode.transform);
		b._loadingObj = Build.obj("loadingObj", g.transform, false);
		b._currentConditionObj = Build.obj("animationCheck", g.transform, false);
		// The camera is also a separate root, so the builder reaches it and its depth of field
		// only through these two fields.
		GameObject cam = Build.obj("Main Camera");
		cam.tag = "MainCamera";
		b._mainCam = cam.AddComponent<Camera>();
		b._dof = cam.AddComponent<UnityStandardAssets.CinematicEffects.DepthOfField>();
		Build.fill(g);
	}
}

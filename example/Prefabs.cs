// The prefabs the scripts load with Resources.Load, built in code as the Unity editor would hold them.
using UnityEngine;

public static class Prefabs
{
	/// <summary>
	/// Layer numbers for the machine and bullet parts; masks are built from them as 1 &lt;&lt;
	/// layer, so groundLayer 10 gives 1024 and trapLayer 18 gives 262144.
	/// </summary>
	public const int machineLayer = 8, groundLayer = 10, gndOutLayer = 11, chkPointLayer = 12, wallLayer = 14, trapLayer = 18;

	public static void register () {
		// The GameObject this call returns is handed to every bullet below as _bombEffectObj, so
		// all bullets share that one object.
		GameObject bomb = Host.registerPrefab("effects/bomb", bombEffect);
		string[] sizes = { "01", "02", "03", "04" };
		for (int i = 0; i < 4; i++) {
			// Radius by size: i = 0 to 3 gives 1, 1.5, 2 and 2.5. s is declared inside the loop,
			// so each lambda keeps its own value.
			float s = 1f + i * 0.5f;
			Host.registerPrefab("models/bullets/bullet" + sizes[i], () => bullet("bullet", s, 0, bomb));
			Host.registerPrefab("models/bullets/bullet" + sizes[i] + "_trap", () => bullet("trap", s, trapLayer, bomb));
		}
		// Blades take their radius directly, 2 and 3, rather than from the size table.
		Host.registerPrefab("models/bullets/bullet01_blade", () => bullet("blade", 2f, 0, bomb));
		Host.registerPrefab("models/bullets/bullet02_blade", () => bullet("blade", 3f, 0, bomb));
		Host.registerPrefab("models/bullets/blade01_bomb", () => new GameObject("blade01_bomb"));
		Host.registerPrefab("effects/wepFlash", () => new GameObject("wepFlash"));
		Host.registerPrefab("models/bullets/assist_cannon", () => assistShot("assist_cannon", false));
		Host.registerPrefab("models/bullets/assist_selfdestruct", () => assistShot("assist_selfdestruct", true));
		Host.registerPrefab("Player3", player3);
		// the sound clips SoundManager loads: blank placeholders, nothing is heard
		sound("bgm_menu");
		// Padding to two digits means i = 5 registers se05, voice0_05, voice_sp_05 and
		// bgm_course05, which are the names SoundManager builds; only numbers 00 to 19 exist.
		for (int i = 0; i < 20; i++) {
			foreach (string s in new[] { "se", "voice0_", "voice_sp_", "bgm_course" }) sound(s + i.ToString("d2"));
		}
	}

	/// <summary>
	/// Each clip is stored under "sounds/" plus its name, the same prefix SoundManager.clip puts
	/// before the name it loads.
	/// </summary>
	static void sound (string name) {
		AudioClip c = new AudioClip();
		c.name = name;
		Host.registerAsset("sounds/" + name, c);
	}

	// the effect a bullet leaves: slows the machines in its radius
	static GameObject bombEffect () {
		GameObject g = new GameObject("bombEffect");
		bombSystem b = g.AddComponent<bombSystem>();
		b._useAddForce = true;
		b._meshExp = Build.obj("exploder", g.transform).AddComponent<MeshExploder>();
		return g;
	}

	static GameObject bullet (string name, float radius, int layer, GameObject bomb) {
		GameObject g = new GameObject(name);
		g.layer = layer;
		Rigidbody r = g.AddComponent<Rigidbody>();
		// Mass follows the layer: only trapLayer bullets weigh 30.
		r.mass = layer == trapLayer ? 30f : 1f;
		bulletSystem b = g.AddComponent<bulletSystem>();
		b._myRigid = r;
		b._bombEffectObj = bomb;
		b._mask = 1 << groundLayer;
		b._trail = g.AddComponent<TrailRenderer>();
		// the collision object is switched on just after the shot
		b._myCollision = Build.obj("collision", g.transform, false);
		// Build.sphere also sets the child's layer to the bullet's, so a trap's collider sits on
		// layer 18, inside the machine's autoCruise _trapMask.
		Build.sphere(b._myCollision, radius, false, layer);
		return g;
	}

	static GameObject assistShot (string name, bool explodeNow) {
		GameObject g = new GameObject(name);
		Rigidbody r = g.AddComponent<Rigidbody>();
		// The shot's own collider is a trigger of radius 2 on layer 0; the _radius of 80 below is
		// a separate value.
		Build.sphere(g, 2f, true, 0);
		nonHitBombSystem n = g.AddComponent<nonHitBombSystem>();
		n._myRigid = r;
		n._radius = 80f;
		n._gravity = true;
		n._explode = explodeNow;
		n._mainBomb = Build.obj("mainBomb", g.transform, false);
		n._preBomb = Build.obj("preBomb", g.transform);
		// _owner stays null; fill gives every other unset reference a blank of its type.
		Build.fill(g, "_owner");
		return g;
	}

	// the race machine: the machine scripts, a left and a right weapon, a lock target and three assist modules
	static GameObject player3 () {
		GameObject g = new GameObject("Player3");
		g.tag = "Player";
		g.layer = machineLayer;
		Rigidbody rigid = g.AddComponent<Rigidbody>();
		rigid.mass = 1300f;
		// steering bends the path and the spin settles once released
		rigid.drag = 0.3f;
		rigid.angularDrag = 4f;
		Build.sphere(g, 3f, false, machineLayer);
		PhotonView pv = g.AddComponent<PhotonView>();
		g.AddComponent<PhotonTransformView>();
		machineInitialize mi = g.AddComponent<machineInitialize>();
		machineStatus ms = g.AddComponent<machineStatus>();
		ms._thrust = 200f;
		machineBuildingData bd = g.AddComponent<machineBuildingData>();
		// Codes run four characters a part, so machineDesign would count the 16 characters before
		// EDAL here as 4 modules.
		bd._partsCodeMain = "0101020203030404EDAL";
		bd._partsCodeSub = "0101020203030505EDAL";
		bd._wepLCodeMain = bd._wepLCodeSub = "20012002";
		bd._wepRCodeMain = bd._wepRCodeSub = "20012003";
		bd._colorMain = "#151515";
		bd._colorSub = "#ffffff";
		g.AddComponent<movingPlayer>();
		autoCruise ac = g.AddComponent<autoCruise>();
		ac._mask = 1 << wallLayer;
		ac._trapMask = 1 << trapLayer;
		attitudeControl at = g.AddComponent<attitudeControl>();
		at._gndOutMask = 1 << gndOutLayer;
		g.AddComponent<chkPointReceiver>();
		statusManagement sm = g.AddComponent<statusManagement>();
		g.AddComponent<lockonSystem>();
		g.AddComponent<aiMaster>();
		photonSender ps = g.AddComponent<photonSender>();
		ps._pv = pv;
		g.AddComponent<battleSoundsController>();
		g.AddComponent<particleRateControler>();
		g.AddComponent<MeshExploder>();
		g.AddComponent<AmplifyMotionEffect>();
		// After each build, this buildMachine clones every assistSystem below the root and
		// destroys the original. The assist objects made below are therefore replaced once a build
		// runs.
		mi._buildMachine = g.AddComponent<buildMachine>();

		GameObject model = Build.obj("model", g.transform);
		myAnimControl anim = model.AddComponent<myAnimControl>();
		anim.myAnim = model.AddComponent<Animator>();
		ms._myAnim = anim;
		g.GetComponent<movingPlayer>()._playerModelBase = model;
		ac._playerModelBase = model;
		Build.obj("lockTarget", g.transform);

		weaponSystem wl = weapon(g, "wepL", true, new Vector3(-2f, 0f, 1f));
		weaponSystem wr = weapon(g, "wepR", false, new Vector3(2f, 0f, 1f));
		mi._buildWepL = sm._buildWepL = wl.GetComponent<buildWeapon>();
		mi._buildWepR = sm._buildWepR = wr.GetComponent<buildWeapon>();
		sm._wepL = ps._wepL = wl;
		sm._wepR = ps._wepR = wr;

		// The arguments are key, type, display name, uses, reload time, three values and a bullet
		// prefab name. Only the cannon names a bullet.
		assist(g, 1, 0, "CANNON", 3, 6f, 6000f, 100f, 0f, "assist_cannon");
		assist(g, 2, 1, "AUTO DRIVE", 1, 5f, 0f, 0f, 120f, string.Empty);
		assist(g, 3, 3, "GRAVITY LASER", 1, 20f, 0f, 0f, 0f, string.Empty);

		// fill runs last so it sees every reference set above; these four names stay null.
		Build.fill(g, "_lockTarget", "_lockTargetBehind", "_lastTarget", "_assist");
		return g;
	}

	static weaponSystem weapon (GameObject machine, string name, bool isLeft, Vector3 pos) {
		GameObject w = Build.obj(name, machine.transform);
		w.transform.localPosition = pos;
		weaponSystem ws = w.AddComponent<weaponSystem>();
		ws._isLeft = isLeft;
		ws._wepPowBase = 1000f;
		ws._wepSpdBase = 200f;
		ws._wepCooling = 200;
		ws._wepGeneration = 200;
		ws._wepCapacity = 300f;
		ws._wepHeatCoe = 0.05f;
		ws._wepHeat = 10f;
		ws._wepUsage = 10f;
		ws._wepTimeBase = 2f;
		ws._wepSizeBase = 1f;
		ws._wepBulletWeightBase = 3f;
		ws._wepWeight = 1500f;
		ws._wepLockonable = true;
		w.AddComponent<autoWeaponControl>();
		buildWeapon bw = w.AddComponent<buildWeapon>();
		GameObject part = Build.obj("armPart", w.transform);
		partsData pd = part.AddComponent<partsData>();
		pd._selfHierarchy = 1;
		pd._miscObj = Build.obj("bone", part.transform);
		pd._miscObj.transform.localPosition = new Vector3(0f, 0f, 2f);
		GameObject mouse = Build.obj("mouse", w.transform);
		bw._mouse = mouse.AddComponent<moveMouse>();
		// buildWeapon's rebuilt calls _mouse.setFireMousePos, and skips that call when _mouse is
		// null, so the fire mouse follows a rebuild only because of this link; _obj points the
		// mouse back at the weapon.
		bw._mouse._obj = w;
		// Writing slot 0 relies on weaponSystem itself giving _mouse at least one element; a null
		// or empty array throws here.
		ws._mouse[0] = mouse.transform;
		return ws;
	}

	static void assist (GameObject machine, int key, int type, string name, int usable, float reload, float val01, float val02, float val03, string bullet) {
		GameObject a = Build.obj("assist" + key, machine.transform);
		assistSystem s = a.AddComponent<assistSystem>();
		s._usingKeyNum = key;
		s._type = type;
		s._name = name;
		s._usableNum = usable;
		s._reloadTime = reload;
		s._val01 = val01;
		s._val02 = val02;
		s._val03 = val03;
		s._bulletName = bullet;
		s._anim = a.AddComponent<Animator>();
		s._laserMask = 1 << machineLayer;
		s._fireMouse = Build.obj("fireMouse", a.transform);
		s._fireMouse.transform.localPosition = new Vector3(0f, 4f, 4f);
		// the cannon's fire point leans forward: its up sends a shot ahead, a little up
		if (type == 0) s._fireMouse.transform.localRotation = Quaternion.Euler(85f, 0f, 0f);
		s._fireEffects = a.AddComponent<ParticleSystem>();
	}
}

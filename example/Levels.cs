/*
 * Builds each level's scene through Host, registering the builders in order so that level indexes
 * 0, 1 and 2 are Menu, Game and Duel. Each builder creates objects with Obj, adds components and
 * fills the scripts' fields by hand. Objects to be copied at run time go through Host.Prefab,
 * which takes them and their children out of the scene, so only Instantiate copies of them show up
 * there. Game and Duel each make one explosion prefab that all their units share.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The three levels as the editor would build them: objects, names, tags, links, values and prefabs. Art
/// and sounds are blank placeholders named after their use. Red's side is negative x, Blu's positive.
/// </summary>
public static class Levels {
	public static void Register() {
		// The index given to Host.Load or Application.LoadLevel(int) picks the builder registered
		// at that position, so this order fixes the level numbers.
		Host.Register("Menu", Menu);
		Host.Register("Game", Game);
		Host.Register("Duel", Duel);
	}

	/// <summary>
	/// Every object sits on the ground plane (y = 0), at x and z relative to its parent; with no
	/// parent, SetParent(null) leaves it at the root.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float z = 0, string tag = "Untagged") {
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.SetParent(parent?.transform);
		o.transform.localPosition = new Vector3(x, 0, z);
		return o;
	}

	/// <summary>
	/// Makes a new object holding only its Transform and this one component, which the builders
	/// store straight into a script field.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component, new() {
		return Obj(name, parent).AddComponent<T>();
	}

	static Sprite[] Sprites(params string[] names) {
		return names.Select(n => new Sprite { name = n }).ToArray();
	}

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	static void Menu() {
		GameObject cam = Obj("Camera");
		cam.AddComponent<AudioListener>();
		MenuController m = Obj("Menu").AddComponent<MenuController>();
		m.ieEff = cam.AddComponent<VignetteAndChromaticAberration>();
		m.difficultImage = Add<Image>("Difficulty");
		m.difficultImages = Sprites("easy", "normal", "hard", "cubic");
		m.healthImage = Add<Image>("Health");
		m.healthImages = Sprites("1000", "2000", "3000");
		m.coopImage = Add<Image>("Mode");
		m.coopImages = Sprites("single", "pvp", "survival");
		m.qualityImage = Add<Image>("Quality");
		m.qualityImages = Sprites("quality0", "quality1", "quality2", "quality3", "quality4", "quality5");
		m.audioToggle = Add<Toggle>("Audio");
		m.ieToggle = Add<Toggle>("Effects");
		Obj("Steam").AddComponent<SteamArchievemts>();
	}

	static GameObject Explosion() {
		GameObject o = Obj("Explosion");
		// DestroyAfter.time is 1; ExplosionGoesAfterItsTime expects each copy to be present 0.9 s
		// after a contact and gone 1.1 s after it.
		o.AddComponent<DestroyAfter>().time = 1;
		return Host.Prefab(o);
	}

	/// <summary>
	/// A side's cube, kamikaze and spawner prefabs; Red's spawner counts three cubes.
	/// </summary>
	static GameObject[] Units(string side, string enemy, GameObject explosion) {
		// Slot 0 holds the cube prefab, slot 1 the kamikaze and slot 2 the spawner; Game and Duel
		// index the array by these positions.
		GameObject[] units = new GameObject[3];
		for(int i = 0; i < 2; i++) {
			GameObject o = Obj(side + (i == 0 ? "Cube" : "Kamikaze"), tag: side);
			CubeMove m = o.AddComponent<CubeMove>();
			m.r = o.AddComponent<Rigidbody>();
			o.AddComponent<AudioSource>();
			// The sign of the direction toward the enemy along x: Red gets +1, so fx is { 200, 300
			// }, while Blu gets { -200, -300 }.
			float toEnemy = side == "Red" ? 1 : -1;
			m.enemyId = enemy;
			m.camikaze = i == 1;
			m.fx = new[] { 200 * toEnemy, 300 * toEnemy };
			m.fy = new float[] { 200, 300 };
			m.fz = new float[] { 50, 100 };
			m.explosion = m.explKami = explosion;
			m.bounce = Clip("bounce");
			m.baseEff = Clip("hit");
			units[i] = Host.Prefab(o);
		}
		GameObject spawner = Obj(side + "Spawner");
		spawner.AddComponent<AudioSource>();
		CubeSpawner s = spawner.AddComponent<CubeSpawner>();
		// point is the spawner's own transform, so Instantiate remaps it to the copy's transform.
		// cube is the slot 0 prefab, which lies outside the hierarchy and stays shared.
		s.point = spawner.transform;
		s.cube = units[0];
		s.explosion = explosion;
		s.counter = side == "Red";
		s.spawnCount = 3;
		s.a = Clip("spawn");
		units[2] = Host.Prefab(spawner);
		return units;
	}

	static GameObject Turret(string name, GameObject explosion, float x = 0) {
		GameObject o = Obj(name, x: x, tag: "Turret");
		turret t = o.AddComponent<turret>();
		t.expl = explosion;
		// Prefab also removes a turret template's Bar child from the scene, so in Game,
		// Find("Bar") reaches TurretRed's bar.
		t.c = Obj("Bar", o);
		return o;
	}

	static GameObject Base(string name, float x, GameObject hud, GameObject coopHud, Image img, Image coop, VignetteAndChromaticAberration e) {
		GameObject o = Obj("Base" + name, x: x, tag: "Base" + name);
		BaseHealth b = o.AddComponent<BaseHealth>();
		o.AddComponent<MeshRenderer>();
		o.AddComponent<BoxCollider>();
		b.o = o;
		b.hud = hud;
		b.hudCoop = coopHud;
		// With no HUD images given, as for Blu, the base's own new Image serves as both img and
		// coop, so neither points at a HUD object.
		b.img = img ?? o.AddComponent<Image>();
		b.coop = coop ?? b.img;
		b.e = e;
		// The panel starts inactive, so GameObject.Find returns RedLost or BluLost only after
		// something activates it.
		b.panel = Obj(name + "Lost");
		b.panel.SetActive(false);
		return o;
	}

	static void Game() {
		GameObject explosion = Explosion();
		GameObject[] blu = Units("Blu", "Red", explosion);
		GameObject[] red = Units("Red", "Blu", explosion);
		// Blu gains the turret prefab at index 2, which gives it four entries (cube, kamikaze,
		// turret, spawner) against Red's three.
		blu = new[] { blu[0], blu[1], Host.Prefab(Turret("BluTurret", explosion)), blu[2] };

		GameObject rig = Obj("Rig");
		rig.AddComponent<MouseLook>();
		rig.AddComponent<Rigidbody>();
		FreeLookCam look = rig.AddComponent<FreeLookCam>();
		GameObject cam = Obj("Camera", rig);
		// gc.pos copies this (0, 20, 0) offset below; CombatTests compares the camera against it
		// to see the shake.
		cam.transform.localPosition = new Vector3(0, 20, 0);
		look.camera = cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		look.indicator = Obj("Indicator", x: 5).transform;

		GameObject hud = Obj("HUD");
		GameObject coopHud = Obj("CoopHUD");
		GameController gc = Obj("GameController").AddComponent<GameController>();
		gc.gameObject.AddComponent<AudioSource>();
		gc.cam = cam;
		gc.pos = cam.transform.localPosition;
		gc.eff = cam.AddComponent<VignetteAndChromaticAberration>();
		gc.indicator = look.indicator.gameObject;
		gc.panelHud = hud;
		gc.coopPanelHud = coopHud;
		gc.points = Add<Text>("Points", hud);
		gc.note = Obj("Note", hud);
		gc.buildObj = Obj("Build", hud);
		gc.settObj = Obj("Settings", hud);
		gc.fps = Obj("FPS", hud);
		gc.audioToggle = Add<Toggle>("Audio", hud);
		gc.efTog = Add<Toggle>("Effects", hud);
		Image health = Add<Image>("Health", hud);
		gc.coopText = new[] { Add<Text>("RedPoints", coopHud), Add<Text>("BluPoints", coopHud) };
		gc.coopNote = new[] { Obj("RedNote", coopHud), Obj("BluNote", coopHud) };
		// One UI object for each unit prefab: RedUnit0 to RedUnit2 and BluUnit0 to BluUnit3,
		// following the array lengths above.
		gc.redUi = red.Select((u, i) => Obj("RedUnit" + i, coopHud)).ToArray();
		gc.bluUi = blu.Select((u, i) => Obj("BluUnit" + i, coopHud)).ToArray();
		gc.coopSett = Obj("CoopSettings", coopHud);
		gc.coopSett.SetActive(false);
		Image coopHealth = Add<Image>("CoopHealth", coopHud);
		gc.coopIndicator = new[] { Obj("RedIndicator", x: -10), Obj("BluIndicator", x: 10) };
		gc.survivalPoint = Obj("Survival");
		Add<Text>("SurvivalTime", gc.survivalPoint);
		// gc.spawner and gc.bluObj are the same array object, and so are gc.spwn and gc.redObj.
		gc.spawner = gc.bluObj = blu;
		gc.spwn = gc.redObj = red;
		gc.coopCan = new bool[2];
		gc.coopIntToSpawn = new int[2];
		gc.coopInt = new int[2];
		gc.coopCount = new float[2];
		gc.coopNecess = new[] { 40, 40 };
		gc.cl = Clip("click");
		gc.se = Clip("build");

		Obj("Spawn", x: -12, z: -3, tag: "Finish");
		Obj("Spawn", x: -12, z: 3, tag: "Finish");
		Obj("Ground", tag: "Ground");
		// The red base, which carries the HUD health images, is paired with a live red turret at x
		// = -11. Neither is a prefab, so both stay in the scene.
		gc.enemyBase = new[] { Base("Red", -15, hud, coopHud, health, coopHealth, gc.eff), Turret("TurretRed", explosion, -11) };
		// No field keeps Blu's base; its name and tag are both BaseBlu.
		Base("Blu", 15, hud, coopHud, null, null, gc.eff);
	}

	static void Duel() {
		GameObject explosion = Explosion();
		GameManager m = Obj("GameManager").AddComponent<GameManager>();
		m.gameObject.AddComponent<AudioSource>();
		m.BluObjects = Units("Blu", "Red", explosion);
		m.RedObjects = Units("Red", "Blu", explosion);
		// Duel adds no turret, so each side gets three UI objects.
		m.uiObjBlu = m.BluObjects.Select((u, i) => Obj("BluUnit" + i)).ToArray();
		m.uiObjRed = m.RedObjects.Select((u, i) => Obj("RedUnit" + i)).ToArray();
		m.RedPoints = new[] { Obj("RedPoint0", x: -8, z: -2).transform, Obj("RedPoint1", x: -8, z: 2).transform };
		m.costs = new[] { 100, 200, 300 };
		m.textBluPoints = Add<Text>("BluPoints");
		m.textRedPoints = Add<Text>("RedPoints");
		m.noteBlu = Obj("BluNote");
		m.noteRed = Obj("RedNote");
		m.indicatorBlu = Obj("BluIndicator", x: 5);
		m.indicatorRed = Obj("RedIndicator", x: -5);
		m.OnOverSound = Clip("over");
		m.OnClickSound = Clip("click");
	}
}

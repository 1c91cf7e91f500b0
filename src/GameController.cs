/*
 * Runs one match in one of three modes read from the saved "coop" preference: 0 for a single
 * player earning points over time, 1 for two players sharing one keyboard, and 2 for survival,
 * which plays like mode 0 without the enemy bases and keeps the longest time survived. Start
 * applies the saved quality, audio and effect settings and sets the HUD, cursor and timers for the
 * mode. Update then advances the point timers, spawns enemies on a growing interval, moves the
 * placement indicators and handles pause. UI events call the On methods to spend points on units,
 * change speed or settings, or start the camera shake that Update plays out. Points are float
 * timers that spending subtracts from, and the whole number shown is the truncated timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.ImageEffects;

public class GameController : MonoBehaviour {
	
	//Survival and TwoPlayers and CausalGameController
	private float survivalTime;
	/// <summary>
	/// Active only in mode 2; its child Text shows survivalTime.
	/// </summary>
	public GameObject survivalPoint;
	/// <summary>
	/// Time scale reapplied each frame while the HUD is up and not paused; OnSpeed changes it.
	/// </summary>
	public float speed = 1;
	public GameObject[] enemyBase;
	public VignetteAndChromaticAberration eff;
	public bool effect;
	public Toggle efTog;
	
	public GameObject indicator;
	/// <summary>
	/// When a deploy succeeds, OnDeploySpawn replaces this with the indicator's position.
	/// </summary>
	public Vector3 deployPoint;
	private bool pause;
	/// <summary>
	/// Set by OnInt and cleared by a successful deploy; no unit is placed while it is false.
	/// </summary>
	public bool build;
	public GameObject[] spawner;
	public int spawnInt;
	public GameObject buildObj;
	public GameObject settObj;
	public int GamePoints;
	/// <summary>
	/// Point timer for modes 0 and 2: starts at 40, gains one per scaled second, loses the cost of
	/// each unit placed and gains the s passed to OnShake.
	/// </summary>
	public float t;
	/// <summary>
	/// Cost of the next unit; each deploy raises it by half with integer division: 40, 60, 90, 135.
	/// </summary>
	public int pointsNecessary = 40;
	public Text points;
	private int spawnInterval = 40;
	private int spawnSeconds;
	/// <summary>
	/// Enemy spawn timer; starting at 50 it is already past the first threshold of 41, so an enemy
	/// spawns on the first frame, e drops to 10, and with the interval now 60 the next spawn waits
	/// about 52 seconds.
	/// </summary>
	public float e;
	/// <summary>
	/// Spawn locations, gathered once in Start from objects tagged "Finish".
	/// </summary>
	public GameObject[] p;
	public GameObject[] spwn;
	public GameObject note;
	public GameObject cam;
	private float shakeTime;
	private float shakeDuration = 0.5f;
	public float shakeAmount;
	public bool sh;
	public Vector3 pos;
	public GameObject fps;
	public bool fb;
	public int graphicInt;
	public Dropdown qualityDropdown;
	public Toggle fpsToggle;
	public Toggle audioToggle;
	public GameObject panelHud;
	public GameObject coopPanelHud;
	public bool audio;
	/// <summary>
	/// Per-player arming flag; a successful deploy clears it.
	/// </summary>
	public bool[] coopCan;
	/// <summary>
	/// Index of each player's selected unit in redObj or bluObj.
	/// </summary>
	public int[] coopIntToSpawn;
	public GameObject[] coopIndicator;
	public Vector3[] coopPoint;
	public GameObject[] redObj;
	public GameObject[] bluObj;
	public GameObject[] bluUi;
	public GameObject[] redUi;
	public Text[] coopText;
	public int[] coopInt;
	/// <summary>
	/// Per-player point timers for mode 1, both starting at 40.
	/// </summary>
	public float[] coopCount;
	/// <summary>
	/// Per-player unit cost; each deploy raises it by half.
	/// </summary>
	public int[] coopNecess;
	public GameObject[] coopNote;
	public GameObject coopSett;
	public AudioClip cl;
	public AudioClip se;
	
	void Start () {
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run uses quality level 0.
		graphicInt = PlayerPrefs.GetInt("quality");
		QualitySettings.SetQualityLevel(graphicInt);
		
		p = GameObject.FindGameObjectsWithTag("Finish");
		// Audio and effect flags are stored as ints, and any nonzero value reads as on.
		audio = PlayerPrefs.GetInt("audio") == 0?false:true;
		audioToggle.isOn = audio;
		cam.GetComponent<AudioListener>().enabled = audio;
		effect = PlayerPrefs.GetInt("effect") == 0?false:true;
		efTog.isOn = effect;
		eff.enabled = effect;
		
		//Single
		if(PlayerPrefs.GetInt("coop") == 0) {
			panelHud.SetActive(true);
			coopPanelHud.SetActive(false);
			speed = 1;
			indicator.SetActive(true);
			coopIndicator[0].SetActive(false);
			coopIndicator[1].SetActive(false);
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			// Starting at 40 points means the first unit at the starting cost of 40 can be bought
			// at once.
			t = 40;
			e = 50;
			Time.timeScale = speed;
			survivalPoint.SetActive(false);
		}
		else
		//PvP
		if(PlayerPrefs.GetInt("coop") == 1) {
			Time.timeScale = 1;
			coopPanelHud.SetActive(true);
			panelHud.SetActive(false);
			Cursor.visible = false;
			// The cursor stays hidden and locked during play; Update frees it on pause or while
			// the panel is hidden.
			Cursor.lockState = CursorLockMode.Locked;
			speed = 1;
			coopInt[0] = 40;
			coopInt[1] = 40;
			coopCount[0] = 40;
			coopCount[1] = 40;
			indicator.SetActive(false);
			coopIndicator[0].SetActive(true);
			coopIndicator[1].SetActive(true);
			survivalPoint.SetActive(false);
		}
		else
		if(PlayerPrefs.GetInt("coop") == 2) {
			// Survival removes both enemy bases and otherwise sets up as mode 0 does.
			enemyBase[0].SetActive(false);
			enemyBase[1].SetActive(false);
			panelHud.SetActive(true);
			coopPanelHud.SetActive(false);
			speed = 1;
			indicator.SetActive(true);
			coopIndicator[0].SetActive(false);
			coopIndicator[1].SetActive(false);
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			t = 40;
			e = 50;
			survivalPoint.SetActive(true);
			Time.timeScale = speed;
		}
	}
	void Update () {
		
		//CamShake
		if(sh) {
			// Shakes for shakeDuration seconds, then snaps back to pos; a lerp factor of 1 returns
			// the full way in one frame.
			cam.transform.localPosition += Random.insideUnitSphere * shakeAmount * Time.deltaTime;
			shakeTime+=Time.deltaTime;
			if(shakeTime > shakeDuration) {
				shakeTime = 0;
				sh = false;
			}
		}
		else {
			cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition,pos,1f);
		}
		
		if(PlayerPrefs.GetInt("coop") == 0) {
			//Panel HUD off
			if(!panelHud.activeSelf) {
				Time.timeScale = 0.5f;
				cam.GetComponentInParent<MouseLook>().enabled = false;
				cam.GetComponentInParent<FreeLookCam>().enabled = false;
			}
			
			//Timer
			t+=Time.deltaTime;
			GamePoints = (int)t;
			e+=Time.deltaTime;
			spawnSeconds = (int)e;
			// Spawns once the whole-second timer passes spawnInterval + 1. With spawnInterval 40:
			// spawn at 42, timer drops to 2, and spawnInterval becomes 60 on easy or normal, 53 on
			// hard, 50 on cubic.
			if(spawnSeconds > spawnInterval + 1) {
				// An empty p or spwn would make index 0 out of range here.
				int i = Random.Range(0,p.Length);
				Instantiate(spwn[Random.Range(0,spwn.Length)],p[i].transform.position,p[i].transform.rotation);
				// Subtracts the interval in force before it grows below.
				e-=spawnInterval;
				
				//Easy
				if(PlayerPrefs.GetInt("difficult") == 0) {
					// Integer division sets the growth: easy and normal go 40, 60, 90; hard 40,
					// 53, 70; cubic 40, 50, 62.
					spawnInterval+=spawnInterval/2;
				}
				//Normal
				if(PlayerPrefs.GetInt("difficult") == 1) {
					spawnInterval+=spawnInterval/2;
				}
				//Hard
				if(PlayerPrefs.GetInt("difficult") == 2) {
					spawnInterval+=spawnInterval/3;
				}
				//Cubic
				if(PlayerPrefs.GetInt("difficult") == 3) {
					spawnInterval+=spawnInterval/4;
				}
			}
			
			//Visual
			if(GamePoints >= pointsNecessary) {
				note.SetActive(true);
			}
			else {
				note.SetActive(false);
			}
			
			points.text = "" + GamePoints;
			
			//Panel HUD on/off
			if(panelHud.activeSelf) {
				// Pausing only frees the cursor and stops speed from being reapplied below; it
				// does not change the time scale itself.
				if(Input.GetKeyDown(KeyCode.Escape)) {
					if(!pause) {
						Cursor.visible = true;
						Cursor.lockState = CursorLockMode.None;
						pause = true;
					}
					else{
						pause = false;
					}
				}
			}
			// Reapplying each frame makes OnSpeed take effect and restores full speed after the
			// half-speed hidden-HUD state.
			if(panelHud.activeSelf && !pause) {
				Time.timeScale = speed;
			}
		}
		else
		//PvP
		if(PlayerPrefs.GetInt("coop") == 1) {
			// The labels are written before coopInt is recomputed, so they show the previous
			// frame's points.
			coopText[0].text = ""+coopInt[0];
			coopText[1].text = ""+coopInt[1];
			coopCount[0] += Time.deltaTime;
			coopCount[1] += Time.deltaTime;
			coopInt[0] = (int)coopCount[0];
			coopInt[1] = (int)coopCount[1];
			// The note needs points strictly above coopNecess, while OnCoopRed already accepts
			// equal points.
			if(coopInt[0] > coopNecess[0]) {
				coopNote[0].SetActive(true);
			}
			else {
				coopNote[0].SetActive(false);
			}
			if(coopInt[1] > coopNecess[1]) {
				coopNote[1].SetActive(true);
			}
			else {
				coopNote[1].SetActive(false);
			}
			// E cycles the red selection and O the blue one, each wrapping to 0 after the last
			// unit.
			if(Input.GetKeyDown(KeyCode.E)){
				if(coopIntToSpawn[0] < redObj.Length - 1) {
					coopIntToSpawn[0]++;
				}
				else {
					coopIntToSpawn[0] = 0;
				}
				GetComponent<AudioSource>().PlayOneShot(cl);
			}
			if(Input.GetKeyDown(KeyCode.O)){
				if(coopIntToSpawn[1] < bluObj.Length - 1) {
					coopIntToSpawn[1]++;
				}
				else {
					coopIntToSpawn[1] = 0;
				}
				GetComponent<AudioSource>().PlayOneShot(cl);
			}
			// Exactly the selected entry of redUi is shown; redUi must be at least as long as
			// redObj.
			for(int i = 0; i < redObj.Length; i++) {
				if(i != coopIntToSpawn[0]) {
					redUi[i].SetActive(false);
				}
				else {
					redUi[i].SetActive(true);
				}
			}
			for(int i = 0; i < bluObj.Length; i++) {
				if(i != coopIntToSpawn[1]) {
					bluUi[i].SetActive(false);
				}
				else {
					bluUi[i].SetActive(true);
				}
			}
			// A Q press arms red, and the later check in this frame sees the same press and calls
			// OnCoopRed, so one press both arms and tries to deploy; after a failed purchase the
			// flag stays set. U does the same for blue.
			if(!coopCan[0] && Input.GetKeyDown(KeyCode.Q)) {
				coopCan[0] = true;
			}
			if(!coopCan[1] && Input.GetKeyDown(KeyCode.U)) {
				coopCan[1] = true;
			}
			// Red moves its indicator with WASD and blue with IJKL, one local unit per press.
			if(Input.GetKeyDown(KeyCode.A)){
				coopIndicator[0].transform.localPosition += new Vector3(-1,0,0);
			}
			if(Input.GetKeyDown(KeyCode.D)){
				if(coopIndicator[0].transform.localPosition.x != -7) {
					coopIndicator[0].transform.localPosition += new Vector3(1,0,0);
				}
			}
			if(Input.GetKeyDown(KeyCode.W)){
				coopIndicator[0].transform.localPosition += new Vector3(0,0,1);
			}
			if(Input.GetKeyDown(KeyCode.S)){
				coopIndicator[0].transform.localPosition += new Vector3(0,0,-1);
			}
			if(Input.GetKeyDown(KeyCode.J)){
				if(coopIndicator[1].transform.localPosition.x != 7) {
					coopIndicator[1].transform.localPosition += new Vector3(-1,0,0);
				}
			}
			if(Input.GetKeyDown(KeyCode.L)){
				coopIndicator[1].transform.localPosition += new Vector3(1,0,0);
			}
			if(Input.GetKeyDown(KeyCode.I)){
				coopIndicator[1].transform.localPosition += new Vector3(0,0,1);
			}
			if(Input.GetKeyDown(KeyCode.K)){
				coopIndicator[1].transform.localPosition += new Vector3(0,0,-1);
			}
			if(coopCan[0] && Input.GetKeyDown(KeyCode.Q)){
				OnCoopRed();
			}
			if(coopCan[1] && Input.GetKeyDown(KeyCode.U)){
				OnCoopBlu();
			}
			//Settings
			if(!coopPanelHud.activeSelf) {
				Time.timeScale = 0.5f;
				Cursor.visible = true;
				Cursor.lockState = CursorLockMode.None;
			}
			if(coopPanelHud.activeSelf) {
				// Escape toggles the coop settings object; while paused, speed is not reapplied,
				// so the half speed set here holds.
				if(Input.GetKeyDown(KeyCode.Escape)) {
					if(!pause) {
						coopSett.SetActive(true);
						Time.timeScale = 0.5f;
						Cursor.visible = true;
						Cursor.lockState = CursorLockMode.None;
						pause = true;
					}
					else{
						Cursor.visible = false;
						Cursor.lockState = CursorLockMode.Locked;
						coopSett.SetActive(false);
						pause = false;
					}
				}
			}
			// Each unpaused frame restores speed and relocks the cursor.
			if(coopPanelHud.activeSelf && !pause) {
				Time.timeScale = speed;
				Cursor.visible = false;
				Cursor.lockState = CursorLockMode.Locked;
			}
		}
		else
		if(PlayerPrefs.GetInt("coop") == 2) {
			//Survival
			survivalTime+=Time.deltaTime;
			survivalPoint.GetComponentInChildren<Text>().text = ""+survivalTime;
			// The best time is written on every frame of a run that beats it.
			if(PlayerPrefs.GetFloat("score")<survivalTime) {
				PlayerPrefs.SetFloat("score",survivalTime);
			}
			//Panel HUD off
			if(!panelHud.activeSelf) {
				Time.timeScale = 0.5f;
				cam.GetComponentInParent<MouseLook>().enabled = false;
				cam.GetComponentInParent<FreeLookCam>().enabled = false;
			}
			
			//Timer
			t+=Time.deltaTime;
			GamePoints = (int)t;
			e+=Time.deltaTime;
			spawnSeconds = (int)e;
			// Enemy spawning follows the same schedule as mode 0.
			if(spawnSeconds > spawnInterval + 1) {
				int i = Random.Range(0,p.Length);
				Instantiate(spwn[Random.Range(0,spwn.Length)],p[i].transform.position,p[i].transform.rotation);
				e-=spawnInterval;
				
				//Easy
				if(PlayerPrefs.GetInt("difficult") == 0) {
					spawnInterval+=spawnInterval/2;
				}
				//Normal
				if(PlayerPrefs.GetInt("difficult") == 1) {
					spawnInterval+=spawnInterval/2;
				}
				//Hard
				if(PlayerPrefs.GetInt("difficult") == 2) {
					spawnInterval+=spawnInterval/3;
				}
				//Cubic
				if(PlayerPrefs.GetInt("difficult") == 3) {
					spawnInterval+=spawnInterval/4;
				}
			}
			
			//Visual
			if(GamePoints >= pointsNecessary) {
				note.SetActive(true);
			}
			else {
				note.SetActive(false);
			}
			
			points.text = "" + GamePoints;
			
			//Panel HUD on/off
			if(panelHud.activeSelf) {
				if(Input.GetKeyDown(KeyCode.Escape)) {
					if(!pause) {
						Cursor.visible = true;
						Cursor.lockState = CursorLockMode.None;
						pause = true;
					}
					else{
						pause = false;
					}
				}
			}
			if(panelHud.activeSelf && !pause) {
				Time.timeScale = speed;
			}
		}
	}
	public void OnCubePosition(Vector3 v) {		
		deployPoint = v;
		OnDeploySpawn();
	}
	/// <summary>
	/// Spends by subtracting the cost from t, so the fraction is kept: t 45.7 with cost 40 leaves
	/// 5.7, and the next cost becomes 60. It also plays the deploy sound and hides buildObj.
	/// </summary>
	public void OnDeploySpawn () {
		if(build && GamePoints >= pointsNecessary) {
			deployPoint = indicator.transform.position;
			GetComponent<AudioSource>().PlayOneShot(se);
			Instantiate(spawner[spawnInt],deployPoint,Quaternion.identity);
			t -= pointsNecessary;
			pointsNecessary += pointsNecessary/2;
			buildObj.SetActive(false);
			build = false;
		}
	}
	/// <summary>
	/// Picks which spawner prefab the next deploy uses and arms building.
	/// </summary>
	public void OnInt (int i) {
		build = true;
		spawnInt = i;
	}
	public void OnSpeed (float s) {
		speed = s;
	}
	/// <summary>
	/// Adds s seconds of points and starts a shake of strength a that Update runs for
	/// shakeDuration.
	/// </summary>
	public void OnShake (float s, float a) {
		t+=s;
		sh = true;
		shakeAmount = a;
	}
	public void OnFps (bool b) {
		fb = b;
		PlayerPrefs.SetInt("fps",b?0:1);
		
		if(fb) {
			fps.SetActive(true);
		}
		else {
			fps.SetActive(false);
		}
	}
	/// <summary>
	/// Applies the level, with the expensive changes flag set, and saves it for the next Start.
	/// </summary>
	public void OnChangeQuality (int i) {
		graphicInt = i;
		QualitySettings.SetQualityLevel(graphicInt,true);
		PlayerPrefs.SetInt("quality",graphicInt);
	}
	/// <summary>
	/// Loads the scene with the given name.
	/// </summary>
	public void OnApplication (string s) {
		Application.LoadLevel(s);
	}
	/// <summary>
	/// Saved as 0 or 1, the form Start reads back.
	/// </summary>
	public void OnChangeAudio (bool i) {
		audio = i;
		PlayerPrefs.SetInt("audio", !audio?0:1);
		cam.GetComponent<AudioListener>().enabled = audio;
	}
	public void OnChangeEffects (bool i) {
		effect = i;
		PlayerPrefs.SetInt("effect", !effect?0:1);
		eff.enabled = effect;
	}
	/// <summary>
	/// Needs the flag set and points at least the cost. For example, coopCount 52.3 with cost 40
	/// leaves 12.3 and raises the cost to 60. The selected red unit spawns at the red indicator and
	/// the flag clears.
	/// </summary>
	public void OnCoopRed () {
		if(coopCan[0]) {
			if(coopInt[0] >= coopNecess[0]) {
				GetComponent<AudioSource>().PlayOneShot(se);
			Instantiate(redObj[coopIntToSpawn[0]],coopIndicator[0].transform.position,Quaternion.identity);
			coopCount[0] -= coopNecess[0];
			coopNecess[0] += coopNecess[0]/2;
			coopCan[0] = false;
			}
		}
	}
	/// <summary>
	/// Does for blue, with its own arrays, what OnCoopRed does for red.
	/// </summary>
	public void OnCoopBlu () {
		if(coopCan[1]) {
			if(coopInt[1] >= coopNecess[1]) {
				GetComponent<AudioSource>().PlayOneShot(se);
			Instantiate(bluObj[coopIntToSpawn[1]],coopIndicator[1].transform.position,Quaternion.identity);
			coopCount[1] -= coopNecess[1];
			coopNecess[1] += coopNecess[1]/2;
			coopCan[1] = false;
			}
		}
	}
}

/*
 * Runs the main menu. Each handler saves its choice to PlayerPrefs under the keys the game scene
 * reads ("difficult", "coop", "quality", "audio", "effect") or under "health", and swaps the
 * matching preview sprite or setting. SettingUp loads every stored value back into the UI when the
 * menu starts. OnLevelLoad loads scene 1 and unlocks Steam achievements named for the chosen
 * difficulty and mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class MenuController : MonoBehaviour {

	
	[Header("Play")]
	[HideInInspector]
	public int health;
	public Image healthImage;
	public Sprite[] healthImages;
	[HideInInspector]
	public int difficult;
	public Image difficultImage;
	public Sprite[] difficultImages;
	[HideInInspector]
	public int coop;
	public Image coopImage;
	public Sprite[] coopImages;
	
	[Header("Settings")]
	[HideInInspector]
	public int quality;
	public Image qualityImage;
	public Sprite[] qualityImages;
	[HideInInspector]
	public bool audio;
	public Toggle audioToggle;
	[HideInInspector]
	public bool ie;
	public Toggle ieToggle;
	public VignetteAndChromaticAberration ieEff;
	
	public int f;

	void Start () {
		// The "f" flag marks a first run, when health defaults to 1000 so the health sprite index
		// in SettingUp is 0 and not -1.
		if(PlayerPrefs.GetInt("f") == 0) {
			PlayerPrefs.SetInt("health",1000);
			PlayerPrefs.SetInt("f",1);
		}
		// Saves the engine's current level before SettingUp reads it back.
		PlayerPrefs.SetInt("quality",QualitySettings.GetQualityLevel());
		SettingUp();
	}

	void Update () {
	}
	public void OnDifficult (int i) {
		difficult = i;
		PlayerPrefs.SetInt("difficult",difficult);

		difficultImage.sprite = difficultImages[difficult];
	}
	public void OnHealth (int i) {
		// Health stores the choice times 1000 plus 1000, so index 2 saves 3000 and the sprite
		// index returns to 2.
		health = (i+1)*1000;
		PlayerPrefs.SetInt("health",health);
		healthImage.sprite = healthImages[health/1000-1];
	}
	public void OnLevel (int i) {
		
	}
	public void OnLevelLoad () {
		Application.LoadLevel(1);
		// The scene load is requested first, and the achievement calls still run in this call.
		if(PlayerPrefs.GetInt("difficult") == 0) {
			Steamworks.SteamUserStats.SetAchievement("easy visual");
		}
		if(PlayerPrefs.GetInt("difficult") == 1) {
			Steamworks.SteamUserStats.SetAchievement("normal visual");
		}
		if(PlayerPrefs.GetInt("difficult") == 2) {
			Steamworks.SteamUserStats.SetAchievement("hard visual");
		}
		if(PlayerPrefs.GetInt("difficult") == 3) {
			Steamworks.SteamUserStats.SetAchievement("cubic visual");
		}
		if(PlayerPrefs.GetInt("coop") == 0) {
			Steamworks.SteamUserStats.SetAchievement("single visual");
		}
		if(PlayerPrefs.GetInt("coop") == 1) {
			Steamworks.SteamUserStats.SetAchievement("pvp visual");
		}
		if(PlayerPrefs.GetInt("coop") == 2) {
			Steamworks.SteamUserStats.SetAchievement("surv visual");
		}
	}
	public void OnQuit () {
		Application.Quit();
	}
	public void OnOpenUrl (string u) {
		Application.OpenURL(u);
	}
	
	public void OnChangeQuality (int i) {
		quality = i;
		PlayerPrefs.SetInt("quality",quality);
		QualitySettings.SetQualityLevel(quality);
		qualityImage.sprite = qualityImages[quality];
	}
	public void OnChangeAudio (bool i) {
		audio = i;
		// The menu's AudioListener sits on the object that holds the image effect.
		ieEff.gameObject.GetComponent<AudioListener>().enabled = audio;
		PlayerPrefs.SetInt("audio", !audio?0:1);
	}
	public void OnChangeCoop (int i) {
		coop = i;
		PlayerPrefs.SetInt("coop", coop);
		coopImage.sprite = coopImages[coop];
	}
	public void OnChangeIe (bool i) {
		ie = i;
		ieEff.enabled = ie;
		PlayerPrefs.SetInt("effect", !ie?0:1);
		
		// Any change to this toggle unlocks the achievement, whatever its value.
		Steamworks.SteamUserStats.SetAchievement("ie visual");
	}
	
	//SettingUp
	public void SettingUp () {
		// Each sprite array must cover the index stored for it.
		difficult = PlayerPrefs.GetInt("difficult");
		health = PlayerPrefs.GetInt("health");
		quality = PlayerPrefs.GetInt("quality");
		audio = PlayerPrefs.GetInt("audio") == 0?false:true;
		coop = PlayerPrefs.GetInt("coop");
		ie = PlayerPrefs.GetInt("effect") == 0?false:true;

		difficultImage.sprite = difficultImages[difficult];
		healthImage.sprite = healthImages[health/1000 - 1];
		coopImage.sprite = coopImages[coop];
		qualityImage.sprite = qualityImages[quality];
		audioToggle.isOn = audio;
		ieEff.gameObject.GetComponent<AudioListener>().enabled = audio;
		ieToggle.isOn = ie;
		ieEff.enabled = ie;
		QualitySettings.SetQualityLevel(quality);
	}
}

using UnityEngine;
using Steamworks;

/// <summary>
/// Logs the player name when Steam is up; OnUnlock is for UI events that pass an achievement name.
/// </summary>
public class SteamArchievemts : MonoBehaviour {
	
	void Start () {
		if(SteamManager.Initialized) {
			string name = SteamFriends.GetPersonaName();
			Debug.Log(name);
		}
	}

	void Update () {
		
	}
	
	public void OnUnlock (string name) {
		SteamUserStats.SetAchievement(name);
	}
}

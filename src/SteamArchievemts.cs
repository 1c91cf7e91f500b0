/*
 * Logs the Steam persona name once SteamManager is initialized and sets achievements by name for
 * UI events.
 */
using UnityEngine;
using Steamworks;

public class SteamArchievemts : MonoBehaviour {
	
	void Start () {
		if(SteamManager.Initialized) {
			Debug.Log(SteamFriends.GetPersonaName());
		}
	}

	void Update () {
		
	}
	
	public void OnUnlock (string name) {
		SteamUserStats.SetAchievement(name);
	}
}

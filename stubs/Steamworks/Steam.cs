// Stand-in for Steamworks.NET and its SteamManager, playing a running Steam client signed in as this
// machine's user. The Steam client can't run here; achievements are printed, not sent.
using System;
using UnityEngine;

namespace Steamworks {

	public static class SteamManager {
		public static bool Initialized {
			get { return true; }
		}
	}

	public static class SteamFriends {
		public static string GetPersonaName() {
			return Environment.UserName;
		}
	}

	public static class SteamUserStats {
		public static bool SetAchievement(string name) {
			Debug.Log("achievement " + name);
			return true;
		}
	}
}

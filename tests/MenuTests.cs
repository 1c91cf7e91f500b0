/*
 * Drives the menu scene. Each choice is written to prefs at once and shown as a sprite, and
 * toggles switch the camera's audio listener and vignette effect. Stored choices are shown again
 * on the next load, and level load reports achievements before loading the game level. Output is
 * checked through the lines the host prints.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MenuTests : Play {
	[Fact]
	public void ChoicesAreStoredAtOnceAndShown() {
		Level(0, "click Menu OnDifficult 2", "click Menu OnHealth 2", "click Menu OnChangeCoop 2", "click Menu OnChangeQuality 3");
		// The health index 2 is stored as the value 3000 rather than as the index.
		Assert.Equal(new[] { 2, 3000, 2, 3 }, new[] { "difficult", "health", "coop", "quality" }.Select(PlayerPrefs.GetInt));
		Assert.Equal(new[] { "hard", "3000", "survival", "quality3" }, new[] { "Difficulty", "Health", "Mode", "Quality" }.Select(n => Get<Image>(n).sprite.name));
	}

	[Fact]
	public void TogglesSwitchTheListenerAndTheEffect() {
		Level(0, "click Menu OnChangeIe true", "click Menu OnChangeAudio false");
		Assert.False(Get<AudioListener>("Camera").enabled);
		Assert.True(Get<VignetteAndChromaticAberration>("Camera").enabled);
		Assert.Equal(new[] { 0, 1 }, new[] { "audio", "effect" }.Select(PlayerPrefs.GetInt));
		// Turning on the effect also reports an achievement in the printed lines.
		Assert.Contains("achievement ie visual", Printed);
	}

	[Fact]
	public void StartShowsTheStoredChoicesAndTheLiveQuality() {
		Level(0, "wait 0.02");
		// On clean prefs the first start stores health 1000.
		Assert.Equal(1000, PlayerPrefs.GetInt("health"));
		Assert.Equal("1000", Get<Image>("Health").sprite.name);
		Run("click Menu OnDifficult 3", "click Menu OnHealth 1", "click Menu OnChangeCoop 1", "click Menu OnChangeAudio true", "click Menu OnChangeIe true", "click Menu OnChangeQuality 4");
		QualitySettings.SetQualityLevel(1);
		Level(0, "wait 0.02");
		Assert.Equal(new[] { "cubic", "2000", "pvp", "quality1" }, new[] { "Difficulty", "Health", "Mode", "Quality" }.Select(n => Get<Image>(n).sprite.name));
		Assert.True(Get<Toggle>("Audio").isOn && Get<Toggle>("Effects").isOn && Get<AudioListener>("Camera").enabled && Get<VignetteAndChromaticAberration>("Camera").enabled);
		// The live quality 1 replaces the stored 4 both in the Quality sprite and in prefs.
		Assert.Equal(1, PlayerPrefs.GetInt("quality"));
	}

	[Fact]
	public void PlayQuitAndLink() {
		Level(0, "click Menu OnOpenUrl http://localhost/", "click Menu OnLevelLoad", "wait 0.02");
		Assert.Contains("open http://localhost/", Printed);
		Assert.NotNull(Find("GameController"));
		Level(0, "click Menu OnQuit");
		// OnQuit sets the host's quit flag.
		Assert.True(Host.quit);
	}

	[Theory]
	[InlineData(0, 0, "easy", "single")]
	[InlineData(1, 1, "normal", "pvp")]
	[InlineData(2, 2, "hard", "surv")]
	[InlineData(3, 0, "cubic", "single")]
	public void LevelLoadUnlocksTheStoredDifficultyAndModeThenLoads(int difficulty, int coop, string first, string second) {
		Level(0, "click Menu OnDifficult " + difficulty, "click Menu OnChangeCoop " + coop, "click Menu OnLevelLoad");
		// Each difficulty and mode reports its own achievement, and only then does level 1 load.
		// In the last row, difficulty 3 reports "cubic".
		Assert.Equal(new[] { "achievement " + first + " visual", "achievement " + second + " visual", "level 1 Game" }, Printed.Where(l => l.StartsWith("achievement") || l.StartsWith("level 1")));
	}

	[Fact]
	public void SteamLogsThePlayerAndUnlocks() {
		Level(0, "click Steam OnUnlock first win");
		// Loading the menu prints the level, then the user name, then the unlocked achievement.
		Assert.Equal(new[] { "level 0 Menu", Environment.UserName, "achievement first win" }, Printed.Take(3));
	}
}

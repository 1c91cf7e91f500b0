/*
 * Plays the game level through the menu in single, two-player and survival modes, then checks the
 * results. It covers points over time, the enemy spawn timer, build position and cost, settings
 * kept in prefs, the pause menus, camera shake and the mouse-look limits. Each test reaches the
 * level through Game, which chooses mode and difficulty in the menu and runs one short frame
 * first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class GameTests : Play {
	[Fact]
	public void SingleRoundCountsPointsSpawnsEnemiesAndPauses() {
		Game(0);
		Assert.Contains(Host.Objects, o => o.name.StartsWith("Red") && o.transform.position.x == -12);
		Run("wait 1");
		// Points count up with game time, and OnSpeed 2 makes the same 1.1 seconds count further.
		Assert.Equal("41", Get<Text>("Points").text);
		Assert.NotNull(Find("Note"));
		Run("click GameController OnSpeed 2", "wait 1.1");
		Assert.Equal("43", Get<Text>("Points").text);
		// A speed chosen while paused shows in timeScale only after the second Escape resumes
		// play.
		Run("Escape", "click GameController OnSpeed 3");
		Assert.Equal(2, Time.timeScale);
		Run("Escape");
		Assert.Equal(3, Time.timeScale);
	}

	[Theory]
	[InlineData(0, 52)]
	[InlineData(1, 52)]
	[InlineData(2, 45)]
	[InlineData(3, 42)]
	public void SpawnIntervalGrowsByTheStoredDifficulty(int difficulty, int seconds) {
		Game(0, difficulty);
		GameController gc = Get<GameController>("GameController");
		// The wait is (seconds − 1)/10, one second short of the interval at tenfold speed. For
		// difficulty 2 that is 4.4, so the timer gc.e is still above 40. Another 0.2 crosses 45
		// and resets it below 5.
		Run("click GameController OnSpeed 10", "wait " + (seconds - 1) / 10f);
		Assert.True(gc.e > 40);
		Run("wait 0.2");
		Assert.True(gc.e < 5);
	}

	[Fact]
	public void BuildingPlacesThePickedUnitAtThePointer() {
		Game(0);
		// The pointer at (7.8, 3.2) puts the indicator on whole units at (7,0,3).
		Run("click GameController OnInt 0", "mouse 7.8 3.2");
		Assert.Equal(new Vector3(7, 0, 3), Find("Indicator").transform.position);
		Run("Fire1");
		Assert.Equal(new Vector3(7, 0, 3), Find("BluCube(Clone)").transform.position);
		// Building spends the points on hand, leaving 0.
		Assert.Equal("0", Get<Text>("Points").text);
	}

	[Fact]
	public void BuildingCostRisesByHalfAndNeedsPointsRightOfFive() {
		Game(0);
		// A placement at x = 3 is refused because it is not right of five.
		Run("click GameController OnInt 0", "mouse 3 3", "Fire1");
		Assert.Null(Find("BluCube(Clone)"));
		// The first cube at x = 7 is placed. The second pick is refused because the cost has risen
		// and the points are short.
		Run("mouse 7 3", "Fire1", "click GameController OnInt 0", "Fire1");
		Assert.Equal(1, Count("BluCube(Clone)"));
		Run("click GameController OnSpeed 10", "wait 6.2", "Fire1");
		Assert.Equal(2, Count("BluCube(Clone)"));
		// The third cube costs half as much again, so 8.4 is not enough but 0.8 more is.
		Run("click GameController OnInt 0", "wait 8.4", "Fire1");
		Assert.Equal(2, Count("BluCube(Clone)"));
		Run("wait 0.8", "Fire1");
		Assert.Equal(3, Count("BluCube(Clone)"));
	}

	[Fact]
	public void SettingsAreAppliedAtStartAndStored() {
		Level(0, "click Menu OnChangeAudio true", "click Menu OnChangeIe true", "click Menu OnChangeQuality 3");
		// The quality is moved away from the stored 3 so the next assert shows level load applying
		// the stored value.
		QualitySettings.SetQualityLevel(5);
		Run("click Menu OnLevelLoad", "wait 0.02");
		AudioListener listener = Get<AudioListener>("Camera");
		VignetteAndChromaticAberration effect = Get<VignetteAndChromaticAberration>("Camera");
		Assert.True(Get<Toggle>("Audio").isOn && Get<Toggle>("Effects").isOn && listener.enabled && effect.enabled);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Run("click GameController OnFps false", "click GameController OnChangeQuality 2", "click GameController OnChangeAudio false", "click GameController OnChangeEffects false");
		Assert.Null(Find("FPS"));
		Assert.False(listener.enabled || effect.enabled);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		// Each in-game change is written to prefs at once and read back here.
		Assert.Equal(new[] { 1, 2, 0, 0 }, new[] { "fps", "quality", "audio", "effect" }.Select(PlayerPrefs.GetInt));
		Run("click GameController OnApplication Menu");
		Assert.NotNull(Find("Menu"));
	}

	[Fact]
	public void TwoPlayersPickMoveAndPlaceTheirUnits() {
		Game(1);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		// In two-player mode E moves Red's selection marker from unit 0 to unit 1. The movement
		// keys and Q then place a kamikaze at (-7,0,1).
		Run("E", "D", "D", "D", "D", "W", "Q");
		Assert.Null(Find("RedUnit0"));
		Assert.NotNull(Find("RedUnit1"));
		Assert.Equal(new Vector3(-7, 0, 1), Find("RedKamikaze(Clone)").transform.position);
		Run("O", "J", "J", "J", "J", "K", "U", "wait 0.1");
		Assert.Equal(new Vector3(7, 0, -1), Find("BluKamikaze(Clone)").transform.position);
		// Both buys leave each side with 0 points.
		Assert.Equal(new[] { "0", "0" }, new[] { "RedPoints", "BluPoints" }.Select(n => Get<Text>(n).text));
		Run("Escape");
		Assert.NotNull(Find("CoopSettings"));
		// While CoopSettings is open, timeScale is 0.5. Closing it locks the cursor again.
		Assert.Equal(0.5f, Time.timeScale);
		Run("Escape");
		Assert.Null(Find("CoopSettings"));
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
	}

	[Fact]
	public void TwoPlayerPlacementIsArmedByAPressAndLimitedOnOneSide() {
		Game(1);
		Run("Q", "click GameController OnSpeed 10", "wait 6.2", "click GameController OnCoopRed");
		Assert.Equal(1, Count("RedCube(Clone)"));
		// After further Q presses, a second OnCoopRed places another cube.
		Run("Q", "Q", "click GameController OnSpeed 1", "click GameController OnCoopRed");
		Assert.Equal(2, Count("RedCube(Clone)"));
		// With no new Q press, a later OnCoopRed still places a third cube.
		Run("click GameController OnSpeed 10", "wait 9.2", "click GameController OnCoopRed");
		Assert.Equal(3, Count("RedCube(Clone)"));
		Run("A", "A", "L", "L");
		// The two presses each way leave Red's indicator at x = -12 and Blu's at x = 12.
		Assert.Equal(-12, Find("RedIndicator").transform.position.x);
		Assert.Equal(12, Find("BluIndicator").transform.position.x);
	}

	[Fact]
	public void SurvivalHidesTheEnemyBasesAndKeepsTheBestTime() {
		Game(2);
		Assert.Null(Find("BaseRed"));
		Assert.Null(Find("TurretRed"));
		Run("wait 2");
		Assert.StartsWith("2.0", Get<Text>("SurvivalTime").text);
		// The stored score is 2.02: the 0.02 frame inside Game plus the 2-second wait.
		Assert.Equal(2.02, PlayerPrefs.GetFloat("score"), 3);
		Run("click GameController OnApplication Game");
		float best = PlayerPrefs.GetFloat("score");
		Run("wait 1");
		// After a restart, a 1-second run does not overwrite the longer best time.
		Assert.Equal(best, PlayerPrefs.GetFloat("score"));
	}

	[Fact]
	public void BaseHitShakesTheCameraThenPutsItBack() {
		Game(0);
		// A cube hitting BaseRed moves the camera off its rest position and leaves 10 points.
		Run("click GameController OnInt 0", "mouse 7 0", "Fire1", "hit BluCube(Clone) BaseRed");
		Transform cam = Find("Camera").transform;
		Assert.NotEqual(new Vector3(0, 20, 0), cam.localPosition);
		Assert.Equal("10", Get<Text>("Points").text);
		Run("wait 0.6");
		Assert.Equal(new Vector3(0, 20, 0), cam.localPosition);
	}

	[Fact]
	public void MouseTurnsTheRigAndStopsAtTheVerticalLimit() {
		Game(0);
		// Rotation is frozen so that only the mouse look turns the rig.
		Assert.True(Get<Rigidbody>("Rig").freezeRotation);
		Run("axis Mouse X 1", "axis Mouse Y 1000");
		Transform rig = Find("Rig").transform;
		Assert.Equal(15, rig.localEulerAngles.y, 3);
		// A large upward motion stops at 300, which is -60 degrees in Unity's 0–360 euler angles.
		Assert.Equal(300, rig.localEulerAngles.x, 3);
		// The same motion turns as far when a frame takes twice as long.
		Run("click GameController OnSpeed 2", "axis Mouse X 1");
		Assert.Equal(30, rig.localEulerAngles.y, 3);
	}

	[Fact]
	public void MouseLookModesTurnOneAxisEach() {
		Game(0);
		MouseLook look = Get<MouseLook>("Rig");
		Transform rig = look.transform;
		look.axes = MouseLook.RotationAxes.MouseX;
		Run("axis Mouse X 1", "axis Mouse Y 50");
		// In MouseX mode the Y input leaves the pitch at 0 while the yaw turns to 15.
		Assert.Equal(new[] { 0, 15f }, new[] { rig.localEulerAngles.x, (float)System.Math.Round(rig.localEulerAngles.y, 3) });
		look.axes = MouseLook.RotationAxes.MouseY;
		Run("axis Mouse Y -1000", "axis Mouse X 50");
		// In MouseY mode the pitch stops at 60 and the yaw stays at 15.
		Assert.Equal(new[] { 60, 15f }, new[] { (float)System.Math.Round(rig.localEulerAngles.x, 3), (float)System.Math.Round(rig.localEulerAngles.y, 3) });
	}
}

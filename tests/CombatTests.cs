/*
 * Checks combat in the Game level from end to end. Each test loads the level, types command lines
 * like those Commands.Run takes (keys, hit and touch contacts, clicks, waits), then reads
 * components, object counts and printed lines from the scene. A destroyed object is checked by
 * Find returning null.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class CombatTests : Play {
	/// <summary>
	/// Two-player play with each side's first unit placed: RedCube at (-10, 0, 0), BluCube at (10, 0, 0).
	/// </summary>
	static void Cubes(int difficulty = 0) {
		Game(1, difficulty);
		Run("Q U");
	}

	[Fact]
	public void CubesKnockEachOtherBackDamageScoreAndExplode() {
		Cubes();
		Rigidbody blu = Get<Rigidbody>("BluCube(Clone)"), red = Get<Rigidbody>("RedCube(Clone)");
		// "wait 0.1" runs 5 more frames after the contact frame, so the deferred destroys have
		// happened before the checks.
		Run("hit BluCube(Clone) RedCube(Clone)", "wait 0.1");
		Assert.True(blu.velocity.x > 0 && red.velocity.x < 0);
		Assert.Null(Find("BluCube(Clone)"));
		Assert.Null(Find("RedCube(Clone)"));
		Assert.Equal(2, Count("Explosion(Clone)"));
		Assert.Equal(new[] { "5", "5" }, new[] { "RedPoints", "BluPoints" }.Select(n => Get<Text>(n).text));
	}

	/// <summary>
	/// Each row gives the difficulty, the gc.e points a red hit on the blu cube adds, and the
	/// points a red hit on Blu's base adds. coopCount[0] is expected to rise by 5.02 per hit at
	/// every difficulty.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 5)]
	[InlineData(1, 5, 10)]
	[InlineData(2, 10, 20)]
	[InlineData(3, 20, 40)]
	public void RedHitsAdvanceTheSpawnTimerByDifficulty(int difficulty, int cube, int baseHit) {
		Cubes(difficulty);
		GameController gc = Get<GameController>("GameController");
		Run("hit RedCube(Clone) BaseBlu");
		Assert.Equal(baseHit, gc.e);
		Assert.Equal(10.06f, gc.coopCount[0], 3);
		Run("hit RedCube(Clone) BluCube(Clone)");
		Assert.Equal(baseHit + cube, gc.e);
		Assert.Equal(15.08f, gc.coopCount[0], 3);
	}

	[Fact]
	public void CubesHopZigzagOnTheGroundAndGoOnADestroyContact() {
		Cubes();
		Rigidbody r = Get<Rigidbody>("BluCube(Clone)");
		Run("touch BluCube(Clone) Ground");
		float z = r.velocity.z;
		Run("touch BluCube(Clone) Ground");
		// The second ground touch is expected to lower the sideways z speed while the cube keeps
		// moving toward -x and upward.
		Assert.True(z > 0 && r.velocity.z < z && r.velocity.x < 0 && r.velocity.y > 0);
		Find("Ground").tag = "Destroy";
		Run("touch RedCube(Clone) Ground", "hit RedCube(Clone) Ground");
		Assert.Null(Find("RedCube(Clone)"));
	}

	[Fact]
	public void KamikazeGoesAndDamagesEnemiesNearAndFar() {
		Game(1);
		Run("Q", "click GameController OnSpeed 10", "wait 6.2", "A", "A", "A", "A", "Q", "O", "U");
		// No physics moves cubes here: put the kamikaze where its hops would take it, 2 and 6 from the red cubes.
		// It is hit before its first Update.
		Find("BluKamikaze(Clone)").transform.position = new Vector3(-8, 0, 0);
		Run("hit BluKamikaze(Clone) RedCube(Clone)");
		Assert.Null(Find("BluKamikaze(Clone)"));
		Assert.Equal(1, Count("RedCube(Clone)"));
		Assert.Equal(50, Get<CubeMove>("RedCube(Clone)").health);
		// The red cube 2 away is gone, and the one 6 away, at x = -14, stays in place with 50
		// health.
		Assert.Equal(-14, Find("RedCube(Clone)").transform.position.x);
	}

	[Fact]
	public void BaseLosesHealthAndEndsTheRoundBelow375() {
		Game(0);
		// The pointer set by "mouse 7 0" stays for the next line, so Fire1 acts at the ground
		// point (7, 0, 0) under the top-down camera.
		Run("click GameController OnInt 0", "mouse 7 0", "Fire1");
		Transform bar = Find("BaseRed").transform;
		Image fill = Get<Image>("Health");
		VignetteAndChromaticAberration effect = Get<VignetteAndChromaticAberration>("Camera");
		// The bar loses one unit every second hit, while the fill drops by 100/5000 per hit,
		// starting from 900/5000.
		int[] bars = { 4, 4, 3, 3, 2, 2 };
		for(int i = 0; i < bars.Length; i++) {
			Run("hit BluCube(Clone) BaseRed");
			Assert.Equal(15, effect.chromaticAberration);
			Assert.Equal(bars[i], bar.localScale.y);
			Assert.Equal((900 - 100 * i) / 5000f, fill.fillAmount);
		}
		Assert.Null(Find("RedLost"));
		Run("wait 0.4");
		Assert.Equal(3, effect.chromaticAberration);
		// Health is expected to stay at 300: the first of these hits takes it from 400 to below
		// 375, and the second no longer counts.
		Run("hit BluCube(Clone) BaseRed", "hit BluCube(Clone) BaseRed", "wait 0.02");
		Assert.NotNull(Find("RedLost"));
		Assert.Null(Find("HUD"));
		Assert.True(Cursor.visible);
		Assert.False(Get<MeshRenderer>("BaseRed").enabled || Get<BoxCollider>("BaseRed").enabled);
		Assert.Equal(300, Get<BaseHealth>("BaseRed").health);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(Get<MouseLook>("Rig").enabled || Get<FreeLookCam>("Rig").enabled);
	}

	[Fact]
	public void OwnBaseFallingInSurvivalHidesTheHud() {
		Game(2);
		Run("wait 5.1");
		// Takes whichever red object is active after 5.1 s, since no command placed one.
		string red = Host.Objects.First(o => o.tag == "Red").name;
		for(int i = 0; i < 7; i++) {
			Run("hit " + red + " BaseBlu");
		}
		Run("wait 0.02");
		Assert.NotNull(Find("BluLost"));
		Assert.Null(Find("HUD"));
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Fact]
	public void TurretLosesHealthShakesTheCameraAndExplodesBelowOne() {
		Cubes();
		Transform bar = Find("Bar").transform;
		for(int i = 1; i < 5; i++) {
			Run("hit BluCube(Clone) TurretRed");
			// Each hit lowers the turret's bar by one from 5, and the fifth hit removes the
			// turret.
			Assert.Equal(5 - i, bar.localScale.y);
		}
		Assert.NotEqual(new Vector3(0, 20, 0), Find("Camera").transform.localPosition);
		Run("hit BluCube(Clone) TurretRed");
		Assert.Null(Find("TurretRed"));
		Assert.Equal(1, Count("Explosion(Clone)"));
	}

	[Fact]
	public void SpawnersPlaceCubesAndACountingOneEndsAfterThree() {
		Game(1);
		Run("O", "O", "O", "E", "E", "Q U", "wait 5.1");
		Assert.Equal(1, Count("BluCube(Clone)"));
		Assert.Equal(100, Get<Rigidbody>("RedCube(Clone)").velocity.x);
		Assert.Contains("sound spawn", Printed);
		// By 15.2 s each side has three cubes, Red's counting spawner is gone and its end left one
		// explosion.
		Run("wait 10.1");
		Assert.Equal(3, Count("BluCube(Clone)"));
		Assert.Equal(3, Count("RedCube(Clone)"));
		Assert.NotNull(Find("BluSpawner(Clone)"));
		Assert.Null(Find("RedSpawner(Clone)"));
		Assert.Equal(1, Count("Explosion(Clone)"));
	}

	[Fact]
	public void ExplosionGoesAfterItsTime() {
		Cubes();
		Run("hit BluCube(Clone) RedCube(Clone)", "wait 0.9");
		Assert.Equal(2, Count("Explosion(Clone)"));
		Run("wait 0.2");
		Assert.Equal(0, Count("Explosion(Clone)"));
	}
}

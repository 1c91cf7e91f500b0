/*
 * Plays the duel level from its start: both sides begin with the same points, and Red spends some
 * of them on its spawned units. Blu picks a unit with E, moves its indicator with the keys and
 * buys with Q.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DuelTests : Play {
	[Fact]
	public void DuelStartsEvenAndBluBuysAtItsIndicator() {
		Level(2, "wait 0.02");
		GameManager m = Get<GameManager>("GameManager");
		Assert.Equal(m.startBluPoints, m.startRedPoints);
		Assert.True(m.startBluPoints % 10 == 0 && m.startBluPoints >= 100 && m.startBluPoints <= 990);
		GameObject[] red = Host.Objects.Where(o => o.name.StartsWith("Red") && o.name.EndsWith("(Clone)")).ToArray();
		// Red's remaining points are its start minus the cost of each clone. A clone's cost is
		// found by matching its name, without "(Clone)", to an index in RedObjects.
		Assert.Equal(m.startRedPoints - red.Sum(o => m.costs[m.RedObjects.ToList().FindIndex(u => u.name + "(Clone)" == o.name)]), m.currentRedPoints);
		Assert.All(red, o => Assert.Contains(o.transform.position, new[] { new Vector3(-8, 0, -2), new Vector3(-8, 0, 2) }));
		Assert.Equal(new Vector3(5, 0, 0), Find("BluIndicator").transform.position);
		m.currentBluPoints = 500;
		Run("E");
		Assert.Null(Find("BluUnit0"));
		Assert.NotNull(Find("BluUnit1"));
		Run("click GameManager OnChangeSpawnObjectInt 0", "D", "D", "D", "W", "Q", "wait 0.02");
		Assert.Equal(new Vector3(7, 0, 1), Find("BluCube(Clone)").transform.position);
		// The cube takes Blu from 500 to 400 points, so it costs 100.
		Assert.Equal("400", Get<Text>("BluPoints").text);
		Assert.Equal("" + m.currentRedPoints, Get<Text>("RedPoints").text);
	}

	[Fact]
	public void BluNeedsMoreThanTheCostAndEWrapsToTheFirstUnit() {
		Level(2, "E", "E", "E");
		Assert.NotNull(Find("BluUnit0"));
		// With exactly 100 points, Q places nothing, so Blu must hold more than the cost.
		Get<GameManager>("GameManager").currentBluPoints = 100;
		Run("Q");
		Assert.Null(Find("BluCube(Clone)"));
	}
}

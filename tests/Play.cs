using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with clean prefs and plays command lines through the example, as a player would.
/// </summary>
public abstract class Play {
	readonly StringWriter printed = new StringWriter();

	static Play() {
		Levels.Register();
	}

	protected Play() {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Host.quit = false;
		Console.SetOut(printed);
	}

	protected string[] Printed {
		get { return printed.ToString().Split(Environment.NewLine); }
	}

	protected static void Run(params string[] lines) {
		foreach(string line in lines) {
			Commands.Run(line);
		}
	}

	protected static void Level(int level, params string[] lines) {
		Host.Load(level);
		Run(lines);
	}

	/// <summary>
	/// Picks the mode and difficulty in the menu, then plays level 1 for a frame.
	/// </summary>
	protected static void Game(int coop, int difficulty = 0) {
		Level(0, "click Menu OnChangeCoop " + coop, "click Menu OnDifficult " + difficulty, "click Menu OnLevelLoad", "wait 0.02");
	}

	protected static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	protected static T Get<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static int Count(string name) {
		return Host.Objects.Count(o => o.name == name);
	}
}

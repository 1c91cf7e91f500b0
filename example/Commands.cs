/*
 * Turns one typed line into input or a queued click or contact for the next frame, then steps the
 * engine that many frames. For example, "Q U" presses both keys in one frame, and "show" prints
 * each active object's transform and UI state after its frame has run.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands: each line sets this frame's input or reports a UI event or contact, then runs frames.
/// </summary>
public static class Commands {
	public static void Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) {
			return;
		}
		int frames = 1;
		if(w[0] == "mouse" && w.Length == 3) {
			Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
		}
		else if(w[0] == "axis" && w.Length > 2) {
			// Every word between the command and the last one forms the axis name, so "axis Mouse
			// X 0.5" sets "Mouse X" to 0.5.
			Input.axes[string.Join(" ", w[1..^1])] = Number(w[^1]);
		}
		else if(w[0] == "click" && w.Length > 2) {
			GameObject o = Find(w[1]);
			if(o) {
				Host.Click(o, w[2], w.Length > 3 ? string.Join(" ", w[3..]) : null);
			}
		}
		else if((w[0] == "hit" || w[0] == "touch") && w.Length == 3) {
			GameObject a = Find(w[1]), b = Find(w[2]);
			if(a && b) {
				Host.Contact(a, b, w[0] == "touch");
			}
		}
		else if(w[0] == "wait" && w.Length == 2) {
			// Rounded to whole 0.02 s steps and at least one: "wait 0.1" runs 5 frames, and "wait
			// 0" runs 1.
			frames = Math.Max(1, (int)Math.Round(Number(w[1]) / Host.Step));
		}
		else if(w[0] == "show") {
		}
		else if(w.All(k => k == "Fire1" || Enum.IsDefined(typeof(KeyCode), k))) {
			Input.down.UnionWith(w);
		}
		else {
			Console.WriteLine("unknown command: " + line);
		}
		for(int i = 0; i < frames && !Host.quit; i++) {
			Host.Frame();
		}
		if(w[0] == "show") {
			Show();
		}
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static GameObject Find(string name) {
		GameObject o = GameObject.Find(name);
		if(!o) {
			Console.WriteLine("no object " + name);
		}
		return o;
	}

	static void Show() {
		foreach(GameObject o in Host.Objects) {
			Text text = o.GetComponent<Text>();
			Image image = o.GetComponent<Image>();
			Toggle toggle = o.GetComponent<Toggle>();
			Console.WriteLine(o.name + " [" + o.tag + "] " + o.transform.position + " scale " + o.transform.localScale
				+ (text ? " text \"" + text.text + "\"" : "")
				+ (image ? " image " + (image.sprite ? image.sprite.name : "none") + " fill " + image.fillAmount.ToString(CultureInfo.InvariantCulture) : "")
				+ (toggle ? " toggle " + (toggle.isOn ? "on" : "off") : ""));
		}
	}
}

// Stand-in for Unity's value types and small static services (UnityEngine), written from the calls in
// src/. Input is set by the host for one frame; PlayerPrefs live in a plain text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward {
			get { return new Vector3(0, 0, 1); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float f) {
			return new Vector3(a.x * f, a.y * f, a.z * f);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp(t, 0, 1);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public static Quaternion identity {
			get { return new Quaternion { w = 1 }; }
		}
	}

	public struct Color {
		public float r, g, b, a;

		public static Color red {
			get { return new Color { r = 1, a = 1 }; }
		}
	}

	public struct LayerMask {
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	/// <summary>
	/// Only these keys exist, and their numeric values differ from Unity's KeyCode.
	/// </summary>
	public enum KeyCode { A, D, E, I, J, K, L, O, Q, S, U, W, Escape }

	public enum CursorLockMode { None, Locked }

	public enum ForceMode { Impulse }

	public static class Mathf {
		public static float Clamp(float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// max is excluded.
		/// </summary>
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}

		public static float Range(float min, float max) {
			// NextDouble stays below 1, so max is never returned, unlike Unity's float Range,
			// which includes max.
			return min + (float)random.NextDouble() * (max - min);
		}

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do {
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				} while(Vector3.Distance(v, new Vector3()) > 1);
				return v;
			}
		}
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// Host.Step times timeScale, set at the start of each frame.
		/// </summary>
		public static float deltaTime;
	}

	/// <summary>
	/// The host puts the keys and buttons pressed and the axes moved in one frame; the pointer stays where it was put.
	/// </summary>
	public static class Input {
		public static readonly HashSet<string> down = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key.ToString());
		}

		public static bool GetButtonDown(string name) {
			return down.Contains(name);
		}

		public static float GetAxis(string name) {
			// An axis not set this frame reads 0, even a name Unity does not define; Unity throws
			// an ArgumentException for such a name.
			return axes.TryGetValue(name, out float v) ? v : 0;
		}
	}

	public static class Cursor {
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class QualitySettings {
		static int level;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) {
			level = index;
		}

		public static int GetQualityLevel() {
			return level;
		}
	}

	/// <summary>
	/// Kept as KEY=VALUE lines in a file in the working folder, written on every change.
	/// </summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get { return values ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>(); }
		}

		public static int GetInt(string key) {
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		}

		public static float GetFloat(string key) {
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
		}

		public static void SetInt(string key, int value) {
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void DeleteAll() {
			values = new Dictionary<string, string>();
			File.Delete(path);
		}

		static void Set(string key, string value) {
			Values[key] = value;
			File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {
		public static void LoadLevel(int index) {
			Host.next = index;
		}

		public static void LoadLevel(string name) {
			Host.next = Host.names.IndexOf(name);
			if(Host.next < 0) {
				Debug.Log("Level '" + name + "' couldn't be loaded");
			}
		}

		public static void Quit() {
			Debug.Log("quit");
			Host.quit = true;
		}

		public static void OpenURL(string url) {
			Debug.Log("open " + url);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		/// <summary>
		/// Draws nothing, unlike Unity, which draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
		}
	}

	/// <summary>
	/// The only collider is the ground plane y = 0.
	/// </summary>
	public static class Physics {
		/// <summary>
		/// layerMask is ignored, unlike Unity, which hits only colliders on the mask's layers.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, LayerMask layerMask) {
			hit = new RaycastHit();
			float d = ray.direction.y < 0 ? ray.origin.y / -ray.direction.y : -1;
			if(d < 0 || d > maxDistance) {
				return false;
			}
			hit.point = ray.origin + ray.direction * d;
			return true;
		}
	}
}

// Stand-in for Unity's built-in components, UI controls and standard-asset image effect, written from the
// calls in src/: plain fields, no physics, rendering or sound of their own.
using System;
using UnityEngine;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspectorAttribute : Attribute {
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool freezeRotation;

		public void AddForce(Vector3 force, ForceMode mode) {
			velocity += force * (1 / mass);
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1;

		public void PlayOneShot(AudioClip clip) {
			Debug.Log("sound " + clip?.name);
		}
	}

	public class AudioListener : Behaviour {
	}

	public class MeshRenderer : Behaviour {
	}

	public class BoxCollider : Behaviour {
	}

	/// <summary>
	/// Looks straight down: a screen point (x, y) is the world point (x, z = y) below the camera.
	/// </summary>
	public class Camera : Behaviour {
		public Ray ScreenPointToRay(Vector3 p) {
			return new Ray(new Vector3(p.x, transform.position.y, p.y), new Vector3(0, -1, 0));
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Toggle : Behaviour {
		public bool isOn;
	}

	public class Dropdown : Behaviour {
	}
}

namespace UnityStandardAssets.ImageEffects {

	public class VignetteAndChromaticAberration : Behaviour {
		public float chromaticAberration = 0.2f;
	}
}

namespace UnityStandardAssets.Cameras {
}

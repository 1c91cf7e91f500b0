/*
 * Destroys its object once more than time seconds have passed since its first Update.
 */
using UnityEngine;

public class DestroyAfter : MonoBehaviour {

	private float timer;
	public float time;

	void Start () {
	
	}
	
	void Update () {
	
		timer += Time.deltaTime;

		if (timer > time) {

			Destroy(gameObject);

		}

	}

}

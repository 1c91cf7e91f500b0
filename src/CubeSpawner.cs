/*
 * Spawns a prefab at point every TimePerSpwan seconds. Without counter it spawns forever. With
 * counter it launches spawnCount cubes, each with a sound and an impulse, then explodes and
 * removes itself.
 */
using UnityEngine;

public class CubeSpawner : MonoBehaviour {

	private float timer;
	public float TimePerSpwan = 5f;

	public Transform point;
	public GameObject cube;
	public bool turret;
	public bool counter;
	public int spawnCount;
	public GameObject explosion;
	public Vector3 force = new Vector3 (100,0,0);
	public AudioClip a;


	void Start () {

	}
	
	void Update () {

		timer += Time.deltaTime;

		if (!counter) {

			if (timer > TimePerSpwan) {
				
				Instantiate (cube, point.transform.position, Quaternion.identity);

				// Resetting to zero drops any overshoot, so each interval is at least
				// TimePerSpwan.
				timer = 0;

			}

		}

		if (counter && spawnCount > 0) {

			if (timer > TimePerSpwan) {

				GetComponent<AudioSource> ().PlayOneShot (a);

				GameObject g = Instantiate (cube, point.transform.position, Quaternion.identity);

				if (g.GetComponent<Rigidbody> ()) {

					g.GetComponent<Rigidbody> ().AddForce (force, ForceMode.Impulse);
				
				}

				spawnCount--;

				timer = 0;
			
			}

		}

		// A counter spawner that starts at 0 destroys itself on its first Update. A negative count
		// never spawns and never dies.
		if (counter && spawnCount == 0) {

			Instantiate (explosion, transform.position, transform.rotation);
			Destroy (gameObject);

		}
		
	}
}

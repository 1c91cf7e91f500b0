/*
 * Drives a physics cube that reacts to whatever it collides with. It bounces off turrets and
 * damages them, fights cubes tagged enemyId, damages the matching base and keeps hopping while
 * touching the ground. Other cubes lower its health through OnDamage. A normal cube explodes in
 * Update once its health reaches zero. A kamikaze cube explodes on touching an enemy and splashes
 * damage on enemies nearby. Score fields e and coopCount and the camera shake all go through the
 * GameController found in Start.
 */
using UnityEngine;

public class CubeMove : MonoBehaviour {

	public Rigidbody r;
	public string enemyId = "Red";

	public Vector3 f;
	public float[] fx;
	public float[] fy;
	public float[] fz;
	public GameObject explosion;
	GameObject gc;

	public int health = 100;
	public bool camikaze;
	public int damage = 100;
	/// <summary>
	/// Toggles between 0 and 1, so successive ground hops alternate their z direction.
	/// </summary>
	int ninjaCount;

	public GameObject expl;
	public GameObject e;
	GameObject[] CubeObj;
	public GameObject explKami;
	public AudioClip bounce;
	public AudioClip baseEff;

	void Start () {

		// Every later score or shake call depends on an object with exactly this name existing.
		gc = GameObject.Find ("GameController");

	}
	

	void Update () {

		// Kamikaze cubes skip this check and are removed only in OnKamikaze.
		if (!camikaze) {
			
			if (health <= 0) {

				Instantiate (explosion, transform.position, Quaternion.identity);
				Destroy (gameObject);

			}

		}

	}

	void OnCollisionEnter (Collision col){

		if (col.gameObject.tag == "Destroy") {
			Destroy (gameObject);
		} else if(col.gameObject.tag == "Turret"){

			// fx, fy and fz each need at least two entries, and the negated x range pushes the
			// cube back.
			f.x = Random.Range (-fx [0], -fx [1]);
			f.y = Random.Range (fy [0], fy [1]);
			r.AddForce (f * Time.deltaTime, ForceMode.Impulse);
			// The turret script is read from the root of the hit object, not the collider itself.
			col.gameObject.transform.root.GetComponent<turret>().health -=damage;
			gc.GetComponent<GameController>().OnShake(0,10);
			GetComponent<AudioSource> ().PlayOneShot (baseEff);

		} else if(col.gameObject.tag == enemyId){

		if (!camikaze) {

				f.x = Random.Range (-fx [0], -fx [1]);
				f.y = Random.Range (fy [0], fy [1]);
				r.AddForce (f * Time.deltaTime, ForceMode.Impulse);

				if (enemyId == "Red") {

					if (PlayerPrefs.GetInt ("coop") == 1) {
						gc.GetComponent<GameController> ().coopCount [1] += 5f;
					}

					gc.GetComponent<GameController> ().OnShake (5, 0);

				} else {
					
					// Points per enemy hit depend on difficulty: 0 adds 0, 1 adds 5, 2 adds 10 and
					// 3 adds 20, while any other value adds nothing.
					if (PlayerPrefs.GetInt ("difficult") == 0) {

						gc.GetComponent<GameController> ().e += 0;

					}

					if (PlayerPrefs.GetInt ("difficult") == 1) {

						gc.GetComponent<GameController> ().e += 5;

					}

					if (PlayerPrefs.GetInt ("difficult") == 2) {

						gc.GetComponent<GameController> ().e += 10;

					}

					if (PlayerPrefs.GetInt ("difficult") == 3) {

						gc.GetComponent<GameController> ().e += 20;

					}

					if (PlayerPrefs.GetInt ("coop") == 1) {
						gc.GetComponent<GameController> ().coopCount [0] += 5f;
					}
				
				}

				// The struck cube loses this cube's damage, and its own Update destroys it at
				// zero.
				col.gameObject.GetComponent<CubeMove> ().OnDamage (damage);

			} else {

				OnKamikaze ();
			}

		} else if(col.gameObject.tag == ("Base" + enemyId)) {

			// The doubled x range gives a stronger knockback off a base than off a cube.
			f.x = Random.Range (-fx [0]*2, -fx [1]*2);
			f.y = Random.Range (fy [0], fy [1]);

			GetComponent<AudioSource> ().volume = 1f;
			GetComponent<AudioSource> ().PlayOneShot (baseEff);

			if (enemyId == "Red") {

				if (PlayerPrefs.GetInt ("coop") == 1) {
					gc.GetComponent<GameController> ().coopCount [1] += 10f;
				}

				gc.GetComponent<GameController> ().OnShake (10, 15);

			} else {

				gc.GetComponent<GameController> ().shakeAmount = 15;
				gc.GetComponent<GameController> ().sh = true;

				// A base hit pays double the points of a cube hit: 5, 10, 20 or 40.
				if (PlayerPrefs.GetInt ("difficult") == 0) {

					gc.GetComponent<GameController> ().e += 5;

				}

				if (PlayerPrefs.GetInt ("difficult") == 1) {

					gc.GetComponent<GameController> ().e += 10;

				}

				if (PlayerPrefs.GetInt ("difficult") == 2) {

					gc.GetComponent<GameController> ().e += 20;

				}

				if (PlayerPrefs.GetInt ("difficult") == 3) {

					gc.GetComponent<GameController> ().e += 40;

				}

				if (PlayerPrefs.GetInt ("coop") == 1) {
					gc.GetComponent<GameController> ().coopCount [0] += 10f;
				}
			
			}

			// The base object must carry a BaseHealth component.
			col.gameObject.GetComponent<BaseHealth> ().GetDamage (damage);
			r.AddForce (f * Time.deltaTime, ForceMode.Impulse);

		}else {

		}

	}

	public void OnDamage (int d){

		health -= d;

	}

	public void OnKamikaze(){

		Instantiate (explKami, transform.position, Quaternion.identity);

		if (enemyId == "Red") {

			gc.GetComponent<GameController> ().OnShake (5, 5);

		}

		// CubeObj is found as the kamikaze explodes, so it holds no cube destroyed earlier and is set
		// even before the first Update. Its entries are re-checked by tag.
		CubeObj = GameObject.FindGameObjectsWithTag (enemyId);
		if (CubeObj.Length > 0) {

			foreach (GameObject o in CubeObj){

				float distance = Vector3.Distance (o.transform.position, transform.position);

				// Both checks can pass, so a cube within 5 units takes damage plus damage/2, for
				// example 100 + 50 = 150. A cube between 5 and 10 units takes only 50.
				if (o.tag == enemyId && distance < 5f) {

					o.GetComponent<CubeMove> ().OnDamage (damage);

				}

				if (o.tag == enemyId && distance < 10f) {

					o.GetComponent<CubeMove> ().OnDamage (damage/2);

				}

			}

		}

		Destroy (gameObject);
	
	}

	void OnCollisionStay (Collision col){

		if (col.gameObject.tag == "Ground") {

			f.x = Random.Range (fx [0], fx [1]);
			f.y = Random.Range (fy [0], fy [1]);

			// On each ground-contact frame the z sign flips, so the cube zigzags while being
			// pushed along +x.
			if (ninjaCount == 0) {

				f.z = Random.Range (fz [0], fz [1]);
				ninjaCount = 1;
				r.AddForce (f * Time.deltaTime, ForceMode.Impulse);

			} else {

				f.z = Random.Range (-fz [0], -fz [1]);
				ninjaCount = 0;
				r.AddForce (f * Time.deltaTime, ForceMode.Impulse);
			}
		}


	}

}

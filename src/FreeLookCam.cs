/*
 * Moves a placement indicator to the whole-unit point under the mouse and, on Fire1, asks
 * GameController to place a cube there. Showing the indicator and placing a cube both need build
 * mode to be on and t to be above pointsNecessary.
 */
using UnityEngine;

public class FreeLookCam : MonoBehaviour {

	public LayerMask layer;
	public Transform indicator;
	public Camera camera;
	public float XSpeed = 1f;
	public float ZSpeed = 1f;
	public float range = 150;

	GameObject gc;

	void Start () {

		gc = GameObject.Find ("GameController");

	}
	
	void Update () {

		if (gc.GetComponent<GameController> ().build == true && gc.GetComponent<GameController>().t > gc.GetComponent<GameController>().pointsNecessary) {

			indicator.gameObject.SetActive (true);

		} else {

			indicator.gameObject.SetActive (false);

		}

		float h = Input.GetAxis ("Horizontal") * Time.deltaTime;
		float v = Input.GetAxis ("Vertical") * Time.deltaTime;

		RaycastHit hit;

		Ray ray = camera.ScreenPointToRay (new Vector3 (Input.mousePosition.x, Input.mousePosition.y,0f));
	
		if (Physics.Raycast (ray, out hit, range, layer)) {

			// The cast to int truncates toward zero, snapping to whole units: 5.7 gives 5 and -2.3
			// gives -2.
			int cx = (int)hit.point.x;
			int cz = (int)hit.point.z;

			// Hits at x of 4 or below are ignored, so the indicator stays where it was.
			if (cx > 4) {
			indicator.position =  new Vector3 (cx, hit.point.y, cz);

				if (Input.GetButtonDown ("Fire1") && gc.GetComponent<GameController>().build == true && gc.GetComponent<GameController>().t > gc.GetComponent<GameController>().pointsNecessary) {

					gc.GetComponent<GameController> ().OnCubePosition (indicator.position);

				}

			}

		}

		// Debug line that shows the camera's forward direction.
		Debug.DrawRay (transform.position, transform.TransformDirection (Vector3.forward), Color.red);

	}


}

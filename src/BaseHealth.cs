/*
 * Tracks a base's hit points and shows them three ways: the object's vertical scale and two Image
 * fill bars. Start loads health from PlayerPrefs, replacing the default of 1000. CubeMove lowers
 * it through GetDamage, which also flashes a chromatic aberration effect. Once health drops below
 * 375, OnFinish shows the end panel and disables the base.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class BaseHealth : MonoBehaviour {

	public GameObject panel;
	public GameObject hudCoop;
	public GameObject hud;
	public GameObject o;
	public Image img;
	public Image coop;
	public int health = 1000;
	public VignetteAndChromaticAberration e;

	void Start () {

		health = PlayerPrefs.GetInt("health");

		// This is integer division, so the scale moves in steps: health 1000 gives 5, 399 gives 1
		// and 199 gives 0.
		transform.localScale = new Vector3 (1,(health/200),1);
		
	}
	
	void Update () {

		transform.localScale = new Vector3 (1,(health/200),1);

		// Negative health leaves the bar empty, and 2500 fills it half way.
		if (health/5000f < 0f) {

			img.fillAmount = 0;

		} else {

			img.fillAmount = (health/5000f);
		
		} 

		if (health/5000f < 0f) {

			coop.fillAmount = 0;

		} else {

			coop.fillAmount = (health/5000f);

		} 

		// While health stays under 375, OnFinish runs again on every frame.
		if (health < 375) {

			OnFinish ();

		}
	
	}

	public void GetDamage (int d){

		StartCoroutine (effects ());
	
		// Once health is positive, one hit can still push it below zero.
		if (health > 0) {
			
			health -= d;
		
		}

	}

	public void OnFinish(){

		panel.SetActive (true);

		if (PlayerPrefs.GetInt ("coop") != 1) {

			hud.SetActive (false);

		} else {

			hudCoop.SetActive (false);
		}

		o.tag = "Untagged";
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
		GetComponent<MeshRenderer> ().enabled = false;
		GetComponent<BoxCollider>().enabled = false;

	}

	IEnumerator effects(){

		e.chromaticAberration = 15f;
		// The wait lasts about 15 frames at the current frame time.
		yield return new WaitForSeconds (15f * Time.deltaTime);
		e.chromaticAberration = 3f;
	}


}

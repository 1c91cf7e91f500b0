/*
 * Scales c on Y to health/100, so 500 gives 5, and replaces the object with the expl prefab once
 * health drops below 1.
 */
using UnityEngine;

public class turret : MonoBehaviour {
	
	public GameObject expl;
	public float health = 500;
	public GameObject c;

	void Start () {
		
	}

	void Update () {
		c.transform.localScale = new Vector3(1,health/100,1);
		
		if(health < 1) {
			Instantiate(expl,transform.position,transform.rotation);
			Destroy(gameObject);
		}
	}
}

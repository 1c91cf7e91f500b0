/*
 * Sets up a points match between blue units, placed by the player, and red units, placed at
 * random. When the saved "coop" value is 0, both sides get the same budget of 100 to 990 in steps
 * of 10, and red spends its share once at start. Update then shows both totals, cycles the blue
 * unit with E, moves the blue indicator with WASD and buys with Q, highlighting the selected
 * unit's UI for each side.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	
	[Header("Info")]
	public bool isSinglePlayer;
	public bool isCoOp;
	
	[Header("Blu")]
	public GameObject[] BluObjects;
	public GameObject[] uiObjBlu;
	[HideInInspector]
	public int BluInt;
	public int startBluPoints;
	public int currentBluPoints;
	public Text textBluPoints;
	public GameObject noteBlu;
	public GameObject indicatorBlu;
	
	[Header("Red")]
	public GameObject[] RedObjects;
	public GameObject[] uiObjRed;
	public Transform[] RedPoints;
	[HideInInspector]
	public int RedInt;
	public int startRedPoints;
	public int currentRedPoints;
	public Text textRedPoints;
	public GameObject noteRed;
	public GameObject indicatorRed;
	
	[Header("Other")]
	public int[] costs;
	public AudioClip OnOverSound;
	public AudioClip OnClickSound;

	void Start () {
		if(PlayerPrefs.GetInt("coop") == 0) {
			isCoOp = false;
		}
		else {
			isCoOp = true;
		}
		
		isSinglePlayer = !isCoOp;
		if(isSinglePlayer) {
			// Random.Range with ints excludes the upper bound, giving 10 to 99 before multiplying.
			int startPoints = Random.Range(10,100) * 10;
			startBluPoints = startPoints; startRedPoints = startPoints;
			// Adds to any points already set on the component.
			currentBluPoints += startBluPoints; currentRedPoints += startRedPoints;
			OnDeploySpawnRedObject();
		}
		if(isCoOp) {
		}
	}

	void Update () {
		if(isSinglePlayer) {
			
			//Points
			textBluPoints.text = "" + currentBluPoints;
			textRedPoints.text = "" + currentRedPoints;
			
			if(Input.GetKeyDown(KeyCode.E)){
				if(BluInt < BluObjects.Length - 1) {
					BluInt++;
				}
				else {
					BluInt = 0;
				}
				GetComponent<AudioSource>().PlayOneShot(OnOverSound);
			}
			
			for(int i = 0; i < BluObjects.Length; i++) {
				if(i != BluInt) {
					uiObjBlu[i].SetActive(false);
				}
				else {
					uiObjBlu[i].SetActive(true);
				}
			}
			for(int i = 0; i < RedObjects.Length; i++) {
				if(i != RedInt) {
					uiObjRed[i].SetActive(false);
				}
				else {
					uiObjRed[i].SetActive(true);
				}
			}
			
			//Transform
			if(Input.GetKeyDown(KeyCode.A)){
				indicatorBlu.transform.localPosition += new Vector3(-1,0,0);
			}
			if(Input.GetKeyDown(KeyCode.D)){
				if(indicatorBlu.transform.localPosition.x != 7) {
					indicatorBlu.transform.localPosition += new Vector3(1,0,0);
				}
			}
			if(Input.GetKeyDown(KeyCode.W)){
				indicatorBlu.transform.localPosition += new Vector3(0,0,1);
			}
			if(Input.GetKeyDown(KeyCode.S)){
				indicatorBlu.transform.localPosition += new Vector3(0,0,-1);
			}
			if(Input.GetKeyDown(KeyCode.Q)){
				OnDeploySpawnBluObject();
			}
		}
		if(isCoOp) {
		}
	}
	public void OnChangeSpawnObjectInt (int i) {
		BluInt = i;
	}
	public void OnDeploySpawnBluObject() {
		// Strictly greater: 200 points cannot buy a unit costing 200.
		if(currentBluPoints > costs[BluInt]) {
			Instantiate(BluObjects[BluInt],indicatorBlu.transform.position,Quaternion.identity);
			currentBluPoints -= costs[BluInt];
		}
	}
	public void OnDeploySpawnRedObject() {
		// Draws a random unit for each red point by index; an unaffordable draw leaves that point
		// empty without retrying, and RedInt keeps the last draw for the UI highlight.
		for(int i = 0; i < RedObjects.Length - 1; i++) {
			RedInt = Random.Range(0,RedObjects.Length);
			if(currentRedPoints > costs[RedInt]) {
				indicatorRed.transform.position = RedPoints[i].transform.position;
				Instantiate(RedObjects[RedInt],RedPoints[i].transform.position,Quaternion.identity);
				currentRedPoints -= costs[RedInt];
				// The used point is cleared from RedPoints.
				RedPoints[i] = null;
			}
		}
	}
}

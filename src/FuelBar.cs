/*
 * Moves a fuel pickup forward along its own z axis and destroys it once it falls 20 units behind
 * the player. On contact with the player it tops up fuel by 0.5 and removes itself.
 */
using UnityEngine;

public class FuelBar : MonoBehaviour {


	GameObject playerVeh;
	float distBuffer=20;
	float speed=10;
	int health=3;
	bool isDamaged;
	public bool isStaticObs;
	InfRacer_GameManager gameManager;

	// Use this for initialization
	void Start () {
	playerVeh = GameObject.FindGameObjectWithTag("Player");
	gameManager=GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
	
	if(!isStaticObs){
	// Random.Range with int arguments excludes the upper bound, so this gives 2, 3 or 4.
	speed=Random.Range(2,5);
	}else{
	speed=gameManager.speed*0.5f;
	}
	}
	
	
	// Update is called once per frame
	void Update () {
    transform.Translate(Vector3.forward * speed * Time.deltaTime);
	
	if(transform.position.z<playerVeh.transform.position.z-distBuffer){
	Destroy(gameObject);
	}
	}
	
	void OnTriggerEnter(Collider col){
	if(col.transform.CompareTag("Player")){
	gameManager.TopupFuel(0.5f);
	Destroy(gameObject);
	}
	}

}

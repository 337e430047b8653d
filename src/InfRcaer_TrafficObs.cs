/*
 * Drives an obstacle backward along its local z axis and destroys it once it is 20 units behind
 * the player. A moving obstacle gets a random speed from 10 to 19; a static one uses the manager's
 * speed. Once health is zero or less, it stops moving, shows the explosion and destroys itself 0.2
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class InfRcaer_TrafficObs : MonoBehaviour {


	GameObject playerVeh;
	public GameObject explosion;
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
		speed=Random.Range(10,20);
		}else{
		speed=gameManager.speed;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	if(transform.position.z<playerVeh.transform.position.z-distBuffer){
	Destroy(gameObject);
	}
	
	
	// isDamaged ensures the destroy coroutine starts only once and freezes movement from then on.
	if(health<=0 && !isDamaged){
	isDamaged=true;
	StartCoroutine(DestroyObjs());
	}
	else if(!isDamaged){
    transform.Translate(-Vector3.forward * speed * Time.deltaTime);
	}
	}
	
	
	IEnumerator DestroyObjs(){
	if(explosion){
	explosion.SetActive(true);
	}
	yield return new WaitForSeconds(0.2f);
	Destroy(gameObject);
	}
	
	

	
	
	
}

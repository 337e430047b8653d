/*
 * When the player enters this trigger, reports a close call at this position to the game manager.
 * It then ignores further entries for three seconds, using the isUpdating flag that the coroutine
 * sets and clears.
 */
using UnityEngine;
using System.Collections;

public class CloseCallsDetector : MonoBehaviour {
	
	InfRacer_GameManager gameManager;
	
	// Use this for initialization
	void Start () {
	gameManager=GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
	}
	
	bool isUpdating;
	void OnTriggerEnter(Collider col){
		if(col.transform.CompareTag("Player")){
			if(!isUpdating){
				StartCoroutine(DelayAndUpdate());
				gameManager.UpdateCloseCalls(transform.position);
			}
		}
	}
	
	IEnumerator DelayAndUpdate(){
		isUpdating=true;
		yield return new WaitForSeconds(3);
		isUpdating=false;
	}
}

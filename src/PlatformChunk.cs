/*
 * Scrolls one road chunk toward negative z in FixedUpdate once PlatformChunk.isReady is set,
 * scaled by the manager's speed and accelFactor. Once the chunk is a full chunkLength behind the
 * origin, it goes to PlatformManager.RePosition. In TwoWay, TimerMode and FreeRide, the signal is
 * hidden and green. In other modes the signal shows, its triggers turn on after 2 seconds, and
 * ResetSignal sets it red with 70% odds. ChangeSignal shows the traffic panel and starts
 * SignalOnOff, which flips the light after 5 seconds; StopSignalCoroutine cancels that and reports
 * a violation if the light is still red.
 */
using UnityEngine;
using System.Collections;

public class PlatformChunk : MonoBehaviour {

	/// <summary>
	/// These fields are static, so every chunk and PlatformManager share the 486-unit spacing and
	/// the single isReady switch.
	/// </summary>
	public static float chunkLength=486;
    public static float speed;
    public static bool isReady;

	InfRacer_GameManager gameManager;
	
	public bool isSignalAvailable;
	public GameObject Signal;
	public Material matSignal;
	public Texture signalRed,signalGreen;
	bool isSignalRed;
	
	GameObject playerVeh;

	IEnumerator couroutine;
	bool isSignal;
	
	
	#region /// Light Traffic Controlling
	public GameObject EntryTrigger;
	public GameObject ExitTrigger;
	#endregion

	// Use this for initialization
	void Start () {
	gameManager=GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
	
	if (gameManager.gameModes==InfRacer_GameManager.InfiniteRacer_GameModes.TwoWay ||
		gameManager.gameModes==InfRacer_GameManager.InfiniteRacer_GameModes.TimerMode ||
		gameManager.gameModes==InfRacer_GameManager.InfiniteRacer_GameModes.FreeRide){
	
		if(isSignalAvailable){
		Signal.SetActive(false);
		matSignal.mainTexture=signalGreen;
		isSignal=false;
    	}
	}
	else{
	
	
		if(isSignalAvailable){
		EntryTrigger.SetActive(false);		ExitTrigger.SetActive(false);
		StartCoroutine(EnableAfterDelay());
		Signal.SetActive(true);
		isSignal=true;
    	}
	}
    ResetSignal();

    // The enumerator is only created here; it runs once ChangeSignal starts it.
    couroutine = SignalOnOff();
	}
	
	
	void FixedUpdate () {
	if(isReady){
    transform.Translate(-Vector3.forward * gameManager.speed * Time.fixedDeltaTime * gameManager.accelFactor);
		}
	
	
	// With chunkLength 486, a chunk is recycled as soon as its z reaches -486 or less.
	if (transform.position.z<=-chunkLength){
	PlatformManager.instance.RePosition(this.transform);
	}
	}
	
	
	IEnumerator SignalOnOff(){
    yield return new WaitForSeconds(5f);
    
			// An enabled collider means a red light. Turning it off switches to green and also
			// shows the go popup.
			if(Signal.GetComponent<BoxCollider>().enabled){
			Signal.GetComponent<BoxCollider>().enabled=false;
			matSignal.mainTexture=signalGreen;
			
			isSignalRed=false;
			gameManager.ShowTrafficGreen();
			gameManager.ShowGoPopup();
			}
			else{
			Signal.GetComponent<BoxCollider>().enabled=true;
			matSignal.mainTexture=signalRed;
			isSignalRed=true;
			gameManager.ShowTrafficRed();
			}
			
            
			gameManager.HideTrafficPanel();
		}
	
	public void ChangeSignal(){
	if(!isSignal){
	return;
	}
			if(isSignalRed){
			gameManager.ShowTrafficRed();
			}
			else{
			gameManager.ShowTrafficGreen();
			}
            gameManager.ShowTrafficPanel();
			// A finished enumerator doesn't run again, so a reused chunk starts a fresh one.
			couroutine = SignalOnOff();
			StartCoroutine(couroutine);
	 

	}
	
	public void StopSignalCoroutine(){
	if(!isSignal){
	return;
	}
	// StopCoroutine is given the same enumerator that ChangeSignal started, so it halts only that
	// run.
	StopCoroutine(couroutine);
	
	gameManager.HideTrafficPanel();
	// A light still red when this is called counts as a traffic violation.
	if(isSignalRed)
	{
	gameManager.UpdateTrafficViolation();
	}
	}
	
	
	
	IEnumerator EnableAfterDelay(){
	yield return new WaitForSeconds(2);
	EntryTrigger.SetActive(true);
	ExitTrigger.SetActive(true);
	}
	
	
	public void ResetSignal(){
		if(isSignalAvailable){
		if (gameManager.gameModes==InfRacer_GameManager.InfiniteRacer_GameModes.TwoWay ||
		gameManager.gameModes==InfRacer_GameManager.InfiniteRacer_GameModes.TimerMode||
		gameManager.gameModes==InfRacer_GameManager.InfiniteRacer_GameModes.FreeRide){
	
		if(isSignalAvailable){
		Signal.SetActive(false);
		matSignal.mainTexture=signalGreen;
		isSignal=false;
    	}
	}
	
	else{
	
	
	// Random.Range(0,10) gives 0–9, so the values 3–9 make 7 resets in 10 red.
	if(Random.Range(0,10)>=3){
			Signal.GetComponent<BoxCollider>().enabled=true;
			matSignal.mainTexture=signalRed;
			gameManager.ShowTrafficRed();
			isSignalRed=true;
	}
	else{
			Signal.GetComponent<BoxCollider>().enabled=false;
			matSignal.mainTexture=signalGreen;
			gameManager.ShowTrafficGreen();
			isSignalRed=false;
	}
    	}
		}
	}
}

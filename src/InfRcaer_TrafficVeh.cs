/*
 * Controls one traffic car. Start picks a random body material and a speed factor between 0.1 and
 * 0.5, and records the game mode. Each unpaused frame, a forward raycast from sensorTransmitter
 * slows the car behind other traffic, or stops it at a signal outside two-way mode. The car is
 * destroyed when it is more than 20 units behind the player or more than 180 units away. When lane
 * switching is enabled and the player's z passes 30 units short of the car, a coroutine slides the
 * car to a neighbouring lane if no other collider is close.
 */
using UnityEngine;
using System.Collections;

public class InfRcaer_TrafficVeh : MonoBehaviour {


	GameObject playerVeh;
	float distBuffer=20;
	public GameObject explosion;
	public GameObject fullBody;
	
	bool isDamaged;
	InfRacer_GameManager gameManager;
	public bool isShootable;
	float initXPos;
	bool isLaneSwitchable;
	public GameObject[] indicators;
	float speed=5;int dir=-1;
	float switchSpeed=0.1f;
	
	GameObject bgmObj;
	GameObject vfxObj;
	int currentWeaponId;
	
	#region Material Changer
	public GameObject matBody;
	public Material[] myMaterials;
	#endregion
	
	
	#region Sensor Code
	public GameObject sensorTransmitter;
	float sensorLength=120;
	float speedFactor=0.5f;
	float defSpeed;
	bool isTwoWayMode;
	bool isFreeRideMode;
	#endregion
	bool isDamageReady;

	// Use this for initialization
	void Start () {
	
	bgmObj=GameObject.FindGameObjectWithTag("bgm");
	vfxObj=GameObject.FindGameObjectWithTag("vfx");
	
		// An empty material array leaves the body's material unchanged.
		if(myMaterials.Length>0){
		matBody.GetComponent<Renderer>().material=myMaterials[Random.Range(0,myMaterials.Length)];
		}
	
		
	playerVeh = GameObject.FindGameObjectWithTag("Player");
		gameManager=GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
	
	speed=Random.Range(0.1f,0.5f);
	defSpeed=speed;
	
	initXPos=this.transform.position.x;
	if(indicators.Length>0){
	// Any non-empty indicators array needs at least two entries. Index 0 is shown for moves toward
	// LanePoints[0], and index 1 for moves toward higher lanes.
	indicators[0].SetActive(false);indicators[1].SetActive(false);
	
	}
	
	if (gameManager.gameModes==InfRacer_GameManager.InfiniteRacer_GameModes.TwoWay){
	isTwoWayMode=true;
	}
	else{
	isTwoWayMode=false;
	}
	if (gameManager.gameModes==InfRacer_GameManager.InfiniteRacer_GameModes.FreeRide){
	isFreeRideMode=true;
	}
	else{
	isFreeRideMode=false;
	}
	
	
	}
	
	
	
	
	// Update is called once per frame
	void Update () {
	
	// Nothing moves or gets destroyed while time is frozen or the pause panel is open.
	if(Time.timeScale==0 || gameManager.PanelPause.activeSelf){
	return;
	}
	
	if(transform.position.z<playerVeh.transform.position.z-distBuffer){
	Destroy(gameObject);
	}
	
	if(Vector3.Distance(playerVeh.transform.position,transform.position)>180){
	Destroy(gameObject);
	
	}
	
	if(isDamageReady){
	return;
	}
	
	
	DriveBasedOnTraffic();
	
	
	if (isLaneSwitchable){
	if(playerVeh.transform.position.z>transform.position.z-30){
	// Clearing the flag first keeps the lane-switch coroutine from starting again on later frames.
	isLaneSwitchable=false;
	
	StartCoroutine(SwitchToTargetLane());
	
	}
	
	}
	
	
	// The velocity is dir*managerSpeed*accelFactor plus (1-accelFactor)*managerSpeed*speed. For
	// example, with manager speed 20, accelFactor 0.5, dir -1 and speed 0.3, that is -10 + 3 = -7
	// units per second along local z.
	transform.Translate(Vector3.forward*(dir*gameManager.speed*gameManager.accelFactor+(1-gameManager.accelFactor)*gameManager.speed*speed)*Time.deltaTime);
	
	
	}
	
	IEnumerator SwitchToTargetLane(){
	yield return null;
	// The switch goes ahead only when at most one collider lies within 5 units, such as the car's
	// own.
	Collider[] hitColliders = Physics.OverlapSphere(transform.position,5);

			if (hitColliders.Length <= 1)
			{
			float targetXPos=0;
			
			
			// Lane matching uses exact float equality, so initXPos must equal a lane point
			// exactly. From the middle lane, a roll of 0–4 out of 0–9 picks LanePoints[0],
			// otherwise LanePoints[2]. A car in the last lane keeps its x.
			if(initXPos==gameManager.LanePoints[0]){
			indicators[1].SetActive(true);
			targetXPos=gameManager.LanePoints[1];
			}
			else if(initXPos==gameManager.LanePoints[1]){
			
			
			if(Random.Range(0,10)<5){
			indicators[0].SetActive(true);
			targetXPos=gameManager.LanePoints[0];
			}else{
			indicators[1].SetActive(true);
			targetXPos=gameManager.LanePoints[2];
			}
			
			}
			else if(initXPos==gameManager.LanePoints[2]){
			targetXPos=gameManager.LanePoints[2];
			}
			
				// Each step lerps from the current position with a growing t, so the move eases
				// in. At switchSpeed 0.1, t reaches 1 after about 10 seconds, though the car is
				// near the target long before that.
				float t = 0;
				while (t < 1f)
				{
					
				 this.transform.position = Vector3.Lerp(this.transform.position,
			 			new Vector3(targetXPos, this.transform.position.y,this.transform.position.z),t);
			 		yield return null;
					t += Time.deltaTime * switchSpeed;
				}
			}
	
	
	}
	
	

	
	
	IEnumerator DestroyObjs(){
	
	// Awards 50 points, hides the body and shows the explosion for 0.3 seconds before removing the
	// car.
	gameManager.UpdateScore(50);
	
	fullBody.SetActive(false);
	explosion.SetActive(true);
	yield return new WaitForSeconds(0.3f);
	StopAllCoroutines();
	Destroy(gameObject);
	}
	
	
	
	
	
	
	
	
	
	void DriveBasedOnTraffic(){

	Vector3 sensorStartPos;
    float sensorRange=10;
    RaycastHit hit;
	hit=new RaycastHit();
	sensorStartPos=sensorTransmitter.transform.position;
// 		Shoot our sensor
		if( Physics.Raycast( sensorStartPos, transform.forward, out hit, sensorRange ) ) {
		if(hit.transform.tag=="traffic_veh" ) {
					// Lerping toward 0 by deltaTime*10 brakes fast: at 60 frames per second, each
					// frame removes about a sixth of the remaining speed.
					speed=Mathf.Lerp(speed,0,Time.deltaTime*10);
		}
		else if(hit.transform.tag=="traffic_sig" && !isTwoWayMode){
		// Traffic signals only stop cars outside two-way mode.
		speed=0;
		}
			Debug.DrawLine( sensorStartPos, hit.point,Color.white );
    }
	else{
	// With a clear path, speed grows by 0.2 per second, capped at the value picked in Start. A car
	// stopped at 0 regains 0.4 after 2 seconds.
	speed+=0.01f*Time.deltaTime*20;
	speed=Mathf.Clamp(speed,0,defSpeed);
	}
	

	}
	
	
	
	
	public void SetDirection(int di){
	// dir scales the manager-speed term of the movement in Update; it defaults to -1.
	dir=di;
	}
	
	
	
	
	
	
	
}

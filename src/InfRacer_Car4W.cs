using UnityEngine;

/// <summary>
/// The player's truck on the highway. The world scrolls past it, so it only steers across the
/// road, between the first and the last of the game manager's LanePoints.
/// </summary>
public class InfRacer_Car4W : MonoBehaviour {

	public int health = 1;
	public GameObject DriverCam;
	public GameObject CarBody;
	public GameObject[] BrakeLights;
	public float steerSpeed = 10.0f;

	int controlId = 1;
	InfRacer_GameManager gameManager;

	// Use this for initialization
	void Start () {
	gameManager=GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
	}
	
	/// <summary>
	/// ctrlId is GameData.CONTROL_TILT_ID or GameData.CONTROL_TOUCH_ID.
	/// </summary>
	public void SetControl(int ctrlId){
	controlId=ctrlId;
	}
	
	// Update is called once per frame
	void Update () {
	float steer=0;
	if(controlId==GameData.CONTROL_TOUCH_ID){
		if(InputControlButton.isLeftPressed){
		steer=-1;
		}else if(InputControlButton.isRightPressed){
		steer=1;
		}
	}else{
	steer=Input.acceleration.x;
	}
	
	float[] lanes=gameManager.LanePoints;
	float xPos=Mathf.Clamp(transform.position.x+steer*steerSpeed*Time.deltaTime,lanes[0],lanes[lanes.Length-1]);
	transform.position=new Vector3(xPos,transform.position.y,transform.position.z);
	}
	
	void OnTriggerEnter(Collider col){
	// A crash with traffic costs one health, and the run ends at 0.
	if(col.transform.CompareTag("traffic_veh")){
		health--;
		if(health<=0){
		gameManager.GameOver();
		}
		return;
	}
	
	PlatformChunk chunk=col.GetComponentInParent<PlatformChunk>();
	if(chunk){
		if(col.gameObject==chunk.EntryTrigger){
		chunk.ChangeSignal();
		}else if(col.gameObject==chunk.ExitTrigger){
		chunk.StopSignalCoroutine();
		}
	}
	}
	
	public void TurnOnBrakeLights(){
	foreach(GameObject brakeLight in BrakeLights){
	brakeLight.SetActive(true);
	}
	}
	
	public void TurnOffBrakeLights(){
	foreach(GameObject brakeLight in BrakeLights){
	brakeLight.SetActive(false);
	}
	}
}

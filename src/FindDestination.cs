using UnityEngine;

public class FindDestination : MonoBehaviour {

	// Use this for initialization
	void Start () {
	isFound=false;
	
	desti=GameObject.FindGameObjectWithTag("destination");
	simulManager=GameObject.FindGameObjectWithTag("SimulM").GetComponent<GameSimulationManager>();
	}
	
	float coolDownTime=3;
	float parkingTime;
	GameSimulationManager simulManager;
	bool isFound;
	GameObject desti;
	
	// Update is called once per frame
	void Update () {
	
	if(!isFound){
	CheckParkingAccuracyAndDirection();
	}

	}
	
	
	void CheckParkingAccuracyAndDirection(){
	
	// The car must stay within 3.5 units for more than 3 seconds; leaving resets the time.
	if(Vector3.Distance(transform.position,desti.transform.position)<3.5f){
	parkingTime+=Time.deltaTime;
	if(parkingTime>coolDownTime){
	simulManager.ShowResult(1);
	
	isFound=true;
	}
	}
	else{
	parkingTime=0;
	}
	}
	
	float AngleDir()
   {
       float angle=Mathf.Abs(Vector3.Angle(transform.forward, desti.transform.forward));
       // Returns 1 when facing the same way, -1 when nearly opposite, otherwise 0.
       if(angle>=0 && angle<3){
       
       return 1;
       }else if(angle>160 && angle<180){
       return -1;
       }
       return 0;
   }
   
   
}

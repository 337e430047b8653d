/*
 * Builds and recycles the road. Start picks the chunk prefabs for the saved environment id, then
 * GenerateInitialPlatforms places minNoOfPlatform chunks one chunkLength apart and sets
 * PlatformChunk.isReady so they start moving. When a chunk falls behind, RePosition moves or
 * replaces it at the far end, and FillGap briefly snaps the first two "envi"-tagged objects
 * exactly one chunk apart. In random mode, ChangeZones advances the zone every 20 seconds;
 * otherwise each new chunk takes the next prefab in order.
 */
using UnityEngine;
using System.Collections;

public class PlatformManager : MonoBehaviour {

public static PlatformManager instance;
	public Vector3 startPos;
   public GameObject[] platform;
   public GameObject[] Envi1;
   public GameObject[] Envi2;
	public int minNoOfPlatform=4;

   public System.Collections.ArrayList platformArrayList;
   
   int Count;
   public bool isRandomGen;
   int zoneId;   int prevZoneId;
    void Awake() {

    // The instance is set in Awake so that chunks calling PlatformManager.instance can find it.
    instance = this;

    }
	
	// Use this for initialization
	void Start () {
	platformArrayList=new System.Collections.ArrayList();
	
	 
	
	prevZoneId=zoneId;
	
	// Any id other than 1 or 2 keeps the platform array assigned in the Inspector.
	int enviId=PlayerPrefs.GetInt("PREFS_CUR_ENVIID",1);
	if(enviId==1){
	platform=Envi1;
	}else if(enviId==2){
	platform=Envi2;
	}
	
	if(isRandomGen){
	InvokeRepeating("ChangeZones",20,20);
	}
	StartCoroutine(GenerateInitialPlatforms());
	
	}
	
	void ChangeZones(){
	prevZoneId=zoneId;
	zoneId++;
	// With three prefabs, zoneId cycles 0, 1, 2, 0.
	if(zoneId>platform.Length-1){
	zoneId=0;
	}
	
	}
	
	IEnumerator GenerateInitialPlatforms(){
	yield return new WaitForSeconds(0.5f);
	// Add the initial tracks
    for (int i = 0; i < minNoOfPlatform; ++i)
    {
		// Chunk i is placed at z = i*chunkLength; for four chunks that is 0, 486, 972 and 1458.
		GameObject temp = (GameObject)Instantiate(platform[zoneId],new Vector3(0,0,i*PlatformChunk.chunkLength),Quaternion.identity);
		
		platformArrayList.Add(temp);
		
		if(!isRandomGen){
		zoneId++;
		}
		
	yield return new WaitForSeconds(0.1f);
    }

	yield return new WaitForSeconds(0.5f);

	StartCoroutine(FillGap());
	PlatformChunk.isReady=true;
	}
	
	
	IEnumerator FillGap(){
	yield return new WaitForSeconds(1);
	GameObject[] chunks=GameObject.FindGameObjectsWithTag("envi");
	float t=0;
	// t grows by deltaTime*10, so the snapping lasts about 0.05 seconds, only a few frames.
	while(t<0.5f)
	{
	//resync the chunks if they're not correctly positioned
			if (chunks[0].transform.position.z < chunks[1].transform.position.z){
				chunks[0].transform.position = chunks[1].transform.position - new Vector3(0,0,PlatformChunk.chunkLength);
				}
			else{
				chunks[0].transform.position = chunks[1].transform.position + new Vector3(0,0,PlatformChunk.chunkLength);
				}
		
		
		yield return null;
		t+=Time.deltaTime*10;
	}
	
	
	}
	
	internal void RePosition(Transform temp){
	
	if(isRandomGen){
	// After a zone change, the chunk is destroyed and a prefab of the new zone is created instead.
	// Otherwise the same chunk is moved with a fresh signal. Either way it lands at
	// (minNoOfPlatform-1)*chunkLength, which is 1458 for four chunks.
	if(zoneId!=prevZoneId){
	temp.gameObject.SetActive(false);
	Destroy(temp.gameObject);
	
		Instantiate(platform[zoneId],new Vector3(0,0,(minNoOfPlatform-1)*PlatformChunk.chunkLength),Quaternion.identity);
	}
	else{
	temp.GetComponent<PlatformChunk>().ResetSignal();
	temp.position=new Vector3(0,0,(minNoOfPlatform-1)*PlatformChunk.chunkLength);
	}
}
else{
// zoneId wraps to 0 before indexing, so sequential mode loops through the prefabs in order.
if(zoneId>=platform.Length){
zoneId=0;
}
	temp.gameObject.SetActive(false);
	Destroy(temp.gameObject);
	
		Instantiate(platform[zoneId],new Vector3(0,0,(minNoOfPlatform-1)*PlatformChunk.chunkLength),Quaternion.identity);
	zoneId++;
}
StartCoroutine(FillGap());
	}


	
}

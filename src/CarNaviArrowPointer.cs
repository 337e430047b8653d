/*
 * Rotates this object every frame to face the object tagged "destination", on the horizontal plane
 * only. FindTarget repeats the tag lookup that Start does.
 */
using UnityEngine;

public class CarNaviArrowPointer : MonoBehaviour {


GameObject target;

	// Use this for initialization
	void Start () {
	target=GameObject.FindGameObjectWithTag("destination");
	}
	


	// Update is called once per frame
	void Update () {
	
	if(target){
	Vector3 difference = target.transform.position - transform.position;
    // Zeroing the y difference keeps the rotation level, so height differences never tilt the
    // object.
    Quaternion rotation = Quaternion.LookRotation(new Vector3(difference.x,0, difference.z) );
        transform.rotation = rotation;
	}
	
	
	
	}
	
	public void FindTarget(){
	target=GameObject.FindGameObjectWithTag("destination");
	}
}

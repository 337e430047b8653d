/*
 * OnClick unlocks a vehicle through the GarageManager that Start finds on the object tagged
 * "GarageM".
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockVehYesButton : MonoBehaviour
{
	GarageManager garageMngr;


	// Use this for initialization
	void Start ()
	{
		garageMngr = GameObject.FindGameObjectWithTag ("GarageM").GetComponent<GarageManager> ();
	}


	void OnClick()
	{
		// Null if the tagged object has no GarageManager, so the click does nothing.
		if ( garageMngr ) {

			garageMngr.UnlockVehicle ();
		}
	}
}

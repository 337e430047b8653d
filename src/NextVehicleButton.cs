using UnityEngine;
using UnityEngine.UI;

public class NextVehicleButton : MonoBehaviour
{

	GameObject garageManager;
	GameObject sfxObj;

	void Awake() {

		// Sound plays only when an object tagged "sfx" existed at Awake.
		sfxObj = GameObject.FindGameObjectWithTag ( "sfx");
	}


	// Use this for initialization
	void Start () {

		// Looked up in Start, so a click before Start runs would dereference null.
		garageManager = GameObject.FindGameObjectWithTag ("GarageM");
	}


	void OnClick() {

		if ( sfxObj ) {

			SFXManager.instance.PlayButton ();
		}
		garageManager.GetComponent<GarageManager> ().LoadNextVeh ();
	}
}

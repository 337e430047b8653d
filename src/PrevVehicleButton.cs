using UnityEngine;
using UnityEngine.UI;

public class PrevVehicleButton : MonoBehaviour
{
	GameObject garageManager;
	GameObject sfxObj;

	/// <summary>
	/// A missing "sfx" object just skips the click sound.
	/// </summary>
	void Awake() {

		sfxObj = GameObject.FindGameObjectWithTag ( "sfx");
	}


	// Use this for initialization
	void Start () {

		garageManager = GameObject.FindGameObjectWithTag ("GarageM");
	}


	void OnClick() {

		if ( sfxObj ) {

			SFXManager.instance.PlayButton ();
		}

		// Throws if no object tagged "GarageM" was found in Start.
		garageManager.GetComponent<GarageManager> ().LoadPrevVeh ();
	}
}

using UnityEngine;
using UnityEngine.UI;

public class PrevVehicleButton : MonoBehaviour
{
	GameObject garageManager;
	GameObject vfxObj;

	/// <summary>
	/// A missing "vfx" object just skips the click sound.
	/// </summary>
	void Awake() {

		vfxObj = GameObject.FindGameObjectWithTag ( "vfx");
	}


	// Use this for initialization
	void Start () {

		garageManager = GameObject.FindGameObjectWithTag ("GarageM");
	}


	void OnClick() {

		if ( vfxObj ) {

			VFXManager.instance.PlayButton ();
		}

		// Throws if no object tagged "GarageM" was found in Start.
		garageManager.GetComponent<GarageManager> ().LoadPrevVeh ();
	}
}

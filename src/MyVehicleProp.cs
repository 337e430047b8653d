using UnityEngine;

/// <summary>
/// The data of one truck prefab; the fields are only assigned in the Inspector. Stats run from 0 to
/// 10, and colorId runs from 1.
/// </summary>
public class MyVehicleProp : MonoBehaviour {

	public int vehId;
	public string vehName;
	public int price;
	public bool isUnlocked;
	public bool isBS4;

	public bool isColorChangeable;
	public int colorId = 1;
	public Material vehMaterial;
	public Material extraVehMaterial;
	public Texture[] vehTextures;
	public Texture[] extraVehTextures;

	public GameObject shadow;

	public float maxSpeed;
	public float power;
	public float brake;
	public float handling;
	public float mileage = 1;

}

/*
 * Runs a garage scene that shows one vehicle prefab at a time at a reference point, displays its
 * stats and paint from PlayerPrefs, and lets the player cycle vehicles and colors, buy vehicles,
 * stages and per-vehicle upgrades with a stored coin total, and move through menu panels before
 * loading the game level. On the first visit, Start seeds the per-vehicle and per-stage prefs
 * arrays through LoadVehData and then spawns the last chosen vehicle. The other methods read and
 * rewrite those arrays, indexed by vehicle id minus one. A purchase runs in two steps: a
 * Show...Popup method checks the price and records what is being bought in curItemCode, then
 * OnUnlockYesClicked dispatches on that code to the matching unlock method, which checks the coins
 * again before deducting them.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageManager : MonoBehaviour {

	/// <summary>
	/// Filled from the MyTrucks resources folder only in LoadVehData; its Length is the upper bound
	/// when LoadNextVeh and LoadPrevVeh cycle vehicle ids.
	/// </summary>
	public GameObject[] PlayerVehicles;
	/// <summary>
	/// 1-based id of the shown vehicle: it builds the prefab path MyTrucks/MyCar&lt;id&gt; and,
	/// minus one, indexes the per-vehicle prefs arrays.
	/// </summary>
	int currentVehId;
	/// <summary>
	/// Two coin labels that this class always rewrites together whenever the coin total changes.
	/// </summary>
	public Text[] labelTotCoins;
	public GameObject NextButton;
	public Text vehName;
	public Slider pbSpeed;
	public Slider pbPower;
	public Slider pbBraking;
	public Slider pbHandling;
	public Slider pbMileage;
	public Text vehPrice;
	public GameObject VehUnlockButton;
	/// <summary>
	/// 1-based index into the shown vehicle's texture list, so color id 3 selects vehTextures[2].
	/// </summary>
	int currentColorId = 1;
	GameObject playerVeh;
	/// <summary>
	/// Properties of the spawned vehicle, refreshed by LoadCurrentVehSpecs after each spawn and
	/// read by the color methods.
	/// </summary>
	MyVehicleProp curVehProp;
	/// <summary>
	/// Spawn point for the showcased vehicle and the target of the orbit camera.
	/// </summary>
	public GameObject playerVehRef;

	bool isPC;
	GameObject bgmObj;
	GameObject sfxObj;

	public GameObject orbitCam;

	//For tweaking panels
	public GameObject PanelABS;
	public GameObject PanelPaint;
	public GameObject PanelHandling;
	public GameObject PanelSpeed;
	public GameObject SelectorABS;
	public GameObject SelectorPaint;
	public GameObject SelectorHandling;
	public GameObject SelectorSpeed;

	//For opening / closing panels
	public GameObject PanelGarage;
	public GameObject PanelGameMode;
	public GameObject PanelEnviSel;
	public GameObject PanelTruckManager;

	public GameObject PanelUnlockPopup;
	public GameObject PanelNotEnoughPopup;
	/// <summary>
	/// What the confirm popup will buy: 1 to 6 are upgrade items, 99 is the shown vehicle and 101
	/// is the stage in curEnviId; it stays -1 until a popup sets it.
	/// </summary>
	int curItemCode = -1;

	public Text labelUnlockAmt;

	public GameObject PanelSCRBenefits;
	public GameObject SCRButton;

	public GameObject PanelBS4Info;
	public GameObject[] BS4InfoSeq;

	public Text labelHiScoreOneWay;
	public Text labelHiScoreTwoWay;
	public Text labelHiScoreTimer;
	public Text labelPlayerName;

	/// <summary>
	/// 1-based stage id waiting for confirmation, set by ShowUnlockEnviPopup and read by
	/// UnlockEnvi.
	/// </summary>
	int curEnviId = -1;
	/// <summary>
	/// Indexed by stage id minus one, like enviPrice; RefreshEnviStatus never updates index 0.
	/// </summary>
	public GameObject[] EnviLocks;
	public Text[] enviPrice;

	/// <summary>
	/// Both arrays are indexed by upgrade item code minus one; one image shows the item as locked,
	/// the other as purchased.
	/// </summary>
	public GameObject[] UpgradeItemsLockImgs;
	public GameObject[] UpgradeItemSelectedImgs;


	void Start () {

		// The music and sound objects are found by tag, and whether they exist decides if the
		// BGMManager and SFXManager singletons are called.
		bgmObj = GameObject.FindGameObjectWithTag ("bgm");
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");

		int prevCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);
		labelTotCoins [0].text = prevCoins.ToString ();
		labelTotCoins [1].text = prevCoins.ToString ();

		// Increments a stored counter of entries into this scene.
		int entryCount = PlayerPrefs.GetInt ("PREFS_ENTRY_COUNT", 0);
		entryCount++;
		PlayerPrefs.SetInt ("PREFS_ENTRY_COUNT", entryCount); 

		if (bgmObj) {
			// Starts the intro loop only when nothing is playing, so music that is already running
			// is not restarted.
			if(!BGMManager.instance.isPlaying())
				BGMManager.instance.PlayGameIntroLoop();
		}


		// Seeding has to run before LoadLastSelectedVeh, because LoadCurrentVehSpecs indexes the
		// prefs arrays that LoadVehData writes. Setting the flag afterwards keeps later visits
		// from reseeding and wiping purchases.
		int garageDone = PlayerPrefs.GetInt (GameData.PREFS_IS_GARAGE_DONE, 0);
		if (garageDone == 0) {//If Garage been opened for first time
			PanelTruckManager.SetActive(true);
			LoadVehData ();
			PlayerPrefs.SetInt (GameData.PREFS_IS_GARAGE_DONE, 1);
		}
		LoadLastSelectedVeh ();
		RefreshEnviStatus ();

		labelPlayerName.text = PlayerPrefs.GetString ("PREFS_PLAYER_NAME", string.Empty);

		// The scene opens on the garage panel, with the stage and mode panels hidden.
		PanelGameMode.SetActive (false);
		PanelEnviSel.SetActive (false);

		ShowAllHiScores ();

	}

	public void LoadLastSelectedVeh()
	{
		// Removes any object already tagged Player, so the next spawn does not leave two showcase
		// vehicles.
		GameObject tempVeh = GameObject.FindGameObjectWithTag ("Player");
		if (tempVeh != null) {
			Destroy (tempVeh);
		}
		
		// Defaults to vehicle 1 when no choice has been stored.
		int lastVehId = PlayerPrefs.GetInt ("PREFS_CUR_VEHID", 1);
		
		// For id 2 this spawns the prefab at MyTrucks/MyCar2, placed on the reference point.
		playerVeh = Instantiate (Resources.Load ("MyTrucks/MyCar"+lastVehId)) as GameObject;
		playerVeh.transform.position = playerVehRef.transform.position;
		playerVeh.transform.localRotation = playerVehRef.transform.rotation;
		currentVehId = lastVehId;

		// The orbit camera circles the fixed reference point, not the spawned vehicle itself.
		orbitCam.GetComponent<bl_CameraOrbit> ().enabled = true;
		orbitCam.GetComponent<bl_CameraOrbit> ().Target = playerVehRef.transform;

		LoadCurrentVehSpecs (currentVehId);


	}

	/// <summary>
	/// Stores the shown vehicle as the choice that LoadLastSelectedVeh restores on a later visit.
	/// </summary>
	public void SelectCurrentVehicle()
	{
		PlayerPrefs.SetInt ("PREFS_CUR_VEHID", currentVehId);
	}

	public void LoadNextVeh()
	{
		// Wraps around: with five vehicles, id 5 goes to 1; any other id steps up by one.
		if (currentVehId < PlayerVehicles.Length) {
			currentVehId++;
		}else{
			currentVehId = 1;
		}
		
		// Destroys the previous showcase object before the next prefab is spawned in the same
		// spot.
		if(playerVeh != null)
		Destroy(playerVeh);
		
		playerVeh = Instantiate (Resources.Load ("MyTrucks/MyCar"+currentVehId)) as GameObject;
		playerVeh.transform.position = playerVehRef.transform.position;
		playerVeh.transform.rotation = playerVehRef.transform.rotation;
		
		LoadCurrentVehSpecs (currentVehId);
		
	}
	
	public void LoadPrevVeh()
	{
		// Wraps the other way: id 1 goes to PlayerVehicles.Length.
		if (currentVehId > 1) {
			currentVehId--;
		}else{
			currentVehId = PlayerVehicles.Length;
		}
		
		if(playerVeh != null)
			Destroy(playerVeh);
		
		playerVeh = Instantiate (Resources.Load ("MyTrucks/MyCar"+currentVehId)) as GameObject;
		playerVeh.transform.position = playerVehRef.transform.position;
		playerVeh.transform.rotation = playerVehRef.transform.rotation;
		
		LoadCurrentVehSpecs (currentVehId);
	}

	public void ApplyNextColor()
	{

		// Cycles through 1 to the texture count, so with 4 textures color 4 goes to 1. The new id
		// is stored even when the vehicle is not color-changeable.
		if (currentColorId < curVehProp.vehTextures.Length) {
			currentColorId++;
		}else{
			currentColorId = 1;
		}

		if (curVehProp.isColorChangeable) {
			curVehProp.vehMaterial.mainTexture = curVehProp.vehTextures[currentColorId-1];
		}

		//Storing the current colorId for particular hatchback in prefs
		int[] tempCurColorIds = PlayerPrefsX.GetIntArray (GameData.PREFS_VEH_COLOR);
		// Read-modify-write of the whole array: only this vehicle's slot changes, and the other
		// slots are written back as they were read.
		tempCurColorIds[currentVehId-1] = currentColorId;
		PlayerPrefsX.SetIntArray (GameData.PREFS_VEH_COLOR, tempCurColorIds);

	}


	/// <summary>
	/// Jumps straight to a 1-based colorId. Unlike the next and previous methods, it also repaints
	/// the extra material when one is set.
	/// </summary>
	public void ApplySelectedColor(int colorId)
	{

		if (curVehProp.isColorChangeable) {
			curVehProp.vehMaterial.mainTexture = curVehProp.vehTextures[colorId-1];
			if(curVehProp.extraVehMaterial){
				curVehProp.extraVehMaterial.mainTexture = curVehProp.extraVehTextures[colorId-1];
			}
		}
		
		//Storing the current colorId for particular hatchback in prefs
		currentColorId = colorId;
		int[] tempCurColorIds = PlayerPrefsX.GetIntArray (GameData.PREFS_VEH_COLOR);
		tempCurColorIds[currentVehId-1] = colorId;
		PlayerPrefsX.SetIntArray (GameData.PREFS_VEH_COLOR, tempCurColorIds);
		
	}

	public void ApplyPrevColor()
	{

		// Wraps downward: with 4 textures, color 1 becomes 4.
		if (currentColorId > 1) {
			currentColorId--;
		}else{
			currentColorId = curVehProp.vehTextures.Length;
		}

		if (curVehProp.isColorChangeable) {
			curVehProp.vehMaterial.mainTexture = curVehProp.vehTextures[currentColorId-1];
		}

		//Storing the current colorId for particular hatchback in prefs
		int[] tempCurColorIds = PlayerPrefsX.GetIntArray (GameData.PREFS_VEH_COLOR);
		tempCurColorIds[currentVehId-1] = currentColorId;
		PlayerPrefsX.SetIntArray (GameData.PREFS_VEH_COLOR, tempCurColorIds);

	}

	/// <summary>
	/// Reads everything from the freshly spawned playerVeh, so it must run after each Instantiate,
	/// with vehId matching the spawned prefab.
	/// </summary>
	void LoadCurrentVehSpecs(int vehId)
	{
		curVehProp = playerVeh.GetComponent<MyVehicleProp>();

		// Disables the InfRacer_Car4W component and makes the body kinematic, so the showcased
		// vehicle is not moved by physics.
		playerVeh.GetComponent<InfRacer_Car4W> ().enabled = false;
        playerVeh.GetComponent<Rigidbody>().isKinematic = true;


		// A locked vehicle hides the Next button and shows the unlock button; the price label is
		// filled in both cases.
		bool[] temp = PlayerPrefsX.GetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS);
		if (temp [vehId-1]) {
			vehPrice.text = curVehProp.price.ToString();
			NextButton.SetActive(true);
			VehUnlockButton.SetActive(false);
		}else{
			vehPrice.text = curVehProp.price.ToString();
			NextButton.SetActive(false);
			VehUnlockButton.SetActive(true);
		}


		vehName.text = curVehProp.vehName;
		// Stats come from prefs rather than the prefab, so purchased upgrades show up here.
		float[] tempSpeed = PlayerPrefsX.GetFloatArray (GameData.PREFS_VEH_SPEED);
		float[] tempPower = PlayerPrefsX.GetFloatArray (GameData.PREFS_VEH_POWER);
		float[] tempHandling = PlayerPrefsX.GetFloatArray (GameData.PREFS_VEH_HANDLING);
		float[] tempBrake = PlayerPrefsX.GetFloatArray (GameData.PREFS_VEH_BRAKE);
		float[] tempMileage = PlayerPrefsX.GetFloatArray (GameData.PREFS_VEH_MILEAGE);

		if (pbSpeed) {
			// Each slider shows the stat divided by 10: a stored speed of 8 appears as 0.8.
			pbSpeed.value = tempSpeed [vehId - 1] / 10.0f;
		}
		if (pbPower) {
			pbPower.value = tempPower [vehId - 1] / 10.0f;
		}
		if (pbHandling) {
			pbHandling.value = tempHandling [vehId - 1] / 10.0f;
		}
		if (pbBraking) {
			pbBraking.value = tempBrake [vehId - 1] / 10.0f;
		}
		if (pbMileage) {
			pbMileage.value = tempMileage [vehId - 1] / 10.0f;
		}
		if (curVehProp.shadow) {
			// Pins the shadow object's height to 0.08 and keeps its x and z.
			curVehProp.shadow.transform.position = new Vector3(curVehProp.shadow.transform.position.x,0.08f,curVehProp.shadow.transform.position.z);
		}


		// Restores the saved paint; the stored id is 1-based, so id 2 applies vehTextures[1].
		int[] tempCurColorIds = PlayerPrefsX.GetIntArray (GameData.PREFS_VEH_COLOR);
		if (curVehProp.isColorChangeable) {
			currentColorId = tempCurColorIds [vehId - 1];
			curVehProp.vehMaterial.mainTexture = curVehProp.vehTextures [currentColorId - 1];
			if(curVehProp.extraVehMaterial){
				curVehProp.extraVehMaterial.mainTexture = curVehProp.extraVehTextures[currentColorId-1];
			}
		}

		// Only vehicles flagged isBS4 reset the BS4 info sequence to its first page and show the
		// SCR button.
		if (curVehProp.isBS4) {
			ResetBS4Info ();
			SCRButton.SetActive(true);
		}else{
			SCRButton.SetActive(false);
		}

		// The upgrade images follow currentVehId, which every caller in this class sets before
		// this method runs.
		RefreshUpgradesPurchaseStatus ();
	}

	void Update()
	{

		// Escape backs out one level, checking the innermost state first. An open confirm popup
		// closes before any panel changes. The home scene loads only from the garage panel, and
		// only while the truck manager and the not-enough popup are both closed.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(PanelUnlockPopup.activeSelf){
				PanelUnlockPopup.SetActive(false);
			}else if(PanelGameMode.activeSelf){
				PanelGameMode.SetActive(false);
				PanelEnviSel.SetActive(true);
			}else if(PanelEnviSel.activeSelf){
				PanelEnviSel.SetActive(false);
				PanelGarage.SetActive(true);
			}else if(PanelGarage.activeSelf && !PanelTruckManager.activeSelf && !PanelNotEnoughPopup.activeSelf){
				Application.LoadLevel(GameData.SCENE_HOME);
			}
		}
	}

	//This function is called after confirmation of unlocking the Item from popup.
	public void UnlockUpgradableItem()
	{

		// Reads the coins again at confirm time, so the deduction uses the current total rather
		// than the one seen when the popup opened.
		int currentCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);

		
		// Item codes are 1-based indexes into MyUpgradableItems.itemPrices.
		int curItemPrice = MyUpgradableItems.itemPrices[curItemCode - 1];
		
		
		if(curItemPrice <= currentCoins)
		{
			
			// All stat arrays are read first; each branch writes back only the one it changes.
			float[] tempSpeed = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_SPEED);
			float[] tempPower = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_POWER);
			float[] tempHandling = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_HANDLING);
			float[] tempBrake = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_BRAKE);
			
			// Code 1 raises speed by 10 percent: a speed of 8 becomes 0.1 * 8 + 8 = 8.8, and its
			// slider shows 0.88.
			if(curItemCode == 1){
				
				bool[] tempRacingECUStats = PlayerPrefsX.GetBoolArray(GameData.PREFS_RACINGECU_STATUS);
				tempRacingECUStats[currentVehId - 1] = true;
				PlayerPrefsX.SetBoolArray(GameData.PREFS_RACINGECU_STATUS,tempRacingECUStats);

				float prevSpeed = tempSpeed[currentVehId-1]; 
				tempSpeed [currentVehId - 1] =  (10.0f / 100.0f) * prevSpeed + prevSpeed;
				PlayerPrefsX.SetFloatArray (GameData.PREFS_VEH_SPEED, tempSpeed);
				pbSpeed.value = tempSpeed[currentVehId-1] / 10.0f;
				
				
				// Coins are deducted only after the purchase flag and the new stat are stored.
				int newCoinsLeft = currentCoins - curItemPrice;
				PlayerPrefs.SetInt("PREFS_TOT_COINS", newCoinsLeft);
				labelTotCoins[0].text = newCoinsLeft.ToString();
				labelTotCoins[1].text = newCoinsLeft.ToString();
				
			}else if(curItemCode == 2){
				
				// Code 2 raises power by 10 percent in the same way.
				bool[] tempCustomExhaustStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_CUSTOMEXHAUST_STATUS);
				tempCustomExhaustStatus[currentVehId - 1] = true;
				PlayerPrefsX.SetBoolArray(GameData.PREFS_CUSTOMEXHAUST_STATUS,tempCustomExhaustStatus);

				float prevPower = tempPower[currentVehId-1]; 
				tempPower [currentVehId - 1] = (10.0f / 100.0f) * prevPower + prevPower;
				PlayerPrefsX.SetFloatArray (GameData.PREFS_VEH_POWER, tempPower);
				pbPower.value = tempPower[currentVehId-1] / 10.0f;

				int newCoinsLeft = currentCoins - curItemPrice;
				PlayerPrefs.SetInt("PREFS_TOT_COINS", newCoinsLeft);
				labelTotCoins[0].text = newCoinsLeft.ToString();
				labelTotCoins[1].text = newCoinsLeft.ToString();
				
			}else if(curItemCode == 3){
				
				// Code 3 only records the purchase and changes no stat.
				bool[] tempFogLampStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_FOGLAMP_STATUS);
				tempFogLampStatus[currentVehId - 1] = true;
				PlayerPrefsX.SetBoolArray(GameData.PREFS_FOGLAMP_STATUS,tempFogLampStatus);
				
				int newCoinsLeft = currentCoins - curItemPrice;
				PlayerPrefs.SetInt("PREFS_TOT_COINS", newCoinsLeft);
				labelTotCoins[0].text = newCoinsLeft.ToString();
				labelTotCoins[1].text = newCoinsLeft.ToString();
				
			}else if(curItemCode == 4){
				
				// Code 4 raises braking by 10 percent, so 5 becomes 5.5.
				bool[] tempABSStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_ABS_STATUS);
				tempABSStatus[currentVehId - 1] = true;
				PlayerPrefsX.SetBoolArray(GameData.PREFS_ABS_STATUS,tempABSStatus);
				
				float prevBraking = tempBrake[currentVehId-1]; 
				tempBrake [currentVehId - 1] = (10.0f / 100.0f) * prevBraking + prevBraking;
				PlayerPrefsX.SetFloatArray (GameData.PREFS_VEH_BRAKE, tempBrake);
				pbBraking.value = tempBrake[currentVehId-1] / 10.0f;
				
				int newCoinsLeft = currentCoins - curItemPrice;
				PlayerPrefs.SetInt("PREFS_TOT_COINS", newCoinsLeft);
				labelTotCoins[0].text = newCoinsLeft.ToString();
				labelTotCoins[1].text = newCoinsLeft.ToString();

			}else if(curItemCode == 5){

				// Code 5 also raises braking by 10 percent, so buying both 4 and 5 compounds: 5
				// becomes 5.5, then 6.05.
				bool[] tempCPTStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_CROSSPLYTYRES_STATUS);
				tempCPTStatus[currentVehId - 1] = true;
				PlayerPrefsX.SetBoolArray(GameData.PREFS_CROSSPLYTYRES_STATUS,tempCPTStatus);

				float prevBraking = tempBrake[currentVehId-1]; 
				tempBrake [currentVehId - 1] = (10.0f / 100.0f) * prevBraking + prevBraking;
				PlayerPrefsX.SetFloatArray (GameData.PREFS_VEH_BRAKE, tempBrake);
				pbBraking.value = tempBrake[currentVehId-1] / 10.0f;
				
				int newCoinsLeft = currentCoins - curItemPrice;
				PlayerPrefs.SetInt("PREFS_TOT_COINS", newCoinsLeft);
				labelTotCoins[0].text = newCoinsLeft.ToString();
				labelTotCoins[1].text = newCoinsLeft.ToString();

			}else if(curItemCode == 6){
				
				// Code 6 raises handling by 10 percent.
				bool[] tempARBStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_ARB_STATUS);
				tempARBStatus[currentVehId - 1] = true;
				PlayerPrefsX.SetBoolArray(GameData.PREFS_ARB_STATUS,tempARBStatus);
				
				float prevHandling = tempHandling[currentVehId-1]; 
				tempHandling [currentVehId - 1] = (10.0f / 100.0f) * prevHandling + prevHandling;
				PlayerPrefsX.SetFloatArray (GameData.PREFS_VEH_HANDLING, tempHandling);
				pbHandling.value = tempHandling[currentVehId-1] / 10.0f;
				
				int newCoinsLeft = currentCoins - curItemPrice;
				PlayerPrefs.SetInt("PREFS_TOT_COINS", newCoinsLeft);
				labelTotCoins[0].text = newCoinsLeft.ToString();
				labelTotCoins[1].text = newCoinsLeft.ToString();
				
			}
			
			
			
		}

		// Runs whether or not the purchase went through, so the popup closes either way.
		RefreshUpgradesPurchaseStatus ();
		PanelUnlockPopup.SetActive (false);
	}

	public void UnlockVehicle()
	{
		
		// The price is read from whichever object carries the Player tag.
		int currentCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);
		GameObject tempCurVeh = GameObject.FindGameObjectWithTag ("Player");
		
		int curVehPrice = tempCurVeh.GetComponent<MyVehicleProp> ().price;
		
		
		if(curVehPrice <= currentCoins)
		{
			
			int newCoinsLeft = currentCoins - curVehPrice;
			PlayerPrefs.SetInt("PREFS_TOT_COINS", newCoinsLeft);
			labelTotCoins[0].text = newCoinsLeft.ToString();
			labelTotCoins[1].text = newCoinsLeft.ToString();
			
			
			//Changing the  Unlock status of Current Vehicle
			playerVeh.GetComponent<MyVehicleProp>().isUnlocked = true;
			
			// Swaps the buttons directly instead of running LoadCurrentVehSpecs again.
			VehUnlockButton.SetActive(false);
			NextButton.SetActive(true);
			
			
			// The slot to unlock is chosen by the vehicle's own vehId, not by currentVehId.
			bool[] temp = PlayerPrefsX.GetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS);
			temp[(tempCurVeh.GetComponent(typeof(MyVehicleProp)) as MyVehicleProp).vehId - 1 ] = true;
			PlayerPrefsX.SetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS, temp);

			PanelUnlockPopup.SetActive (false);

			//Whether the current vehicle is BS4, then display BS4 info
			if((tempCurVeh.GetComponent(typeof(MyVehicleProp)) as MyVehicleProp).isBS4){
				OpenBS4InfoPanel();
			}
			
		}
		
	}

	/// <summary>
	/// Seeds the prefs arrays from the vehicle prefabs in MyTrucks, with lengths that follow the
	/// prefab count. Running it again overwrites the stored stats and clears every upgrade flag.
	/// </summary>
	void LoadVehData()
	{
		PlayerVehicles = Resources.LoadAll<GameObject>("MyTrucks");
		
		bool[] temp = new bool[PlayerVehicles.Length];
		// The first vehicle is always unlocked; the others take the prefab's isUnlocked flag.
		temp[0] = true;
		for(int i=1;i<PlayerVehicles.Length;i++)
		{
			if( (PlayerVehicles[i].GetComponent(typeof(MyVehicleProp)) as MyVehicleProp).isUnlocked){
				temp[i] = true;
			}else{
				temp[i] = false;
			}
		}
		PlayerPrefsX.SetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS, temp);


		bool[] tempEnvi = new bool[GameData.ENVI_PRICE.Length];
		// Only the first stage starts unlocked, and the array length follows GameData.ENVI_PRICE.
		tempEnvi[0] = true;
		for(int i=1;i<GameData.ENVI_PRICE.Length;i++)
		{
			tempEnvi[i] = false;
		}
		PlayerPrefsX.SetBoolArray(GameData.PREFS_ENVI_UNLOCKEDSTATUS, tempEnvi);


		bool[] tempChallenges = new bool[GameData.CHALLENGES_PRICE.Length];
		for(int i=0;i<GameData.CHALLENGES_PRICE.Length;i++)
		{
			tempChallenges[i] = false;
		}
		// Unlike the other arrays here, the challenge flags are written only when their key is
		// absent, so existing ones survive.
		if(!PlayerPrefs.HasKey(GameData.PREFS_CHALLENGES_UNLOCKEDSTATUS))
		PlayerPrefsX.SetBoolArray(GameData.PREFS_CHALLENGES_UNLOCKEDSTATUS, tempChallenges);

		// Base stats copy the prefab values; upgrades later scale these stored copies.
		float[] tempSpeed = new float[PlayerVehicles.Length];
		for(int i = 0; i < PlayerVehicles.Length ; i++ )
		{
			tempSpeed[i] = (PlayerVehicles[i].GetComponent(typeof(MyVehicleProp)) as MyVehicleProp).maxSpeed;
		}
		PlayerPrefsX.SetFloatArray(GameData.PREFS_VEH_SPEED, tempSpeed);
		
		
		float[] tempPower = new float[PlayerVehicles.Length];
		for(int i = 0; i < PlayerVehicles.Length ; i++ )
		{
			tempPower[i] = (PlayerVehicles[i].GetComponent(typeof(MyVehicleProp)) as MyVehicleProp).power;
		}
		PlayerPrefsX.SetFloatArray(GameData.PREFS_VEH_POWER, tempPower);
		
		
		float[] tempBraking = new float[PlayerVehicles.Length];
		for(int i = 0; i < PlayerVehicles.Length ; i++ )
		{
			tempBraking[i] = (PlayerVehicles[i].GetComponent(typeof(MyVehicleProp)) as MyVehicleProp).brake;
		}
		PlayerPrefsX.SetFloatArray(GameData.PREFS_VEH_BRAKE, tempBraking);
		
		
		float[] tempHandling = new float[PlayerVehicles.Length];
		for(int i = 0; i < PlayerVehicles.Length ; i++ )
		{
			tempHandling[i] = (PlayerVehicles[i].GetComponent(typeof(MyVehicleProp)) as MyVehicleProp).handling;
		}
		PlayerPrefsX.SetFloatArray(GameData.PREFS_VEH_HANDLING, tempHandling);
		
		
		float[] tempMileage = new float[PlayerVehicles.Length];
		for(int i = 0; i < PlayerVehicles.Length ; i++ )
		{
			tempMileage[i] = (PlayerVehicles[i].GetComponent(typeof(MyVehicleProp)) as MyVehicleProp).mileage;
		}
		PlayerPrefsX.SetFloatArray(GameData.PREFS_VEH_MILEAGE, tempMileage);
		
		
		// Each vehicle's default paint is its prefab's colorId.
		int[] tempCurColorIds = new int[PlayerVehicles.Length];
		for(int i = 0;i< PlayerVehicles.Length; i++ )
			tempCurColorIds[i] = (PlayerVehicles[i].GetComponent(typeof(MyVehicleProp)) as MyVehicleProp).colorId;
		PlayerPrefsX.SetIntArray (GameData.PREFS_VEH_COLOR, tempCurColorIds);


		// All six upgrade flags start false for every vehicle.
		bool[] tempRacingECUStats = new bool[PlayerVehicles.Length];
		for(int i = 0;i< PlayerVehicles.Length; i++ )
			tempRacingECUStats[i] = false;
		PlayerPrefsX.SetBoolArray(GameData.PREFS_RACINGECU_STATUS, tempRacingECUStats);

		bool[] tempCustomExhaustStatus = new bool[PlayerVehicles.Length];
		for(int i = 0;i< PlayerVehicles.Length; i++ )
			tempCustomExhaustStatus[i] = false;
		PlayerPrefsX.SetBoolArray(GameData.PREFS_CUSTOMEXHAUST_STATUS, tempCustomExhaustStatus);

		bool[] tempFogLampStatus = new bool[PlayerVehicles.Length];
		for(int i = 0;i< PlayerVehicles.Length; i++ )
			tempFogLampStatus[i] = false;
		PlayerPrefsX.SetBoolArray(GameData.PREFS_FOGLAMP_STATUS, tempFogLampStatus);

		bool[] tempABSStatus = new bool[PlayerVehicles.Length];
		for(int i = 0;i< PlayerVehicles.Length; i++ )
			tempABSStatus[i] = false;
		PlayerPrefsX.SetBoolArray(GameData.PREFS_ABS_STATUS, tempABSStatus);

		bool[] tempCPTStatus = new bool[PlayerVehicles.Length];
		for(int i = 0;i< PlayerVehicles.Length; i++ )
			tempCPTStatus[i] = false;
		PlayerPrefsX.SetBoolArray(GameData.PREFS_CROSSPLYTYRES_STATUS, tempCPTStatus);

		bool[] tempARBStatus = new bool[PlayerVehicles.Length];
		for(int i = 0;i< PlayerVehicles.Length; i++ )
			tempARBStatus[i] = false;
		PlayerPrefsX.SetBoolArray(GameData.PREFS_ARB_STATUS, tempARBStatus);
		
}

	public void LoadGameLevel()
	{
		// Stores the shown vehicle before loading, so the choice is kept even if
		// SelectCurrentVehicle was never called.
		PlayerPrefs.SetInt ("PREFS_CUR_VEHID", currentVehId);
        Application.LoadLevel(GameData.SCENE_LOADING_LEVEL);
    }

    /// <summary>
    /// 
    /// Functions Implimentd from here for buttons in UI
    /// 
    /// </summary>

	public void OnGarageNextClicked()
	{
		PanelEnviSel.SetActive (true);
		PanelGarage.SetActive (false);
	}

	public void OnGameModeBackClicked()
	{
		PanelGameMode.SetActive (false);
		PanelEnviSel.SetActive (true);
	}

	public void OnEnviBackClicked()
	{
		PanelEnviSel.SetActive (false);
		PanelGarage.SetActive (true);
	}

	/// <summary>
	/// An unlocked stage (1-based id) is stored and leads to the mode panel; a locked one opens the
	/// unlock popup.
	/// </summary>
	public void OnEnviSelected(int enviId)
	{
		bool[] tempEnvi = PlayerPrefsX.GetBoolArray(GameData.PREFS_ENVI_UNLOCKEDSTATUS);
		if (tempEnvi [enviId - 1]) {
			PlayerPrefs.SetInt("PREFS_CUR_ENVIID", enviId);
			PanelEnviSel.SetActive(false);
			PanelGameMode.SetActive(true);
		}else{
			ShowUnlockEnviPopup(enviId);
		}



	}

	public void OnGameModeSelected(int gameMode)
	{
		// Stores the chosen mode, then LoadGameLevel saves the vehicle and loads the level.
		PlayerPrefs.SetInt ("PREFS_CUR_INF_GAMEMODEID", gameMode);
		LoadGameLevel ();
	}

	public void LoadHome()
	{
		Application.LoadLevel (GameData.SCENE_HOME);
	}

	/// <summary>
	/// Each of the four tab handlers shows its own selector and panel and hides the other three, so
	/// one tuning tab is visible at a time.
	/// </summary>
	public void OnABSClicked()
	{

		SelectorABS.SetActive (true);
		PanelABS.SetActive (true);

		SelectorPaint.SetActive (false);
		PanelPaint.SetActive (false);

		SelectorHandling.SetActive (false);
		PanelHandling.SetActive (false);

		SelectorSpeed.SetActive (false);
		PanelSpeed.SetActive (false);

	}

	public void OnPaintClicked()
	{

		SelectorPaint.SetActive (true);
		PanelPaint.SetActive (true);

		SelectorABS.SetActive (false);
		PanelABS.SetActive (false);

		SelectorHandling.SetActive (false);
		PanelHandling.SetActive (false);

		SelectorSpeed.SetActive (false);
		PanelSpeed.SetActive (false);

	}

	public void OnHandlingClicked()
	{
		
		SelectorHandling.SetActive (true);
		PanelHandling.SetActive (true);
		
		SelectorABS.SetActive (false);
		PanelABS.SetActive (false);
		
		SelectorPaint.SetActive (false);
		PanelPaint.SetActive (false);
		
		SelectorSpeed.SetActive (false);
		PanelSpeed.SetActive (false);
		
	}

	public void OnSpeedClicked()
	{
		
		SelectorSpeed.SetActive (true);
		PanelSpeed.SetActive (true);
		
		SelectorABS.SetActive (false);
		PanelABS.SetActive (false);
		
		SelectorPaint.SetActive (false);
		PanelPaint.SetActive (false);
		
		SelectorHandling.SetActive (false);
		PanelHandling.SetActive (false);
		
	}

	/// <summary>
	/// Scores that were never stored show as 0.
	/// </summary>
	public void ShowAllHiScores()
	{
		int highOneWay = PlayerPrefs.GetInt ("PREFS_PLAYER_HISCORE_ONEWAY", 0);
		labelHiScoreOneWay.text = highOneWay.ToString ();

		int highTwoWay = PlayerPrefs.GetInt ("PREFS_PLAYER_HISCORE_TWOWAY", 0);
		labelHiScoreTwoWay.text = highTwoWay.ToString ();

		int highTime = PlayerPrefs.GetInt ("PREFS_PLAYER_HISCORE_TIMER", 0);
		labelHiScoreTimer.text = highTime.ToString ();
	}

	public void ShowUnlockUpgradableItemPopup(int itemId)
	{

		int currentCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);

		bool[] tempUnlockedStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS);
		// No popup appears for upgrades on a locked vehicle, or for items already bought for this
		// vehicle.
		if (!tempUnlockedStatus[currentVehId-1]) { // If the main veh is locked, return
			return;
		}

		//Racing ECU Item
		if (itemId == 1) {
			bool[] tempRacingECUStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_RACINGECU_STATUS);
			if(tempRacingECUStatus[currentVehId-1]){ // If he already purchased it, return
				return;
			}
		}else if (itemId == 2) {
			bool[] tempCustomExhaustStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_CUSTOMEXHAUST_STATUS);
			if(tempCustomExhaustStatus[currentVehId-1]){
				return;
			}
		}else if (itemId == 3) {
			bool[] tempFogLampStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_FOGLAMP_STATUS);
			if(tempFogLampStatus[currentVehId-1]){
				return;
			}
		}else if (itemId == 4) {
			bool[] tempABSStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_ABS_STATUS);
			if(tempABSStatus[currentVehId-1]){
				return;
			}
		}else if (itemId == 5) {
			bool[] tempCPTStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_CROSSPLYTYRES_STATUS);
			if(tempCPTStatus[currentVehId-1]){
				return;
			}
		}else if (itemId == 6) {
			bool[] tempARBStatus = PlayerPrefsX.GetBoolArray(GameData.PREFS_ARB_STATUS);
			if(tempARBStatus[currentVehId-1]){
				return;
			}

		}


		
		// itemId is 1-based. curItemCode is set only when the player can afford the item, so a
		// not-enough result leaves the previous code in place.
		int curItemPrice = MyUpgradableItems.itemPrices[itemId-1];
		
		
		if(curItemPrice <= currentCoins)
		{
			labelUnlockAmt.text = "Would you like to Unlock\n this item for ";
			labelUnlockAmt.text += curItemPrice.ToString()+" coins ?";
			PanelUnlockPopup.SetActive(true);
			curItemCode = itemId;
			
		}else{
			
			PanelNotEnoughPopup.SetActive(true);
			
		}
	}

	/// <summary>
	/// The price comes from the Player-tagged vehicle, and code 99 routes the confirmation to
	/// UnlockVehicle.
	/// </summary>
	public void ShowUnlockVehiclePopup()
	{
		
		int currentCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);
		GameObject tempCurVeh = GameObject.FindGameObjectWithTag ("Player");
		int curVehPrice = tempCurVeh.GetComponent<MyVehicleProp> ().price;
		
		
		if(curVehPrice <= currentCoins)
		{
			labelUnlockAmt.text = "Would you like to Unlock\n this Truck for ";
			labelUnlockAmt.text += curVehPrice.ToString()+" coins ?";
			curItemCode = 99; //99 is reserved for main vehicle unlocking
			PanelUnlockPopup.SetActive(true);
			
		}else{

			PanelNotEnoughPopup.SetActive(true);

		}
	}

	public void ShowUnlockEnviPopup(int enviId)
	{
		
		int currentCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);

		// enviId is a 1-based index into GameData.ENVI_PRICE and is saved in curEnviId for
		// UnlockEnvi.
		int curEnviPrice = GameData.ENVI_PRICE [enviId - 1];
		
		
		if(curEnviPrice <= currentCoins)
		{
			labelUnlockAmt.text = "Would you like to Unlock\n this Stage for ";
			labelUnlockAmt.text += curEnviPrice.ToString()+" coins ?";
			curItemCode = 101; //101 is reserved for stage unlocking
			curEnviId = enviId;
			PanelUnlockPopup.SetActive(true);
			
		}else{
			
			PanelNotEnoughPopup.SetActive(true);
			
		}
	}

	public void CloseUnlockPopup()
	{
		PanelUnlockPopup.SetActive (false);
	}

	public void ShowNotEnoughPopup()
	{
		PanelNotEnoughPopup.SetActive (true);
	}

	public void CloseNotEnoughPopup()
	{
		PanelNotEnoughPopup.SetActive (false);
	}

	public void UpdatePlayerName(string name)
	{
		PlayerPrefs.SetString ("PREFS_PLAYER_NAME", name);
		labelPlayerName.text = name;
	}

	/// <summary>
	/// Adds the amount to the stored total and updates both labels, so a negative amount subtracts.
	/// The coin sound plays only when the sfx object was found.
	/// </summary>
	public void UpdateCoins(int coins)
	{
		
		int currentCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);
		currentCoins += coins;
		PlayerPrefs.SetInt("PREFS_TOT_COINS", currentCoins);
		labelTotCoins[0].text = currentCoins.ToString();
		labelTotCoins[1].text = currentCoins.ToString();
		if(sfxObj){
			SFXManager.instance.PlayCoinsSound();
		}
	}


	//This function is called after Yes button is clicked in popup.
	public void OnUnlockYesClicked()
	{
		// Any code other than 99 or 101 is treated as an upgrade item code.
		if(curItemCode == 99){
			UnlockVehicle();
		}else if(curItemCode == 101){
			UnlockEnvi();
		}
		else{
			UnlockUpgradableItem();
		}

	}

	public void UnlockEnvi()
	{
		int currentCoins = PlayerPrefs.GetInt ("PREFS_TOT_COINS", 0);
		
		// Uses the curEnviId saved by ShowUnlockEnviPopup and checks the coin total again before
		// paying.
		int curEnviPrice = GameData.ENVI_PRICE [curEnviId - 1];
		
		
		if(curEnviPrice <= currentCoins)
		{
			int newCoinsLeft = currentCoins - curEnviPrice;
			PlayerPrefs.SetInt("PREFS_TOT_COINS", newCoinsLeft);
			labelTotCoins[0].text = newCoinsLeft.ToString();
			labelTotCoins[1].text = newCoinsLeft.ToString();
			
			bool[] temp = PlayerPrefsX.GetBoolArray(GameData.PREFS_ENVI_UNLOCKEDSTATUS);
			temp[curEnviId - 1 ] = true;
			PlayerPrefsX.SetBoolArray(GameData.PREFS_ENVI_UNLOCKEDSTATUS, temp);

			// Refreshing hides the lock on the stage just bought.
			RefreshEnviStatus();
			
			PanelUnlockPopup.SetActive(false);

		}
	}

	public void RefreshEnviStatus()
	{
		bool[] tempEnvi = PlayerPrefsX.GetBoolArray(GameData.PREFS_ENVI_UNLOCKEDSTATUS);
		
		// Starts at 1: stage 1 always begins unlocked, so this loop never touches its lock or
		// price.
		for(int i=1;i<GameData.ENVI_PRICE.Length;i++)
		{
			if(tempEnvi[i]){
				EnviLocks[i].SetActive(false);
			}else{

				EnviLocks[i].SetActive(true);
				enviPrice[i].text = GameData.ENVI_PRICE[i].ToString();
			}
		}

	}

	/// <summary>
	/// For the shown vehicle, each of the six items toggles the lock and purchased images at index
	/// item code minus one.
	/// </summary>
	public void RefreshUpgradesPurchaseStatus()
	{

		bool[] tempRacingECUStatus = PlayerPrefsX.GetBoolArray (GameData.PREFS_RACINGECU_STATUS);
		if (tempRacingECUStatus[currentVehId-1]) {
			UpgradeItemsLockImgs[0].SetActive (false);
			UpgradeItemSelectedImgs[0].SetActive (true);
		}else{			
			UpgradeItemsLockImgs[0].SetActive (true);
			UpgradeItemSelectedImgs[0].SetActive (false);				
		}

		bool[] tempCustomExhaustStatus = PlayerPrefsX.GetBoolArray (GameData.PREFS_CUSTOMEXHAUST_STATUS);
		if (tempCustomExhaustStatus[currentVehId-1]) {
			UpgradeItemsLockImgs[1].SetActive (false);
			UpgradeItemSelectedImgs[1].SetActive (true);
		}else{			
			UpgradeItemsLockImgs[1].SetActive (true);
			UpgradeItemSelectedImgs[1].SetActive (false);				
		}

		bool[] tempFogLampStatus = PlayerPrefsX.GetBoolArray (GameData.PREFS_FOGLAMP_STATUS);
		if (tempFogLampStatus[currentVehId-1]) {
			UpgradeItemsLockImgs[2].SetActive (false);
			UpgradeItemSelectedImgs[2].SetActive (true);
		}else{			
			UpgradeItemsLockImgs[2].SetActive (true);
			UpgradeItemSelectedImgs[2].SetActive (false);				
		}

		bool[] tempABSStatus = PlayerPrefsX.GetBoolArray (GameData.PREFS_ABS_STATUS);
		if (tempABSStatus[currentVehId-1]) {
			UpgradeItemsLockImgs[3].SetActive (false);
			UpgradeItemSelectedImgs[3].SetActive (true);
		}else{			
			UpgradeItemsLockImgs[3].SetActive (true);
			UpgradeItemSelectedImgs[3].SetActive (false);				
		}

		bool[] tempCPTStatus = PlayerPrefsX.GetBoolArray (GameData.PREFS_CROSSPLYTYRES_STATUS);
		if (tempCPTStatus[currentVehId-1]) {
			UpgradeItemsLockImgs[4].SetActive (false);
			UpgradeItemSelectedImgs[4].SetActive (true);
		}else{			
			UpgradeItemsLockImgs[4].SetActive (true);
			UpgradeItemSelectedImgs[4].SetActive (false);				
		}

		bool[] tempARBStatus = PlayerPrefsX.GetBoolArray (GameData.PREFS_ARB_STATUS);
		if (tempARBStatus[currentVehId-1]) {
			UpgradeItemsLockImgs[5].SetActive (false);
			UpgradeItemSelectedImgs[5].SetActive (true);
		}else{			
			UpgradeItemsLockImgs[5].SetActive (true);
			UpgradeItemSelectedImgs[5].SetActive (false);				
		}
	}



	public void OpenSCRBenefitsPanel()
	{
		PanelSCRBenefits.SetActive (true);
	}

	public void CloseSCRBenefitsPanel()
	{
		PanelSCRBenefits.SetActive (false);
	}

	public void OpenBS4InfoPanel()
	{
		PanelBS4Info.SetActive (true);
	}

	/// <summary>
	/// Returns the two-page info sequence to page one; LoadCurrentVehSpecs calls this for isBS4
	/// vehicles.
	/// </summary>
	public void ResetBS4Info()
	{
		BS4InfoSeq [0].SetActive (true);
		BS4InfoSeq [1].SetActive (false);
	}

	/// <summary>
	/// OK on page one moves to page two; OK on page two closes the panel.
	/// </summary>
	public void OnBS4InfoOkClicked()
	{

		if (BS4InfoSeq [0].activeSelf) {
			BS4InfoSeq [0].SetActive (false);
			BS4InfoSeq [1].SetActive (true);
		}else if (BS4InfoSeq [1].activeSelf) {
			BS4InfoSeq[1].SetActive (false);
			PanelBS4Info.SetActive(false);
		}
	}
}

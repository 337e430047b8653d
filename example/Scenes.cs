// The scenes and prefabs, built in code as no scene files are written. Each scene holds the
// scripts of src/, the objects that they find by tag, and their inspector fields. A field that
// needs no more gets a blank placeholder object named after it.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Maps each scene name to the builder that Scene.EndOfFrame runs when Application.LoadLevel
	/// names it, then builds the three truck prefabs. The garage and garage loader share one
	/// builder, as do the loading level and both highways, so those names give identical scenes.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene(GameData.SCENE_HOME, Home);
		EngineHost.RegisterScene(GameData.SCENE_GARAGE, Garage);
		EngineHost.RegisterScene(GameData.SCENE_GARAGE_LOADER, Garage);
		EngineHost.RegisterScene(GameData.SCENE_CHALLENGES, Challenges);
		EngineHost.RegisterScene(GameData.SCENE_LOADING_LEVEL, Race);
		EngineHost.RegisterScene(GameData.SCENE_HIGHWAY1, Race);
		EngineHost.RegisterScene(GameData.SCENE_HIGHWAY2, Race);
		// Registered under a literal name, so a load command must use exactly this string.
		EngineHost.RegisterScene("SceneLoadingChallenge", Delivery);
		// Arguments run id, name, price, unlocked, BS4, paintable, colour id, then max speed,
		// power, brake, handling and mileage; of the three, only the Blue Hauler (id 2, price 0)
		// starts unlocked.
		Truck(1, "Red Hauler", 20000, false, false, true, 1, 6, 5, 5, 6, 3);
		Truck(2, "Blue Hauler", 0, true, false, true, 2, 5, 6, 4, 5, 4);
		Truck(3, "Green Tanker", 12000, false, true, false, 1, 8, 7, 6, 4, 2);
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
	{
		var go = new GameObject(name);
		// Parenting with worldPositionStays false keeps the child's local position at zero under
		// its parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (tag != null) go.tag = tag;
		// SetActive comes last, so an object built inactive is already parented and tagged when it
		// is switched off.
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Always makes an active object; an inactive one needs Obj with active false and then
	/// AddComponent.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null, string tag = null) where T : Component =>
		Obj(name, parent, true, tag).AddComponent<T>();

	static GameObject Caption(string name, GameObject parent, string text)
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label.gameObject;
	}

	/// <summary>
	/// Calls make with indices 0 to count - 1 in order; that is why names add 1, so Many(2, i =&gt;
	/// Obj("BS4InfoPage" + (i + 1))) yields BS4InfoPage1 and BS4InfoPage2.
	/// </summary>
	static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();

	/// <summary>
	/// Gives each empty inspector field a blank placeholder named after it, under the object that
	/// parentOf names (the canvas by default). Names in inactive start switched off.
	/// </summary>
	static void Fill(Component script, GameObject canvas, Func<string, GameObject> parentOf, params string[] inactive)
	{
		// Only public instance fields are visited.
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields wired by hand before Fill are skipped here, so Fill must come after them.
			// Boxed value fields are never null and are skipped too.
			if (f.GetValue(script) != null) continue;
			// An array field matches none of the three cases below and stays null, which is why
			// arrays are filled by hand.
			Type t = f.FieldType;
			// With no parent from parentOf and a null canvas, as in Home, placeholders become root
			// objects.
			GameObject parent = parentOf(f.Name) ?? canvas;
			if (t == typeof(GameObject))
			{
				GameObject go = Obj(f.Name, parent, !inactive.Contains(f.Name));
				// The caption drops every "Button" in the field name; a field named ShopButton
				// would read Shop.
				if (f.Name.EndsWith("Button")) go.AddComponent<Text>().text = f.Name.Replace("Button", "");
				f.SetValue(script, go);
			}
			else if (typeof(Component).IsAssignableFrom(t))
				f.SetValue(script, Obj(f.Name, parent, !inactive.Contains(f.Name)).AddComponent(t));
			else if (typeof(UnityEngine.Object).IsAssignableFrom(t))
			{
				// The type needs a public parameterless constructor, or Activator.CreateInstance
				// throws.
				var asset = (UnityEngine.Object)Activator.CreateInstance(t);
				asset.name = f.Name;
				f.SetValue(script, asset);
			}
		}
	}

	/// <summary>
	/// Builds a player truck, registers it under MyTrucks/MyCar plus its id, and turns it into a
	/// prefab that Garage's LoadAll and Delivery's Load find.
	/// </summary>
	static void Truck(int id, string vehName, int price, bool unlocked, bool bs4, bool paintable, int colorId,
		float maxSpeed, float power, float brake, float handling, float mileage)
	{
		GameObject truck = Obj("MyCar" + id, tag: "Player");
		MyVehicleProp prop = truck.AddComponent<MyVehicleProp>();
		prop.vehId = id;
		prop.vehName = vehName;
		prop.price = price;
		prop.isUnlocked = unlocked;
		prop.isBS4 = bs4;
		prop.isColorChangeable = paintable;
		prop.colorId = colorId;
		prop.vehMaterial = new Material { name = vehName + " paint" };
		// One texture per colour, named from 1 to match colorId, which counts from 1.
		prop.vehTextures = Many(GameData.NO_OF_VEH_COLORS, i => new Texture { name = vehName + " colour " + (i + 1) });
		prop.shadow = Obj("Shadow", truck);
		prop.maxSpeed = maxSpeed;
		prop.power = power;
		prop.brake = brake;
		prop.handling = handling;
		prop.mileage = mileage;
		InfRacer_Car4W car = truck.AddComponent<InfRacer_Car4W>();
		car.DriverCam = Add<Camera>("DriverCam", truck).gameObject;
		car.CarBody = Obj("CarBody", truck);
		// The brake lights start inactive; TurnOnBrakeLights and TurnOffBrakeLights switch them.
		car.BrakeLights = Many(2, i => Obj("BrakeLight" + i, car.CarBody, false));
		// The Rigidbody and the 2.4 by 3 by 6 trigger box are the truck's collider for
		// InfRacer_Car4W.OnTriggerEnter, which reacts to traffic cars and road triggers.
		truck.AddComponent<Rigidbody>();
		BoxCollider box = truck.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(2.4f, 3, 6);
		// Asset takes the truck out of the live object list. Otherwise it would be a live object
		// of the first scene, and the next load would remove it with the rest.
		EngineHost.RegisterResource("MyTrucks/MyCar" + id, EngineHost.Asset(truck));
	}

	static void Home()
	{
		// The SFX and BGM managers are tagged sfx and bgm. With a null canvas and no parents, Fill
		// gives their fields root-level placeholders.
		Fill(Add<AudioSource>("SFXManager", tag: "sfx").gameObject.AddComponent<SFXManager>(), null, name => null);
		Fill(Add<AudioSource>("BGMManager", tag: "bgm").gameObject.AddComponent<BGMManager>(), null, name => null);
		Add<MyPluginManager>("MyPluginManager", tag: "plug");
		GameObject canvas = Obj("Canvas");
		RateMeManager rate = Add<RateMeManager>("RateMeManager");
		// Set before Fill, which leaves arrays alone anyway.
		rate.AllPanels = new[] { Obj("PanelMainMenu", canvas) };
		rate.isShowAds = true;
		// PanelRate and PanelAds start switched off.
		Fill(rate, canvas, name => null, "PanelRate", "PanelAds");
		// Inactive, so DeleteAll's scripts neither start nor update until something activates the
		// object, because the engine only runs scripts on objects active in the hierarchy.
		Obj("DeleteAll", active: false).AddComponent<DeleteAll>();
	}

	static void Garage()
	{
		GameObject canvas = Obj("Canvas");
		GarageManager garage = Add<GarageManager>("GarageManager", tag: "GarageM");
		// The prefix match returns every registered truck, since all are stored under MyTrucks/.
		garage.PlayerVehicles = Resources.LoadAll<GameObject>("MyTrucks");
		garage.labelTotCoins = Many(2, i => Add<Text>("labelTotCoins" + i, canvas));
		garage.playerVehRef = Obj("playerVehRef");
		garage.orbitCam = Add<Camera>("orbitCam").gameObject;
		garage.orbitCam.AddComponent<bl_CameraOrbit>();
		garage.PanelGarage = Obj("PanelGarage", canvas);
		garage.PanelTruckManager = Obj("PanelTruckManager", canvas, false);
		garage.PanelEnviSel = Obj("PanelEnviSel", canvas);
		garage.PanelUnlockPopup = Obj("PanelUnlockPopup", canvas, false);
		garage.PanelBS4Info = Obj("PanelBS4Info", canvas, false);
		garage.BS4InfoSeq = Many(2, i => Obj("BS4InfoPage" + (i + 1), garage.PanelBS4Info));
		// Only the first lock is inactive (i > 0 is false for i = 0), so the first environment
		// starts open. The price labels sit under their locks and hide with them.
		garage.EnviLocks = Many(GameData.ENVI_PRICE.Length, i => Obj("EnviLock" + (i + 1), garage.PanelEnviSel, i > 0));
		garage.enviPrice = Many(GameData.ENVI_PRICE.Length, i => Add<Text>("enviPrice" + (i + 1), garage.EnviLocks[i]));
		// Six lock and six owned captions, one per entry of MyUpgradableItems.itemPrices.
		garage.UpgradeItemsLockImgs = Many(6, i => Caption("UpgradeItemLock" + (i + 1), garage.PanelTruckManager, "locked"));
		garage.UpgradeItemSelectedImgs = Many(6, i => Caption("UpgradeItemSelected" + (i + 1), garage.PanelTruckManager, "owned"));
		// labelUnlockAmt goes in the unlock popup, and the Selector fields plus the four upgrade
		// panels go in the truck manager. Fields starting pb, veh or Veh, or ending Button, go in
		// the garage panel, and the rest go on the canvas. PanelABS, for example, lands in
		// PanelTruckManager and starts off.
		Fill(garage, canvas, name =>
			name == "labelUnlockAmt" ? garage.PanelUnlockPopup :
			name.StartsWith("Selector") || name is "PanelABS" or "PanelPaint" or "PanelHandling" or "PanelSpeed" ? garage.PanelTruckManager :
			name.StartsWith("pb") || name.StartsWith("veh") || name.StartsWith("Veh") || name.EndsWith("Button") ? garage.PanelGarage : null,
			"PanelNotEnoughPopup", "PanelSCRBenefits", "PanelABS", "PanelHandling", "PanelSpeed", "SelectorABS", "SelectorHandling", "SelectorSpeed");
		// These buttons are scripts rather than GarageManager fields, so Fill never makes them;
		// their parents make them show and hide with their panels.
		Add<NextVehicleButton>("NextVehicleButton", garage.PanelGarage);
		Add<PrevVehicleButton>("PrevVehicleButton", garage.PanelGarage);
		Add<UnlockVehYesButton>("UnlockVehYesButton", garage.PanelUnlockPopup);
	}

	static void Challenges()
	{
		GameObject canvas = Obj("Canvas");
		ChallengesManager challenges = Add<ChallengesManager>("ChallengesManager");
		GameObject panel = Obj("PanelChallenges", canvas);
		int count = GameData.CHALLENGES_PRICE.Length;
		challenges.labelTotCoins = Many(2, i => Add<Text>("labelTotCoins" + i, canvas));
		// Challenges reuse the EnviLocks and enviPrice fields, sized by CHALLENGES_PRICE. Unlike
		// the garage, every lock starts active.
		challenges.EnviLocks = Many(count, i => Obj("ChallengeLock" + (i + 1), panel));
		challenges.enviPrice = Many(count, i => Add<Text>("challengePrice" + (i + 1), challenges.EnviLocks[i]));
		challenges.PanelUnlockPopup = Obj("PanelUnlockPopup", canvas, false);
		// The unlock amount label goes in the unlock popup, and PanelNotEnoughPopup starts hidden.
		Fill(challenges, canvas, name => name == "labelUnlockAmt" ? challenges.PanelUnlockPopup : null, "PanelNotEnoughPopup");
	}

	static void Race()
	{
		GameObject canvas = Obj("Canvas");
		InfRacer_GameManager game = Add<InfRacer_GameManager>("GameManager", tag: "GameM");
		// Four lanes 4 apart. InfRacer_Car4W clamps the truck's x to the first and last entries,
		// -6 to 6.
		game.LanePoints = new[] { -6f, -2f, 2f, 6f };
		// x = -2 is the second lane.
		game.initPos = new Vector3(-2, 0, 0);
		game.initRot = Quaternion.identity;
		game.TrafficVehs = new[] { TrafficCar() };
		game.fuelObj = FuelPickup();
		game.CanvasRect = canvas.AddComponent<RectTransform>();
		game.PanelGame = Obj("PanelGame", canvas);
		game.PanelResult = Obj("PanelResult", canvas, false);
		game.PanelPause = Obj("PanelPause", canvas, false);
		game.PanelControl = Obj("PanelControl", canvas, false);
		game.PanelBlack = Obj("PanelBlack", canvas);
		game.PanelBlack.AddComponent<CanvasGroup>();
		game.controlButtons = Many(2, i => Add<Image>("ControlButton" + (i + 1), game.PanelPause).gameObject.AddComponent<Button>());
		game.tutoControlButtons = Many(2, i => Add<Image>("TutoControlButton" + (i + 1), game.PanelControl).gameObject.AddComponent<Button>());
		game.TopCam = Add<Camera>("TopCam").gameObject;
		game.RearCam = Add<Camera>("RearCam").gameObject;
		game.RearCam.AddComponent<SmoothFollow>();
		game.PlayerVFXObj = Obj("PlayerVFXObj");
		for (int i = 0; i < 8; i++) game.PlayerVFXObj.AddComponent<AudioSource>();
		game.PanelTilt = Obj("PanelTilt", game.PanelGame);
		game.PanelTouch = Obj("PanelTouch", game.PanelGame);
		// Each button is named after InputType value i. Values 0 and 1 sit in PanelGame, and 2 and
		// 3 sit in PanelTouch, so they hide with the touch panel.
		InputControlButton[] buttons = Many(4, i => Add<InputControlButton>("Button" + (InputControlButton.InputType)i, i < 2 ? game.PanelGame : game.PanelTouch));
		// Program's press and release commands find a button by this inputT name.
		for (int i = 0; i < buttons.Length; i++) buttons[i].inputT = (InputControlButton.InputType)i;
		game.ButtonAccel = buttons[0].gameObject;
		game.ButtonBrake = buttons[1].gameObject;
		// Result labels and highScoreBatch go in PanelResult, and UISignal's sub-fields go under
		// game.UISignal, or on the canvas if it is still null at that point. Panels and HideObjs
		// go on the canvas, and everything else goes in PanelGame.
		Fill(game, canvas, name =>
			name.StartsWith("labelRes") || name == "highScoreBatch" ? game.PanelResult :
			name.StartsWith("UISignal") && name != "UISignal" ? game.UISignal :
			name.StartsWith("Panel") || name == "HideObjs" ? null : game.PanelGame,
			"PanelIntro", "PanelSCR", "PopupInfoPanel", "fuelCritical", "debugText", "labelTemp", "UISignalRed", "highScoreBatch");
		// Captions give these placeholders text that Program.Show prints when they are active.
		foreach (var (lamp, caption) in new[] { (game.fuelCritical, "low fuel"), (game.highScoreBatch, "new high score"), (game.UISignalRed, "red"), (game.UISignalGreen, "green") })
			lamp.AddComponent<Text>().text = caption;
		// Program.Show lists an Animator's state once it has one.
		foreach (GameObject animated in new[] { game.HiSpeedTimerPanel, game.OppLaneTimerPanel, game.UISignal, game.PopupInfoPanel.gameObject })
			animated.AddComponent<Animator>();
		game.TextCloseCalls.gameObject.AddComponent<RectTransform>();

		PlatformManager platforms = Add<PlatformManager>("PlatformManager");
		platforms.isRandomGen = true;
		// Two zones per environment, and the run starts on Envi1.
		platforms.Envi1 = new[] { RoadChunk("Envi1_Zone1"), RoadChunk("Envi1_Zone2") };
		platforms.Envi2 = new[] { RoadChunk("Envi2_Zone1"), RoadChunk("Envi2_Zone2") };
		platforms.platform = platforms.Envi1;

		GameObject obstacle = Obj("Obstacle");
		// x = LanePoints[3] = 6 puts the obstacle in the far-right lane, 300 ahead.
		obstacle.transform.position = new Vector3(game.LanePoints[3], 0, 300);
		obstacle.AddComponent<InfRcaer_TrafficObs>().explosion = Obj("Explosion", obstacle, false);
	}

	/// <summary>A road section with its signal, and the triggers before and after it.</summary>
	static GameObject RoadChunk(string name)
	{
		// Tagged envi.
		GameObject chunk = Obj(name, tag: "envi");
		PlatformChunk script = chunk.AddComponent<PlatformChunk>();
		script.isSignalAvailable = true;
		script.matSignal = new Material { name = "Signal" };
		script.signalRed = new Texture { name = "SignalRed" };
		script.signalGreen = new Texture { name = "SignalGreen" };
		script.Signal = Obj("Signal", chunk, tag: "traffic_sig");
		script.EntryTrigger = Obj("EntryTrigger", chunk);
		script.ExitTrigger = Obj("ExitTrigger", chunk);
		(GameObject go, float z, bool trigger)[] boxes = { (script.Signal, 250, false), (script.EntryTrigger, 150, true), (script.ExitTrigger, 270, true) };
		// The solid signal sits at z 250 with triggers at 150 and 270, so the truck meets the
		// entry trigger 100 before the signal and the exit 20 after it. The 16-wide boxes span -8
		// to 8, covering every lane. InfRacer_Car4W calls ChangeSignal on the entry and
		// StopSignalCoroutine on the exit.
		foreach (var (go, z, trigger) in boxes)
		{
			go.transform.localPosition = new Vector3(0, 0, z);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(16, 4, 2);
			box.isTrigger = trigger;
		}
		return EngineHost.Asset(chunk);
	}

	static GameObject TrafficCar()
	{
		// The traffic_veh tag is what InfRacer_Car4W checks to take health on contact.
		GameObject car = Obj("TrafficCar", tag: "traffic_veh");
		car.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
		InfRcaer_TrafficVeh script = car.AddComponent<InfRcaer_TrafficVeh>();
		script.fullBody = Obj("Body", car);
		// The same object serves as the full body and the material body.
		script.matBody = script.fullBody;
		script.fullBody.AddComponent<Renderer>();
		script.myMaterials = Many(2, i => new Material { name = "CarPaint" + i });
		script.explosion = Obj("Explosion", car, false);
		script.indicators = Many(2, i => Obj("Indicator" + i, car));
		script.sensorTransmitter = Obj("Sensor", car);
		// Placed 2.5 ahead of centre, just beyond the front of the 4-long box.
		script.sensorTransmitter.transform.localPosition = new Vector3(0, 0, 2.5f);
		// The 7-wide trigger reaches ±3.5 from the car's centre. A truck (±1.2) in the next lane,
		// 4 away, has its near edge at 2.8 and overlaps. Two lanes away its near edge is at 6.8,
		// so it does not.
		BoxCollider closeCalls = Add<CloseCallsDetector>("CloseCallsDetector", car).gameObject.AddComponent<BoxCollider>();
		closeCalls.isTrigger = true;
		closeCalls.size = new Vector3(7, 2, 4);
		return EngineHost.Asset(car);
	}

	/// <summary>Turned round, so that it comes towards the truck.</summary>
	static GameObject FuelPickup()
	{
		GameObject fuel = Obj("Fuel");
		fuel.transform.rotation = Quaternion.Euler(0, 180, 0);
		// Marked isStaticObs.
		fuel.AddComponent<FuelBar>().isStaticObs = true;
		BoxCollider box = fuel.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(1.5f, 2, 2);
		return EngineHost.Asset(fuel);
	}

	static void Delivery()
	{
		GameObject canvas = Obj("Canvas");
		GameSimulationManager simulation = Add<GameSimulationManager>("GameSimulationManager", tag: "SimulM");
		simulation.PanelResult = Obj("PanelResult", canvas, false);
		GameObject destination = Add<DestinationInfo>("Destination", tag: "destination").gameObject;
		// The destination lies 50 per selected challenge ahead, so challenge 3 puts it at z 150.
		// The default is challenge 1, at z 50.
		destination.transform.position = new Vector3(0, 0, 50 * PlayerPrefs.GetInt("PREFS_SEL_CHALLENGE", 1));
		// Instantiates the prefab of the saved vehicle id, truck 1 by default.
		var truck = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("MyTrucks/MyCar" + PlayerPrefs.GetInt("PREFS_CUR_VEHID", 1)));
		// Disabled, because the engine only starts and updates enabled scripts. Its Start would
		// look for a GameM-tagged object, which this scene lacks, and its lane steering is not
		// wanted here.
		truck.GetComponent<InfRacer_Car4W>().enabled = false;
		truck.AddComponent<FindDestination>();
		Add<CarNaviArrowPointer>("ArrowPointer", truck);
	}
}

/*
 * Drives races through Play's command runner and checks driving, road streaming, traffic, signals,
 * scoring, fuel, results and the pause flow. Most tests call Race to put truck 2 into a running
 * race of a given mode. They then press virtual controls, wait simulated seconds and read HUD
 * labels, panels and PlayerPrefs. Road chunks and traffic are moved or spawned directly to stage
 * encounters, and TrafficAt and Meet each wait a short step so triggers fire before the next
 * assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Mode = InfRacer_GameManager.InfiniteRacer_GameModes;

public class RaceTests : Play
{
	/// <summary>
	/// The HUD shows curSpeed doubled and rounded, as one test asserts, so a label of 70 means a
	/// curSpeed of 35.
	/// </summary>
	static float Speed => float.Parse(Label("labelSpeed"));

	[Fact]
	public void StartsWithTheSavedTruckModeSideAndColourAFadeAndTheFirstRunsTutorial()
	{
		// Driving side 1 is expected to start the truck at x = 2, which is checked below.
		PlayerPrefs.SetInt("PREFS_DRIVING_SIDE", 1);
		Do("load SceneGarage", "call GarageManager.LoadNextVeh", "call GarageManager.ApplyNextColor", "call GarageManager.OnGameModeSelected 2");
		InfRacer_GameManager game = Find<InfRacer_GameManager>();
		Assert.Equal(Mode.TwoWay, game.gameModes);
		Assert.Equal(90f, game.speed);
		// Before any wait the black fade covers the screen, and mode 2 has no game timer.
		Assert.True(Shown("PanelBlack") && !Shown("GameTimerPanel"));
		Assert.Equal(2f, Truck.transform.position.x);
		Do("wait 3");
		MyVehicleProp prop = Truck.GetComponent<MyVehicleProp>();
		// After one ApplyNextColor, the truck's material should use texture 2.
		Assert.Same(prop.vehTextures[2], prop.vehMaterial.mainTexture);
		Assert.True(Shown("PanelControl") && !Shown("PanelBlack"));
		// The first run's tutorial panel pauses the game by setting timeScale to 0.
		Assert.Equal(0f, Time.timeScale);
		// After the panel is closed and SceneLoading has run, the next race starts without the
		// tutorial and at normal time.
		Do("call InfRacer_GameManager.OnCloseControlPanel", "load SceneLoading", "wait 3");
		Assert.False(Shown("PanelControl"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AccelerateBrakeAndSteerByTouchOrTiltWithBrakeLightsAndCameras()
	{
		Race(1);
		// Control mode 2 is the touch buttons; mode 1, set later, switches to tilt.
		Do("call InfRacer_GameManager.SetPlayerControl 2", "press Accel", "wait 3");
		Assert.True(Shown("PanelTouch") && !Shown("PanelTilt"));
		float fast = Speed;
		Assert.True(fast > 50);
		Assert.False(Truck.GetComponent<InfRacer_Car4W>().BrakeLights[0].activeSelf);
		// Half a second of braking must cut the speed below half and light the brake lights, which
		// go out within 0.1 s of release.
		Do("release Accel", "press Brake", "wait 0.5");
		Assert.True(Speed < fast / 2);
		Assert.True(Truck.GetComponent<InfRacer_Car4W>().BrakeLights[0].activeSelf);
		Do("release Brake", "wait 0.1");
		Assert.False(Truck.GetComponent<InfRacer_Car4W>().BrakeLights[0].activeSelf);
		// A 0.2 s tap barely moves the truck. Holding for 2 s, or tilting -0.5 for 3 s, reaches
		// the lane limits at x = 6 and x = -6.
		Do("press Right", "wait 0.2", "release Right");
		Assert.Equal(0f, Truck.transform.position.x, 1);
		Do("press Right", "wait 2");
		Assert.Equal(6f, Truck.transform.position.x);
		Do("release Right", "call InfRacer_GameManager.SetPlayerControl 1", "tilt -0.5", "wait 3");
		Assert.True(Shown("PanelTilt"));
		Assert.Equal(-6f, Truck.transform.position.x);
		// Each C press moves the camera on in the cycle: top, then driver, then rear.
		Do("call InfRacer_GameManager.OnHornApplied", "key C");
		Assert.True(Shown("TopCam") && !Shown("RearCam"));
		Do("key C");
		Assert.True(Truck.GetComponent<InfRacer_Car4W>().DriverCam.activeSelf && !Shown("TopCam"));
		Do("key C");
		Assert.True(Shown("RearCam") && !Truck.GetComponent<InfRacer_Car4W>().DriverCam.activeSelf);
	}

	/// <summary>
	/// Road chunks carry the envi tag, and a chunk's signal counts as red while its BoxCollider is
	/// enabled.
	/// </summary>
	static PlatformChunk[] Chunks => GameObject.FindGameObjectsWithTag("envi").Select(c => c.GetComponent<PlatformChunk>()).ToArray();
	static bool Red(PlatformChunk chunk) => chunk.Signal.GetComponent<BoxCollider>().enabled;
	static string Signal => Named("UISignal").GetComponent<Animator>().state;

	/// <summary>Scrolls the chunk so that the truck meets its trigger at that distance along it.</summary>
	static void Meet(PlatformChunk chunk, float along)
	{
		// The road moves rather than the truck, so placing the chunk at -along puts the truck that
		// far into it. The 0.1 s wait lets the trigger fire.
		chunk.transform.position = new Vector3(0, 0, -along);
		Do("wait 0.1");
	}

	[Fact]
	public void TheRoadStreamsTheChosenStageAndStaysUnbrokenWhenAChunkIsReused()
	{
		PlayerPrefs.SetInt("PREFS_CUR_ENVIID", 2);
		Race(1);
		Assert.Equal(new[] { "Envi2_Zone1(Clone)" }, Chunks.Select(c => c.name).Distinct());
		float[] before = Chunks.Select(c => c.transform.position.z).ToArray();
		Do("press Accel", "wait 2");
		// Before and after positions are paired by array index, so this relies on the tag search
		// returning the chunks in the same order. Each chunk must move back more than 10 units in
		// 2 s.
		Assert.All(Chunks.Select((c, i) => before[i] - c.transform.position.z), moved => Assert.True(moved > 10));
		PlatformChunk first = Chunks.OrderBy(c => c.transform.position.z).First();
		// Moves every chunk so the rearmost sits at -480. For example, a rearmost chunk at -300
		// gives a shift of -180 for all of them.
		float shift = -480 - first.transform.position.z;
		foreach (PlatformChunk chunk in Chunks)
			chunk.transform.position += new Vector3(0, 0, shift);
		Do("wait 2");
		float[] z = Chunks.Select(c => c.transform.position.z).OrderBy(p => p).ToArray();
		// The reused chunk must end at z[3], ahead of the others, and every gap between neighbours
		// must stay between 480 and 492.
		Assert.Equal(z[3], first.transform.position.z);
		Assert.All(z.Skip(1).Select((p, i) => p - z[i]), gap => Assert.InRange(gap, 480, 492));
	}

	[Fact]
	public void TrafficSpawnsFromSpeed35AndComesOncomingInTwoWay()
	{
		Race(2);
		Do("press Accel", "wait 2.5");
		// After 2.5 s the label is under 70, so curSpeed is under 35 and no traffic has spawned; 4
		// more seconds pass that speed.
		Assert.True(Speed < 70);
		Assert.Empty(GameObject.FindGameObjectsWithTag("traffic_veh"));
		Do("wait 4");
		GameObject[] cars = GameObject.FindGameObjectsWithTag("traffic_veh");
		Assert.NotEmpty(cars);
		Assert.Contains(cars, car => car.transform.position.x > 0);
		// Cars at x > 0 face -z, toward the truck, and the rest face +z.
		Assert.All(cars, car => Assert.Equal(car.transform.position.x > 0 ? -1f : 1f, car.transform.forward.z, 3));
	}

	[Fact]
	public void TrafficBrakesForCarsAheadStopsAtRedSignalsAndDespawnsAndObstaclesScroll()
	{
		Race(1);
		GameObject obstacle = Named("Obstacle");
		float obstacleZ = obstacle.transform.position.z;
		PlatformChunk chunk = Chunks[3];
		// The forced red signal, with the chunk placed at -100, is expected to hold the car placed
		// at z = 140 in lane x = 2.
		chunk.Signal.GetComponent<BoxCollider>().enabled = true;
		chunk.transform.position = new Vector3(0, 0, -100);
		GameObject behind = TrafficAt(-6, 60), ahead = TrafficAt(-6, 66), atSignal = TrafficAt(2, 140);
		GameObject passed = TrafficAt(6, -25), far = TrafficAt(6, 185);
		Do("wait 1");
		// The rear car, 6 units behind another in the same lane, must cover less than half the
		// distance the front car covers.
		Assert.True(behind.transform.position.z - 60 < (ahead.transform.position.z - 66) / 2);
		Assert.Equal(140f, atSignal.transform.position.z, 2);
		// Destroyed objects compare equal to null through Unity's overloaded ==. The cars spawned
		// at z = -25 and z = 185 must despawn within a second.
		Assert.True(passed == null && far == null);
		// The obstacle scrolls back more than 9 units in a second, and once moved to z = -21 it is
		// removed.
		Assert.True(obstacle.transform.position.z < obstacleZ - 9);
		obstacle.transform.position = new Vector3(6, 0, -21);
		Do("wait 0.02");
		Assert.True(obstacle == null);
	}

	[Fact]
	public void ScoreDistanceSpeedHighSpeedAndOppositeLaneTimersCount()
	{
		InfRacer_GameManager game = Race(2);
		// In two-way mode, steering right for 1 s puts the truck in the oncoming lane, which
		// starts the opposite-lane timer. Then 7.5 s of throttle starts the high-speed timer.
		Do("call InfRacer_GameManager.SetPlayerControl 2", "press Right", "wait 1", "release Right", "press Accel", "wait 7.5");
		Assert.True(int.Parse(Label("labelScore")) > 0 && float.Parse(Label("labelDist")) > 0);
		Assert.Equal(Mathf.RoundToInt(game.curSpeed * 2).ToString(), Label("labelSpeed"));
		Assert.True(float.Parse(Label("labelHiSpeedTimer")) > 0);
		Assert.True(float.Parse(Label("labelOppLaneTimer")) > 0);
		Assert.Equal("OppLaneIn", Named("OppLaneTimerPanel").GetComponent<Animator>().state);
	}

	[Fact]
	public void ATimerRunEndsAfterNinetySecondsOfMovingAndEarnsItsTimerCoins()
	{
		InfRacer_GameManager game = Race(3);
		Assert.True(Shown("labelGameTimer"));
		// Fuel is topped up on each pass so only the timer ends the run. Each pass drives for 0.5
		// s and idles for 2.5 s, so the 90 counted seconds can only be moving time.
		while (!Shown("PanelResult"))
		{
			game.TopupFuel(1f);
			Do("press Accel", "wait 0.5");
			if (Shown("PanelGame"))
				Do("release Accel", "wait 2.5");
			Assert.Empty(GameObject.FindGameObjectsWithTag("traffic_veh"));
		}
		// 90 seconds earn 900 points, 10 per second, and no traffic appears in timer mode.
		Assert.Equal("90.0 secs", Label("labelResTrafficViolation"));
		Assert.Equal("900", Label("labelResTrafficViolationPts"));
		// The 3 s wait lets the coin count finish, after which it equals the sum of the five point
		// labels.
		Do("wait 3");
		Assert.Equal(new[] { "labelResScorePts", "labelResCloseCallsPts", "labelResDistPts", "labelResTrafficViolationPts", "labelResHiSpeedPts" }
			.Sum(name => int.Parse(Label(name))).ToString(), Label("labelResCoinsEarned"));
	}

	[Fact]
	public void OneCloseCallCountsPerCarInThreeSeconds()
	{
		Race(1);
		// TrafficAt waits 0.02 s, enough for a car beside the truck at x = 2 to count one close
		// call.
		GameObject car = TrafficAt(2, 0);
		Assert.Equal("1", Label("labelCloseCalls"));
		Assert.True(Shown("TextCloseCalls"));
		// A car that leaves and returns within 3 s is not counted again; after 3 s it counts
		// again.
		car.transform.position = new Vector3(2, 0.15f, 50);
		Do("wait 0.1");
		car.transform.position = new Vector3(2, 0.15f, 0);
		Do("wait 0.02");
		Assert.Equal("1", Label("labelCloseCalls"));
		Do("wait 3");
		car.transform.position = new Vector3(2, 0.15f, 0);
		Do("wait 0.02");
		Assert.Equal("2", Label("labelCloseCalls"));
	}

	[Fact]
	public void FuelDrainsWarnsAtFortyPercentIsToppedUpByAPickupAndRunningDryEndsTheRun()
	{
		InfRacer_GameManager game = Race(1);
		// The tilt leaves the truck at x = 0, in line with the pickup placed later at x = 0.
		Do("tilt 0.5", "wait 0.4", "tilt 0");
		Assert.Equal(0f, Truck.transform.position.x, 2);
		Do("wait 21");
		// The bar crosses 0.4 between 21 and 23 s of driving, which turns on the warning and the
		// red fuel colour.
		Assert.True(Bar("pbFuelBar") > 0.4f && !Shown("fuelCritical"));
		Do("wait 2");
		Assert.True(Bar("pbFuelBar") <= 0.4f && Shown("fuelCritical"));
		Assert.Equal(Color.red, Named("fuelColor").GetComponent<UnityEngine.UI.Image>().color);
		// A pickup 20 units ahead is collected within a second: it is destroyed and the bar
		// refills to above 0.8.
		GameObject pickup = (GameObject)Object.Instantiate(game.fuelObj, new Vector3(0, 1.5f, 20), game.fuelObj.transform.rotation);
		Do("wait 1");
		Assert.True(pickup == null);
		Assert.True(Bar("pbFuelBar") > 0.8f && !Shown("fuelCritical"));
		// After the refill the fuel lasts more than 32 s but less than 36 s. Running dry shows the
		// result and plays the seventh sound on PlayerVFXObj, not the crash sound.
		Do("wait 32");
		Assert.False(Shown("PanelResult"));
		Do("wait 4");
		Assert.True(Shown("PanelResult"));
		Assert.True(game.PlayerVFXObj.GetComponents<AudioSource>()[6].isPlaying);
	}

	[Fact]
	public void ASignalShowsItsPanelAndFlipsAfterFiveSecondsAlsoOnAReusedChunk()
	{
		Race(1);
		PlatformChunk chunk = Chunks[3];
		for (int pass = 0; pass < 2; pass++)
		{
			// Each pass reads the current state, meets the trigger at 150 to show the signal
			// panel, and expects a flip after 5 s. Meeting at 490 then moves the chunk far ahead,
			// so the second pass checks a reused chunk.
			bool red = Red(chunk);
			Meet(chunk, 150);
			Assert.Equal("TrafficUIOn", Signal);
			Do("wait 5");
			Assert.Equal(!red, Red(chunk));
			Assert.Equal(!red, Shown("UISignalRed"));
			Assert.Equal("TrafficUIOff", Signal);
			Meet(chunk, 490);
			Assert.True(chunk.transform.position.z > 1400);
		}
	}

	[Fact]
	public void EnteringASectionShowsItsOwnLight()
	{
		InfRacer_GameManager game = Race(1);
		foreach (PlatformChunk chunk in Chunks)
		{
			// The red light and the stop or go sprite must follow the signal state of the chunk
			// being entered.
			Meet(chunk, 150);
			Assert.Equal(Red(chunk), Shown("UISignalRed"));
			Assert.Same(Red(chunk) ? game.spriteStop : game.spriteGo, game.PopupInfoPanel.sprite);
		}
	}

	[Fact]
	public void LeavingOnRedCountsAViolationAndTheResultShowsTheNegativeCoins()
	{
		Race(1);
		PlatformChunk chunk = Chunks[3];
		Meet(chunk, 150);
		// Makes the signal red before leaving at 270, which counts a violation. The second visit
		// waits for green, so leaving then counts nothing.
		if (!Red(chunk))
			Do("wait 5.1");
		Meet(chunk, 270);
		Assert.Same(Find<InfRacer_GameManager>().spriteTrafficViolated, Named("PopupInfoPanel").GetComponent<UnityEngine.UI.Image>().sprite);
		Meet(chunk, 150);
		Do("wait 5.1");
		Assert.False(Red(chunk));
		Meet(chunk, 270);
		// A crash ends the run. The single violation costs 100, so coins earned and the saved
		// total both come to -100.
		TrafficAt(-2, 0);
		Do("wait 3");
		Assert.Equal(new[] { "1", "-100", "-100" }, new[] { "labelResTrafficViolation", "labelResTrafficViolationPts", "labelResCoinsEarned" }.Select(Label));
		Assert.Equal(-100, Coins);
	}

	[Fact]
	public void ACrashWithTrafficEndsTheRun()
	{
		InfRacer_GameManager game = Race(1);
		// A car 2 units ahead in the truck's lane ends the run at once, playing the third sound
		// and not the fuel-out sound.
		TrafficAt(-2, 2);
		Assert.True(Shown("PanelResult") && !Shown("PanelGame"));
		AudioSource[] sounds = game.PlayerVFXObj.GetComponents<AudioSource>();
		Assert.True(sounds[2].isPlaying && !sounds[6].isPlaying);
	}

	[Fact]
	public void GameOverSavesTheModesHighScoreWithoutLoweringItAddsTheCoinsAndSubmitsTheLeaderboards()
	{
		PlayerPrefs.SetInt("PREFS_PLAYER_HISCORE_TWOWAY", 5);
		PlayerPrefs.SetInt("PREFS_TOT_COINS", 1000);
		Race(1);
		Do("press Accel", "wait 5");
		TrafficAt(Truck.transform.position.x, 2);
		// Read straight after the crash, coins earned still show 0 because they count up over the
		// next 3 s.
		string counted = Label("labelResCoinsEarned");
		Do("wait 3");
		int score = int.Parse(Label("labelResScore")), earned = int.Parse(Label("labelResCoinsEarned"));
		Assert.True(earned > 0 && earned <= 100 && counted == "0");
		Assert.True(score > 0 && Shown("highScoreBatch"));
		// Only the one-way high score changes: the two-way value of 5 stays, and the earned coins
		// are added to the saved 1000.
		Assert.Equal(score, PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_ONEWAY"));
		Assert.Equal(5, PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_TWOWAY"));
		Assert.Equal(new[] { "labelResScorePts", "labelResCloseCallsPts", "labelResDistPts", "labelResTrafficViolationPts", "labelResHiSpeedPts" }
			.Sum(name => int.Parse(Label(name))), earned);
		Assert.Equal(1000 + earned, Coins);
		Assert.Equal(Coins.ToString(), Label("labelResTotCoins"));
		Assert.Contains("[play services] SubmitScoreById YOUR_LEADERBOARD_ID_ONEWAY " + score, Printed);
		Do("call InfRacer_GameManager.OnRestartClicked", "wait 3");
		// The crash after the restart comes with no throttle, so its lower score leaves the saved
		// high score alone and the badge hidden.
		TrafficAt(Truck.transform.position.x, 2);
		Do("wait 1");
		Assert.Equal(score, PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_ONEWAY"));
		Assert.Equal("Hi-Score: " + score, Label("labelResHighScore"));
		Assert.False(Shown("highScoreBatch"));
	}

	[Fact]
	public void PauseResumeRestartMenuAndHome()
	{
		Race(1);
		Do("press Accel", "wait 2", "key Escape");
		// Pausing hides PlayerVFXObj and freezes the speed label until the game is resumed.
		Assert.True(Shown("PanelPause") && !Shown("PlayerVFXObj"));
		string speed = Label("labelSpeed");
		Do("wait 1");
		Assert.Equal(speed, Label("labelSpeed"));
		Do("call InfRacer_GameManager.OnResumeClicked", "wait 0.5");
		Assert.False(Shown("PanelPause"));
		Assert.NotEqual(speed, Label("labelSpeed"));
		// Escape pressed straight after a restart does not pause, and the restart raises the play
		// count to 2.
		Do("call InfRacer_GameManager.OnRestartClicked", "key Escape");
		Assert.Equal(2, PlayerPrefs.GetInt("PREFS_PLAY_COUNT"));
		Assert.False(Shown("PanelPause"));
		Do("call InfRacer_GameManager.OnMenuButtonClicked");
		Assert.NotNull(Find<GarageManager>());
		// The menu button leads to the garage, and Home leads to the scene with RateMeManager.
		Do("call GarageManager.OnGameModeSelected 1", "call InfRacer_GameManager.OnHomeClicked");
		Assert.NotNull(Find<RateMeManager>());
	}

	[Fact]
	public void TheRearCameraFollowsTheTruck()
	{
		Race(1);
		Do("call InfRacer_GameManager.SetPlayerControl 2", "press Right", "wait 0.8", "release Right", "wait 3");
		Transform cam = Named("RearCam").transform, truck = Truck.transform;
		// The rear camera keeps the truck's x, sits 12 units behind and about 6 up, and looks at
		// the truck to within a degree.
		Assert.Equal(truck.position.x, cam.position.x, 1);
		Assert.Equal(truck.position.z - 12, cam.position.z, 1);
		Assert.Equal(6f, cam.position.y, 0);
		Assert.True(Vector3.Angle(cam.forward, truck.position - cam.position) < 1);
	}

	[Fact]
	public void FreeRideHidesTheScoreAndKeepsNoHighScore()
	{
		Race(4);
		// Free ride hides the score, close-call and timer panels, and saves no high score for any
		// mode.
		Assert.False(Shown("ScorePanel") || Shown("CloseCallsPanel") || Shown("GameTimerPanel"));
		Do("press Accel", "wait 3");
		TrafficAt(Truck.transform.position.x, 2);
		Do("wait 2");
		Assert.True(Shown("PanelResult") && !Shown("highScoreBatch"));
		Assert.Equal("Hi-Score: 0", Label("labelResHighScore"));
		Assert.DoesNotContain(new[] { "ONEWAY", "TWOWAY", "TIMER" }, mode => PlayerPrefs.HasKey("PREFS_PLAYER_HISCORE_" + mode));
	}
}

/*
 * Runs one session of an endless driving game in Unity. Start reads the chosen vehicle, its stats,
 * the game mode and the driving side from PlayerPrefs, spawns the player car and schedules traffic
 * and fuel spawns with InvokeRepeating. Update turns the shared accelFactor into speed, score,
 * distance, mode timers and fuel use each frame. The accelerate, brake and steer button handlers
 * write accelFactor and the static InputControlButton flags. The public methods for close calls,
 * signals, violations and fuel top-ups update counters and popups, and GameOver freezes the run,
 * saves a per-mode high score, fills the result panel and adds the coins earned to the stored
 * total.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InfRacer_GameManager : MonoBehaviour
{
    #region enum declaration
    /// <summary>
    /// Chosen in Start from the stored PREFS_DRIVING_SIDE value: 1 means right-hand traffic, and
    /// any other value, including the missing default of -1, means left-hand.
    /// </summary>
    public enum TwoWaySide
	{
		LeftHandDriving,
		RightHandDriving,
		
	};

    /// <summary>
    /// The order matters. Start maps stored ids 1 to 4 to these members in this order.
    /// </summary>
    public enum InfiniteRacer_GameModes
    {
        OneWay,
        TwoWay,
        TimerMode,
        FreeRide
    };
    #endregion

    int trafficViolationCnt;
    float hiSpeedTimer, wrongWayTimer, gameTimer;
    int closeCalls;
	/// <summary>
	/// Forward offset from the player's z at which each traffic wave is placed, before
	/// AddTrafficObjects adds its own random spread.
	/// </summary>
	float			trafficDenDist = 120.0f;
	public int				VehId = 1;
	public float			speed = 80.0f;
    public InfiniteRacer_GameModes gameModes;
    public bool DisableTraffic;
    public float boostSpeed = 1.0f; //used by AI Car speed boost when chasing close to player
	public float			shiftZPos = -800.0f;
    float playerBoostSpeed = 1.0f;
    /// <summary>
    /// X positions of the lanes. AddTrafficObjects spawns one vehicle per entry, and FuelCheck
    /// picks indices 0 to 3, so it needs at least four entries.
    /// </summary>
    public float[] LanePoints;
    /// <summary>
    /// Prefabs that AddTrafficObjects picks from at random. With an empty array GenerateTraffic
    /// spawns nothing.
    /// </summary>
    public GameObject[] TrafficVehs;
    int bulletCnt = 6;
    public Vector3 initRoadPos;
    public Quaternion initRoadRot;

    public float curSpeed = 1.0f;
    int coinsDblBonus = 1;
    /// <summary>
    /// GenerateTraffic skips a wave while more than this many traffic vehicles exist, so a new wave
    /// can still start when exactly four are present.
    /// </summary>
    int maxTrafficVehs = 4;
    InfRacer_Car4W vehScript;
    public TwoWaySide drivingSide;
    public Quaternion initRot;
    public Vector3 initPos;
    Transform playerVeh;  // Find reference to the player

    bool hasMagnet;
    public bool isReady;

    public GameObject PanelIntro, PanelBlack, PanelGame,
                        PanelResult, PanelPause, PanelControl,
                        PanelSCR;
    public Texture NOSTexture;
    float scorePts, dist;

    public GameObject ButtonAccel, ButtonBrake;

    public Text labelScore, labelCloseCalls,
        labelDist, labelSpeed,
        labelHiSpeedTimer, labelOppLaneTimer,
        labelGameTimer;
    public GameObject highScoreBatch;
    public Text labelResScore, labelResCloseCalls, labelResDist, labelResHiSpeed, labelResTrafficViolation;

    public Text labelResScorePts, labelResCloseCallsPts, labelResDistPts, labelResHiSpeedPts, labelResTrafficViolationPts, labelResCoinsEarned;
    public Text labelResTotCoins, labelResHighScore;

    public Text labelInfo;
    bool isGameOver;
    /// <summary>
    /// Multipliers that turn each result statistic into coins in GameOver and ResultCoinsEarned.
    /// The score is divided by PtsScoreBonus, while the others multiply.
    /// </summary>
    int PtsHiSpeedBonus = 10;
    int PtsOppLaneBonus = 10;
    int PtsCloseCallsBonus = 10;
    int PtsScoreBonus = 25;
    int PtsDistBonus = 10;
    int PtsTimerBonus = 10;

    /// <summary>
    /// Coins per violation in OneWay mode. It is negative, so each violation lowers the coins
    /// earned and can push the total below zero.
    /// </summary>
    int PtsTrafficViolation = -100;
    public GameObject HideObjs; //game title which should be visible only on main menu

    //engine sound
	public float pitchMultiplier = 1.0f; // Used to adjust the pitch while keeping the revs and wheelspin sounds independent.
	public float lowPitchMin = 1f; // The lowest possible pitch for the low sounds.
	public float lowPitchMax = 6f; // The highest possible pitch for the low sounds.
	public float highPitchMultiplier = 0.25f; // Used to multiply the pitch of the high sounds.
	public float maxRolloffDistance = 500f; // The maximum distance where rollof starts to take place.
	public float dopplerLevel = 1f; // The intensity of the doppler effect.
	public bool useDoppler = true;
	float pitchIncr=2.0f;

    private float carEngineSoundVal = .10f;
    GameObject bgmObj, sfxObj, plugObj;
    int currentWeaponId;
    float myVolSFX=1.0f, myVolBGM=1.0f;

    /// <summary>
    /// Throttle in the range 0 to 1, eased up by OnAccelApplied and down by the brake and release
    /// handlers. Update multiplies it by speed to get curSpeed.
    /// </summary>
    [HideInInspector]
    public float accelFactor;

    private bool isPC;

    public GameObject TopCam, RearCam;
    GameObject DriverCam;
    GameObject[] Cams;
    int camIndex;
    int playCnt;
    /// <summary>
    /// Threshold on the displayed speed, which is curSpeed * 2, so high-speed time starts counting
    /// once curSpeed is above 55.
    /// </summary>
    float minhighSpeed = 110.0f;

    float baseAdditionalSpeed = 20.0f;     //set this value based on vehicle's Speed stat value
    float power = 0.1f;
    float baseAdditionalPower = 0.05f;
    float brakePower = 1.8f;
    float baseBrakePower = 0.2f;
    public Text labelTemp;

    #region fuel parameters    
        public Slider pbFuelBar;
        public Image fuelColor;
        /// <summary>
        /// Fuel level from 0 to 1. MonitorFuel drains it, TopupFuel refills it up to 1, and
        /// FuelCheck and GameOver read it.
        /// </summary>
        float curFuelLevel = 1.0f;
        bool isMileageKnown;
        /// <summary>
        /// Taken from the car's MyVehicleProp in DelayAndDo. A higher value slows the drain in
        /// MonitorFuel.
        /// </summary>
        float mileageFactor = 1.0f;
        public GameObject fuelObj;
        public GameObject fuelCritical;        
    #endregion

    public Text debugText;

    public bool isAccelApplied = false, isLeftControlPressed, isRightControlPressed;
    bool isRightHandDriving = false;

    public bool isTrafficSignalRed;
    /// <summary>
    /// Stops a second red-light wait from starting while WaitForGreen is still running.
    /// </summary>
    bool isAlreadyCalled = false;

    public GameObject UISignal;
    public GameObject UISignalRed, UISignalGreen;

    public GameObject GameTimerPanel, HiSpeedTimerPanel, 
        OppLaneTimerPanel, ScorePanel, CloseCallsPanel;

    /// <summary>
    /// Each flag is set when a slide animation is requested and cleared by that coroutine 0.7 s
    /// later, so the crossfade is requested at most once per 0.7 s instead of every frame.
    /// </summary>
    bool isHiSpeedCalled=false;
    bool isOppLaneCalled=false;

    public Image PopupInfoPanel;
    public Sprite spriteStop, spriteGo, spriteTrafficViolated;

    public Text TextCloseCalls;
    public GameObject PlayerVFXObj;
    AudioSource[] playerAudioSrcs;
    public AudioClip brakeClip, hornClip, closeCallsClip, fuelCatchClip, fuelOverClip;

    bool isBrakeSkidPlayed;
    /* 
     * 0 -> engine, 
     * 1 -> horn, 
     * 2 -> hit / crash, 
     * 3 -> hit glass, 
     * 4 -> close calls, 
     * 5 -> fuel catch,
     * 6 -> fuel over
     * 7 -> hydro brake 
     */
    public RectTransform UI_Element, CanvasRect;   

    public GameObject PanelTilt, PanelTouch;
    public Button[] controlButtons, tutoControlButtons;

    float myVehPower, myVehSpeed, myVehBraking, myVehHandling;
    void Start ()
	{
        // Counts how many sessions have started and stores the new total straight away.
        playCnt = PlayerPrefs.GetInt("PREFS_PLAY_COUNT", 0);
        playCnt++;
        PlayerPrefs.SetInt("PREFS_PLAY_COUNT", playCnt);

        bgmObj = GameObject.FindGameObjectWithTag("bgm");
        sfxObj = GameObject.FindGameObjectWithTag("sfx");
        plugObj = GameObject.FindGameObjectWithTag("plug");

        VehId = PlayerPrefs.GetInt("PREFS_CUR_VEHID", 1);

        // Each stat array is indexed by VehId - 1, so VehId must be between 1 and the array length
        // or the lookup throws.
        float[] myVehSpeedArr = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_SPEED);
        myVehSpeed = myVehSpeedArr[VehId - 1];

        float[] myVehPowerArr = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_POWER);
        myVehPower = myVehPowerArr[VehId - 1];

        float[] myVehHandlingArr = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_HANDLING);
        myVehHandling = myVehHandlingArr[VehId - 1];

        float[] myVehBrakingArr = PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_BRAKE);
        myVehBraking = myVehBrakingArr[VehId - 1];

        // Stats are scaled by tenths. With a speed stat of 5, speed becomes 80 + 0.5 * 20 = 90;
        // with power 5, power becomes 0.1 + 0.5 * 0.05 = 0.125; with braking 5, brakePower becomes
        // 1.8 + 0.5 * 0.2 = 1.9.
        speed += (myVehSpeed / 10) * baseAdditionalSpeed;
        power += (myVehPower / 10) * baseAdditionalPower;
        brakePower += (myVehBraking / 10) * baseBrakePower;

        myVolSFX = PlayerPrefs.GetFloat("PREFS_SFX_VOL", 1.0f);
        myVolBGM = PlayerPrefs.GetFloat("PREFS_BGM_VOL", 1.0f);

        // If the stored id matches none of the four mode constants, gameModes keeps its Inspector
        // value and no panels are switched.
        int curGameModeId = PlayerPrefs.GetInt("PREFS_CUR_INF_GAMEMODEID", 1);
       
        if (curGameModeId == GameData.LEVEL_ONEWAY)
        {
            gameModes = InfiniteRacer_GameModes.OneWay;
            GameTimerPanel.SetActive(false);
        }
        else if (curGameModeId == GameData.LEVEL_TWOWAY)
        {
            gameModes = InfiniteRacer_GameModes.TwoWay;
            GameTimerPanel.SetActive(false);
        }
        else if (curGameModeId == GameData.LEVEL_TIMETRAIL)
        {
            gameModes = InfiniteRacer_GameModes.TimerMode;
            GameTimerPanel.SetActive(true);
        }
        else if (curGameModeId == GameData.LEVEL_FREERIDE)
        {
            gameModes = InfiniteRacer_GameModes.FreeRide;
            GameTimerPanel.SetActive(false);
            ScorePanel.SetActive(false);
            CloseCallsPanel.SetActive(false);
        }
        // Resubmits the stored high scores of all three ranked modes at session start.
        UpdateLeaderboard();
        
        Application.targetFrameRate = 300;
        // Traffic waves start 2 s after Start and repeat every 2 s. Fuel checks run every 5 s
        // whether or not traffic is disabled.
        if (DisableTraffic == false)
            InvokeRepeating("GenerateTraffic", 2.0F, 2.0F);
        InvokeRepeating("FuelCheck", 5, 5);

        // The black panel starts fully opaque and FadeOut fades it away. While it is active,
        // Escape cannot pause and the timer mode clock does not run.
        PanelBlack.SetActive(true);
        PanelBlack.GetComponent<CanvasGroup>().alpha = 1.0f;

        int isDrivingSide = PlayerPrefs.GetInt("PREFS_DRIVING_SIDE", -1);
        if (isDrivingSide == 1) //RHT
            isRightHandDriving = true;
        else    //LHT
            isRightHandDriving = false;

        StartCoroutine(FadeOut());
        
        isReady = true;
        // For right-hand traffic the car spawns at the mirror image of initPos across x = 0.
        if (isRightHandDriving)
        {
            Instantiate(Resources.Load("MyTrucks/MyCar" + VehId), new Vector3(-initPos.x, initPos.y, initPos.z), initRot);
        }
        else
        {
            Instantiate(Resources.Load("MyTrucks/MyCar" + VehId), new Vector3(initPos.x, initPos.y, initPos.z), initRot);
        }
        RearCam.SetActive(true);
        TopCam.SetActive(false);
        // The spawned car is looked up later in DelayAndDo, not here.
        StartCoroutine(DelayAndDo());

        if (gameModes != InfiniteRacer_GameModes.TimerMode)
            labelGameTimer.gameObject.SetActive(false);
        else
            labelGameTimer.gameObject.SetActive(true);

        TextCloseCalls.gameObject.SetActive(false);

        if (bgmObj)
        {
            BGMManager.instance.PlayInfRaceLoop();
            // Background music plays at half the stored volume during the race. OnResumeClicked
            // restores this half level and OnMenuButtonClicked the full level.
            BGMManager.instance.SetVolume(myVolBGM / 2);
        }
        if (sfxObj)
        {
            SFXManager.instance.SetVolume(myVolSFX);
        }

        // The order of the AudioSource components on this object decides which index GameOver, the
        // input handlers and the pickup methods play.
        playerAudioSrcs = PlayerVFXObj.GetComponents<AudioSource>();
    }

    IEnumerator FadeOut()
    {
        // Waits 1.5 s, then lowers alpha by Time.deltaTime each frame, so the fade lasts about one
        // second.
        yield return new WaitForSeconds(1.5f);
        
        float stepAlpha = 1f;

        while (stepAlpha >= 0f)
        {
            PanelBlack.GetComponent<CanvasGroup>().alpha = stepAlpha;
            yield return null;
            stepAlpha -= Time.deltaTime * 1f;
        }
        PanelBlack.GetComponent<CanvasGroup>().alpha = 0;
        PanelBlack.SetActive(false);

        // On the first session the control tutorial is shown with time frozen. OnCloseControlPanel
        // stores 1 under this key and resumes time.
        int isTuto = PlayerPrefs.GetInt("PREFS_INF_TUTO", 0);
        if (isTuto == 0)
        {
            PanelControl.SetActive(true);
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// Waits 0.5 s before the Player tag lookup and another 0.5 s before reading components, so the
    /// car spawned in Start is in place. Its results feed the cameras, control highlighting and
    /// fuel.
    /// </summary>
    IEnumerator DelayAndDo()
    {
        yield return new WaitForSeconds(0.5f);
        playerVeh = GameObject.FindGameObjectWithTag("Player").transform;
        yield return new WaitForSeconds(0.5f);
        vehScript = playerVeh.GetComponent<InfRacer_Car4W>();

        // HighLightCurrentControl calls vehScript.SetControl, so it must run after vehScript is
        // assigned above.
        HighLightCurrentControl(controlButtons);       
        if (playerVeh)
        {
            DriverCam = playerVeh.GetComponent<InfRacer_Car4W>().DriverCam;
            DriverCam.SetActive(false);
            RearCam.GetComponent<SmoothFollow>().target = playerVeh;
            // Sets the follow distance and height of the rear camera for each vehicle id. Unlisted
            // ids use 10 and 5.
            if (VehId == 2 || VehId == 3 || VehId == 4 || VehId == 7)     //tricky for big trucks
            {
                RearCam.GetComponent<SmoothFollow>().distance = 12f;
                RearCam.GetComponent<SmoothFollow>().height = 6f;
            }
            else if (VehId == 5 || VehId == 6)     //trick for Highest Achn, etc..
            {
                RearCam.GetComponent<SmoothFollow>().distance = 12f;
                RearCam.GetComponent<SmoothFollow>().height = 5.75f;
            }
            else if (VehId == 8 || VehId == 9)     //bus
            {
                RearCam.GetComponent<SmoothFollow>().distance = 9f;
                RearCam.GetComponent<SmoothFollow>().height = 5f;
            }
            else
            {
                RearCam.GetComponent<SmoothFollow>().distance = 10f;
                RearCam.GetComponent<SmoothFollow>().height = 5f;
            }
            int[] vehColor = PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR);
            MyVehicleProp curVehProp = playerVeh.GetComponent<MyVehicleProp>();
            if (curVehProp.isColorChangeable)
            {
                // Stored color ids are 1-based, and id n selects texture n - 1.
                int currentColorId = vehColor[VehId - 1];
                curVehProp.vehMaterial.mainTexture = curVehProp.vehTextures[currentColorId - 1];
                if (curVehProp.extraVehMaterial)
                    curVehProp.extraVehMaterial.mainTexture = curVehProp.extraVehTextures[currentColorId - 1];
            }
            // Fuel starts draining only once isMileageKnown is true, so no fuel is used during the
            // first second.
            mileageFactor = curVehProp.mileage;
            isMileageKnown = true;

            playerVeh.GetComponent<InfRacer_Car4W>().TurnOffBrakeLights();
        }
    }


    /// <summary>
    /// Code 1 slides the high-speed panel in and any other code slides it out. The delays run on
    /// scaled time, so they stop while the game is paused.
    /// </summary>
    IEnumerator PlayHiSpeedSlideAnim(int code)
    {
        yield return new WaitForSeconds(0.2f);
        if(code == 1)
            HiSpeedTimerPanel.GetComponent<Animator>().CrossFade("HiSpeedSlideIn", 0.2f);
        else
            HiSpeedTimerPanel.GetComponent<Animator>().CrossFade("HiSpeedSlideOut", 0.2f);
        yield return new WaitForSeconds(0.5f);
        isHiSpeedCalled = false;
    }

    IEnumerator PlayOppLaneSlideAnim(int code)
    {
        yield return new WaitForSeconds(0.2f);
        if(code == 1)
            OppLaneTimerPanel.GetComponent<Animator>().CrossFade("OppLaneIn", 0.2f);
        else
            OppLaneTimerPanel.GetComponent<Animator>().CrossFade("OppLaneOut", 0.2f);
        yield return new WaitForSeconds(0.5f);
        isOppLaneCalled = false;
    }

    /// <summary>
    /// Escape pauses only during play: the game panel is shown, the game is not already paused and
    /// no fade is running.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PanelGame.activeSelf && !PanelPause.activeSelf && !PanelBlack.activeSelf)
            {
                OnPauseClicked();
            }
        }

        // Nothing below runs while time is frozen, paused or over, so score, distance, fuel and
        // timers all hold still.
        if (Time.timeScale==0 || PanelPause.activeSelf || isGameOver)
        {
            return;        
        }

        curSpeed = speed * accelFactor;
        if (isReady)
        {
                // The 90 s limit counts only time spent moving at a curSpeed of at least 2, so
                // standing still does not use it up.
                if (gameModes == InfiniteRacer_GameModes.TimerMode && !PanelBlack.activeSelf)
                {
                    if (curSpeed >= 2.0f)
                    {
                        gameTimer += Time.deltaTime;
                        if (gameTimer >= 90.0f)
                        {
                            GameOver();
                        }
                    }

                }
                else if (gameModes == InfiniteRacer_GameModes.TwoWay)
                {
                    if (isRightHandDriving == false)     //LHT Traffic
                    {
                        
                        // The player counts as in the opposite lane at x greater than 2 in
                        // left-hand traffic and at x less than 2 in right-hand traffic, and only
                        // at a curSpeed of 50 or more.
                        if (playerVeh != null && playerVeh.transform.position.x > 2 && curSpeed >= 50)
                        {
                            wrongWayTimer += Time.deltaTime;
                            labelOppLaneTimer.text = wrongWayTimer.ToString("0.00");
                            if (!isOppLaneCalled)
                            {
                                StartCoroutine(PlayOppLaneSlideAnim(1));
                                isOppLaneCalled = true;
                            }
                        }
                        else
                        {
                            if (!isOppLaneCalled)
                            {
                                StartCoroutine(PlayOppLaneSlideAnim(0));
                                isOppLaneCalled = true;
                            }
                        }
                    }
                    else     //RHT Traffic
                    {
                        if (playerVeh != null && playerVeh.transform.position.x < 2 && curSpeed >= 50)
                        {
                            wrongWayTimer += Time.deltaTime;
                            labelOppLaneTimer.text = wrongWayTimer.ToString("0.00");
                            if (!isOppLaneCalled)
                            {
                                StartCoroutine(PlayOppLaneSlideAnim(1));
                                isOppLaneCalled = true;
                            }
                        }
                        else
                        {
                            if (!isOppLaneCalled)
                            {
                                StartCoroutine(PlayOppLaneSlideAnim(0));
                                isOppLaneCalled = true;
                            }
                        }                        
                    }
                }
                // Counted in every mode, including FreeRide.
                if (curSpeed * 2 > minhighSpeed)
                {
                    hiSpeedTimer += Time.deltaTime;
                    labelHiSpeedTimer.text = hiSpeedTimer.ToString("0.00");
                    if (!isHiSpeedCalled)
                    {
                        StartCoroutine(PlayHiSpeedSlideAnim(1));
                        isHiSpeedCalled = true;
                    }
                }
                else
                {
                    if (!isHiSpeedCalled)
                    {
                        StartCoroutine(PlayHiSpeedSlideAnim(0));
                        isHiSpeedCalled = true;
                    }
                }
                
                // Score grows by curSpeed / 8 per second and distance by curSpeed / 1000 per
                // second. At a curSpeed of 40 that is 5 points and 0.04 per second.
                scorePts += 1.0f * Time.deltaTime * (curSpeed / 8);
                labelScore.text = Mathf.RoundToInt(scorePts).ToString();

                dist += 1.0f * Time.deltaTime * curSpeed / 1000;
                labelDist.text = dist.ToString("0.00");

                // The displayed speed is twice curSpeed, and the traffic and high-speed thresholds
                // compare against this doubled value.
                labelSpeed.text = Mathf.RoundToInt(curSpeed * 2).ToString();

                labelGameTimer.text = gameTimer.ToString("0.00");
                
                // MonitorFuel can call GameOver, which sets isGameOver so the next frames return
                // early.
                MonitorFuel();
                if (Input.GetKeyDown(KeyCode.C))
                    ChangeCam();
        }
    }

    IEnumerator DispMsg(string msg)
	{
		labelInfo.text = msg;
		yield return new WaitForSeconds(1.5f);
		labelInfo.text = string.Empty;
	}

	public void UpdateScore(int pts)
	{
		scorePts += pts;
	}
    public void UpdateHealth()
    {
    }

    /// <summary>
    /// Invoked every 2 s. No wave is spawned while the displayed speed is below 70, meaning a
    /// curSpeed under 35, or while more than maxTrafficVehs vehicles tagged traffic_veh exist.
    /// </summary>
    void GenerateTraffic()
	{
        GameObject[] trafficVehsInPlay = GameObject.FindGameObjectsWithTag("traffic_veh");
        if (Mathf.RoundToInt(curSpeed * 2) < 70 || trafficVehsInPlay.Length > maxTrafficVehs)
            return;
		if(isReady && TrafficVehs.Length>0 )
		{
            playerVeh = GameObject.FindGameObjectWithTag("Player").transform;
            // The wave is placed trafficDenDist ahead of the player's current z.
            AddTrafficObjects(playerVeh.position.z + trafficDenDist);

            if (bulletCnt <= 2)
            {
                int addBoost = UnityEngine.Random.Range(0, 10);
            }
            if (playerVeh.GetComponent<InfRacer_Car4W>().health == 1)
            {
                int addHealth = UnityEngine.Random.Range(0, 10);
            }
        }
	}

    /// <summary>
    /// Spawns one vehicle per lane. Each vehicle gets its own random z offset from -10.5 to 114.5,
    /// so with zPos = player z + 120 they land between 109.5 and 234.5 units ahead.
    /// </summary>
    void AddTrafficObjects(float zPos)
    {
        int i = 0;
        bool isFirst = false;
        for (int z = 0; z < LanePoints.Length; z++)
        {
            bool spawnObject = true;
            if (spawnObject && i < LanePoints.Length)
            {
                i++;
                // Random z distance between this object and the next
                float vz = -10.5f + Random.Range(0f, 125.0f);
                int trafficVehToAdd = UnityEngine.Random.Range(0, TrafficVehs.Length);

                GameObject trafficVeh;
                // In TwoWay mode, lanes 0 and 1 carry oncoming traffic for right-hand driving and
                // lanes 2 and up carry it for left-hand driving. Oncoming cars are turned 180
                // degrees and given SetDirection(1). Other modes spawn every car facing forward.
                if (gameModes == InfiniteRacer_GameModes.TwoWay)
                {
                    if (isRightHandDriving == true)     //RHT Traffic
                    {                        
                        if (z < 2)
                        {
                            trafficVeh = Instantiate(TrafficVehs[trafficVehToAdd], new Vector3(this.LanePoints[z], 0.15f, zPos + vz), Quaternion.Euler(0,180,0)) as GameObject;                            
                            trafficVeh.GetComponent<InfRcaer_TrafficVeh>().SetDirection(1);
                        }
                        else
                        {
                            trafficVeh = Instantiate(TrafficVehs[trafficVehToAdd], new Vector3(this.LanePoints[z], 0.15f, zPos + vz), Quaternion.identity) as GameObject;
                        }
                    }
                    else     //LHT Traffic
                    {                        
                        if (z < 2)
                        {
                            trafficVeh = Instantiate(TrafficVehs[trafficVehToAdd], new Vector3(this.LanePoints[z], 0.15f, zPos + vz), Quaternion.identity) as GameObject;
                        }
                        else
                        {
                            trafficVeh = Instantiate(TrafficVehs[trafficVehToAdd], new Vector3(this.LanePoints[z], 0.15f, zPos + vz), Quaternion.Euler(0, 180, 0)) as GameObject;
                            trafficVeh.GetComponent<InfRcaer_TrafficVeh>().SetDirection(1);
                        }
                    }
                }
                else
                {
                    trafficVeh = Instantiate(TrafficVehs[trafficVehToAdd], new Vector3(this.LanePoints[z], 0.15f, zPos + vz), Quaternion.identity) as GameObject;
                }
            }
        }
    }

    public void TurnONNOSEffect()
	{
	}
	public void TurnOffNOSEffect()
	{
	}

	/// <summary>
	/// Runs once per session, guarded by isGameOver. It is reached from the 90 s timer, an empty
	/// tank, or any outside caller.
	/// </summary>
	public void GameOver()
	{
		if (!isGameOver)
		{
            if (bgmObj)
            {
                BGMManager.instance.SetVolume(myVolBGM / 8);
            }
            // Plays source 2 for a crash when fuel remains, or source 6 when fuel has run out, and
            // stops the engine sound in both cases.
            if (curFuelLevel > 0f)
            {
                playerAudioSrcs[2].Play();
                playerAudioSrcs[0].Stop();
            }
            else
            {
                playerAudioSrcs[6].Play();                
                playerAudioSrcs[0].Stop();
            }

            // Sets the car's z to -20 and stops the camera from following before the result panel
            // opens.
            playerVeh.transform.position = new Vector3(playerVeh.transform.position.x, playerVeh.transform.position.y, -20.0f);
            RearCam.GetComponent<SmoothFollow>().enabled = false;
            isGameOver = true;
            isReady = false;
            PanelGame.SetActive(false);
            PanelPause.SetActive(false);
            PanelResult.SetActive(true);
            if (playerVeh.GetComponent<MyVehicleProp>().isBS4)
            {
                PanelSCR.SetActive(true);
            }
            speed = 20.0f;

            int finalScore = Mathf.RoundToInt(scorePts);
            int globalHiScore = 0;
			// High scores are kept only for OneWay, TwoWay and TimerMode, each under its own key.
			// FreeRide saves none and leaves the badge and the offence labels as they were.
			if(gameModes == InfiniteRacer_GameModes.OneWay)
			{
				globalHiScore = PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_ONEWAY", 0);
				
				if(finalScore > globalHiScore)
				{
					globalHiScore = finalScore;
					PlayerPrefs.SetInt("PREFS_PLAYER_HISCORE_ONEWAY", finalScore);
					highScoreBatch.SetActive(true);
				}
				else
				{
					highScoreBatch.SetActive(false);
				}
			}
            else if (gameModes == InfiniteRacer_GameModes.TwoWay)
            {
				globalHiScore = PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_TWOWAY", 0);
				
				if(finalScore > globalHiScore)
				{
					globalHiScore = finalScore;
					PlayerPrefs.SetInt("PREFS_PLAYER_HISCORE_TWOWAY", finalScore);
					highScoreBatch.SetActive(true);
				}
				else
				{
					highScoreBatch.SetActive(false);
				}
            }
            else if (gameModes == InfiniteRacer_GameModes.TimerMode)
            {
				globalHiScore = PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_TIMER", 0);
				
				if(finalScore > globalHiScore)
				{
					globalHiScore = finalScore;
					PlayerPrefs.SetInt("PREFS_PLAYER_HISCORE_TIMER", finalScore);
					highScoreBatch.SetActive(true);
				}
				else
				{
					highScoreBatch.SetActive(false);
				}
            }

            // Runs after the new high score is saved, so the submission includes it.
            UpdateLeaderboard();

			labelResHighScore.text = "Hi-Score: " + globalHiScore.ToString();	

			labelResScore.text = finalScore.ToString();
            // The points labels use the same terms that ResultCoinsEarned adds up for the coins
            // earned.
            labelResScorePts.text = Mathf.RoundToInt(scorePts / PtsScoreBonus).ToString();

			labelResCloseCalls.text = closeCalls.ToString();
            labelResCloseCallsPts.text = (closeCalls * PtsCloseCallsBonus).ToString();

            labelResDist.text = dist.ToString("0.00 KM");
            labelResDistPts.text = Mathf.RoundToInt(dist * PtsDistBonus).ToString();

            // The last result row depends on the mode: violation count for OneWay, seconds in the
            // opposite lane for TwoWay, and timer seconds for TimerMode. FreeRide leaves it
            // unchanged.
            if (gameModes == InfiniteRacer_GameModes.OneWay)
            {
                labelResTrafficViolation.text = trafficViolationCnt.ToString();
                labelResTrafficViolationPts.text = (trafficViolationCnt * PtsTrafficViolation).ToString();
            }
            else if (gameModes == InfiniteRacer_GameModes.TwoWay)
            {
                labelResTrafficViolation.text = wrongWayTimer.ToString("0.0 secs");
                labelResTrafficViolationPts.text = Mathf.RoundToInt(wrongWayTimer * PtsOppLaneBonus).ToString();
            }
            else if (gameModes == InfiniteRacer_GameModes.TimerMode)
            {
                labelResTrafficViolation.text = gameTimer.ToString("0.0 secs");
                labelResTrafficViolationPts.text = Mathf.RoundToInt(gameTimer * PtsTimerBonus).ToString();
            }
            
            labelResHiSpeed.text = hiSpeedTimer.ToString("0.0 secs");
            labelResHiSpeedPts.text = Mathf.RoundToInt(hiSpeedTimer * PtsHiSpeedBonus).ToString();

            StartCoroutine(ResultCoinsEarned());
        }
	}

    /// <summary>
    /// Adds up the same terms shown on the result panel. For OneWay with score 2500, 3 close calls,
    /// 4.2 distance, 1 violation and 12.4 s at high speed: 100 + 30 + 42 - 100 + 124 = 196.
    /// FreeRide earns 0.
    /// </summary>
    IEnumerator ResultCoinsEarned()
    {
        int coinsEarned = 0;
        if (gameModes == InfiniteRacer_GameModes.OneWay)
        {
            coinsEarned = Mathf.RoundToInt(scorePts / PtsScoreBonus) + (closeCalls * PtsCloseCallsBonus) + Mathf.RoundToInt(dist * PtsDistBonus) +
                (trafficViolationCnt * PtsTrafficViolation) + Mathf.RoundToInt(hiSpeedTimer * PtsHiSpeedBonus);
        }
        else if (gameModes == InfiniteRacer_GameModes.TwoWay)
        {
            coinsEarned = Mathf.RoundToInt(scorePts / PtsScoreBonus) + (closeCalls * PtsCloseCallsBonus) + Mathf.RoundToInt(dist * PtsDistBonus) +
                Mathf.RoundToInt(wrongWayTimer * PtsOppLaneBonus) + Mathf.RoundToInt(hiSpeedTimer * PtsHiSpeedBonus);
        }
        else if (gameModes == InfiniteRacer_GameModes.TimerMode)
        {
            coinsEarned = Mathf.RoundToInt(scorePts / PtsScoreBonus) + (closeCalls * PtsCloseCallsBonus) + Mathf.RoundToInt(dist * PtsDistBonus) +
                Mathf.RoundToInt(gameTimer * PtsTimerBonus) + Mathf.RoundToInt(hiSpeedTimer * PtsHiSpeedBonus);
        }
        // The total is stored before the count-up starts, so leaving the scene during the
        // animation does not lose the coins.
        int totCoins = PlayerPrefs.GetInt("PREFS_TOT_COINS", 0);
        totCoins += coinsEarned;
        PlayerPrefs.SetInt("PREFS_TOT_COINS", totCoins);

        // The counter starts at most 90 below the result and moves one step per frame. For 218 it
        // shows 128 to 218 over 91 frames. A negative result is shown as it is.
        int baseCoins = Mathf.Min(0, coinsEarned);
        if (coinsEarned > 100)
            baseCoins = coinsEarned - 90;

        labelResTotCoins.text = totCoins.ToString();
        for (int i = baseCoins; i <= coinsEarned; i++)
        {
            labelResCoinsEarned.text = i.ToString();
            yield return null;
        }

        StopAllCoroutines();
        
    }

    /// <summary>
    /// Only runs when an object tagged plug exists. It submits all three stored mode high scores
    /// each time, whatever mode was played.
    /// </summary>
    void UpdateLeaderboard()
    {
        if (plugObj)
        {
            long globalHiScore = PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_ONEWAY", 0);
            MyPluginManager.instance.SubmitLeaderboardScore("YOUR_LEADERBOARD_ID_ONEWAY", globalHiScore);

            globalHiScore = PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_TWOWAY", 0);
            MyPluginManager.instance.SubmitLeaderboardScore("YOUR_LEADERBOARD_ID_TWOWAY", globalHiScore);

            globalHiScore = PlayerPrefs.GetInt("PREFS_PLAYER_HISCORE_TIMER", 0);
            MyPluginManager.instance.SubmitLeaderboardScore("YOUR_LEADERBOARD_ID_TIMER", globalHiScore);

        }
    }
    /// <summary>
    /// Freezing Time.timeScale stops Update, the scaled-time coroutines and the InvokeRepeating
    /// spawners. Both volumes are set to zero, and the player sound object is turned off.
    /// </summary>
    public void OnPauseClicked()
	{
        Time.timeScale = 0.0f;
        if (bgmObj)
        {
            BGMManager.instance.SetVolume(0);
        }
        if (sfxObj)
        {
            SFXManager.instance.SetVolume(0);
        }
        PanelPause.SetActive(true);
        PlayerVFXObj.SetActive(false);
    }

    public void OnResumeClicked()
    {
        Time.timeScale = 1f;
        if (bgmObj)
        {
            BGMManager.instance.SetVolume(myVolBGM / 2);
        }
        if (sfxObj)
        {
            SFXManager.instance.SetVolume(myVolSFX);
        }
        PanelPause.SetActive(false);
        PlayerVFXObj.SetActive(true);
    }
    /// <summary>
    /// Reloads through the loading scene with time set back to 1, because a paused session has
    /// timeScale 0.
    /// </summary>
    public void OnRestartClicked()
    {
        Time.timeScale = 1f;
        Application.LoadLevel(GameData.SCENE_LOADING_LEVEL);
    }

    public void OnMenuButtonClicked()
    {
        Time.timeScale = 1f;
        if (bgmObj)
        {
            BGMManager.instance.SetVolume(myVolBGM);
        }
        if (sfxObj)
        {
            SFXManager.instance.SetVolume(myVolSFX);
        }
        Application.LoadLevel(GameData.SCENE_GARAGE_LOADER);
    }

    IEnumerator WaitAndLoad()
    {
        yield return new WaitForSeconds(1f);
        Time.timeScale = 1.0f;        
    }

    public void OnHomeClicked()
    {
        Time.timeScale = 1f;        
        Application.LoadLevel(GameData.SCENE_HOME);        
    }

    /// <summary>
    /// Each call moves accelFactor a fraction Time.deltaTime * power of the way toward 1. With
    /// power 0.125 and a 0.016 s frame, that closes 0.2% of the gap per call, so reaching full
    /// throttle takes many calls.
    /// </summary>
    public void OnAccelApplied()
    {
        isAccelApplied = true;
        InputControlButton.isAccelPressed = true;
        accelFactor = Mathf.Lerp(accelFactor, 1.0f, Time.deltaTime * power);
        if (playerVeh)
        {
            playerVeh.GetComponent<InfRacer_Car4W>().CarBody.transform.localRotation = Quaternion.Slerp(playerVeh.GetComponent<InfRacer_Car4W>().CarBody.transform.localRotation, Quaternion.Euler(-20,playerVeh.transform.localRotation.y, playerVeh.transform.localRotation.z), Time.deltaTime);
            if (InputControlButton.isBrakePressed == false && isPC == false)
            {
                playerVeh.GetComponent<InfRacer_Car4W>().TurnOffBrakeLights();
            }
        }

        // Engine pitch follows pitchIncr * accelFactor, and pitchIncr grows by half of
        // Time.deltaTime per call. With pitchIncr 2 and accelFactor 0.5 the value is 1, ULerp
        // gives 6, and the pitch is 6 * 1 * 0.25 = 1.5.
        carEngineSoundVal = pitchIncr * accelFactor;
        pitchIncr += Time.deltaTime * 0.5f;

        float desiredPitch = ULerp(lowPitchMin, lowPitchMax, carEngineSoundVal);
        // Set the pitch, accounting for the masterPitch and highSpeedMultiplier.
        playerAudioSrcs[0].pitch = desiredPitch * pitchMultiplier * highPitchMultiplier;
        // Set the dopplerLevel using the dopplerLevel field and the useDoppler toggle.
        playerAudioSrcs[0].dopplerLevel = useDoppler ? dopplerLevel : 0;
        playerAudioSrcs[0].volume = myVolSFX;

        // Once the value passes 2, pitchIncr drops back to 2, so the pitch cycles instead of
        // climbing without limit.
        if (carEngineSoundVal > 2)
        {
            pitchIncr = 2.0f;
            carEngineSoundVal = 1.5f;
        }
    }

    /// <summary>
    /// Unclamped linear interpolation: a value above 1 extrapolates. For example, ULerp(1, 6, 1.5)
    /// gives 8.5.
    /// </summary>
    static float ULerp(float from, float to, float value)
    {
        return (1.0f - value) * from + value * to;
    }

    /// <summary>
    /// Release eases accelFactor toward 0 at a fixed rate of 0.05, much slower than braking with
    /// brakePower.
    /// </summary>
    public void OnAccelReleased()
    {
        isAccelApplied = false;
        InputControlButton.isAccelPressed = false;
        accelFactor = Mathf.Lerp(accelFactor, 0.0f, Time.deltaTime * 0.05f);
    }

    /// <summary>
    /// Braking clears the accelerate flags and eases accelFactor toward 0 at rate brakePower, about
    /// 1.9 * 0.016 = 3% of the way per call at 60 fps. It also tilts the body the opposite way to
    /// acceleration and lowers the engine pitch toward 1.
    /// </summary>
    public void OnBrakeApplied()
    {
        isAccelApplied = false;
        InputControlButton.isAccelPressed = false;
        InputControlButton.isBrakePressed = true;
        accelFactor = Mathf.Lerp(accelFactor, 0.0f, Time.deltaTime * brakePower);

        if (playerVeh)
        {
            playerVeh.GetComponent<InfRacer_Car4W>().CarBody.transform.localRotation = Quaternion.Slerp(playerVeh.GetComponent<InfRacer_Car4W>().CarBody.transform.localRotation, Quaternion.Euler(25,playerVeh.transform.localRotation.y, playerVeh.transform.localRotation.z), Time.deltaTime);
            if (isPC == false)
            {
                playerVeh.GetComponent<InfRacer_Car4W>().TurnOnBrakeLights();
            }
        }
        
        playerAudioSrcs[0].pitch = Mathf.Lerp(playerAudioSrcs[0].pitch, 1, Time.deltaTime);
    }

    public void OnLeftControlPressed()
    {
        InputControlButton.isLeftPressed = true;
    }

    public void OnRightControlPressed()
    {
        InputControlButton.isRightPressed = true;
    }

    public void OnLeftControlReleased()
    {
        InputControlButton.isLeftPressed = false;
    }

    public void OnRightControlReleased()
    {
        InputControlButton.isRightPressed = false;
    }

    /// <summary>
    /// Closes the first-run tutorial opened by FadeOut, restores time and records that the tutorial
    /// was seen.
    /// </summary>
    public void OnCloseControlPanel()
    {
        PanelControl.SetActive(false);        
        Time.timeScale = 1f;
        PlayerPrefs.SetInt("PREFS_INF_TUTO", 1);
    }
    public void OnBrakeReleased()
    {
        isAccelApplied = false;
        isBrakeSkidPlayed = false;
        InputControlButton.isAccelPressed = false;
        InputControlButton.isBrakePressed = false;
        accelFactor = Mathf.Lerp(accelFactor, 0.0f, Time.deltaTime * 0.05f);
        
        if (playerVeh && isPC == false)
        {
            playerVeh.GetComponent<InfRacer_Car4W>().TurnOffBrakeLights();
        }
    }   

    /// <summary>
    /// Cycles rear (0), top (1) and driver (2) cameras in order. DriverCam is only assigned in
    /// DelayAndDo.
    /// </summary>
    public void ChangeCam()
    {
        camIndex++;
        if (camIndex > 2)
            camIndex = 0;

        if (camIndex == 1)
        {
            TopCam.SetActive(true);
            RearCam.SetActive(false);
            DriverCam.SetActive(false);
        }
        else if (camIndex == 0)
        {
            TopCam.SetActive(false);
            RearCam.SetActive(true);
            DriverCam.SetActive(false);
        }
        else if (camIndex == 2)
        {
            TopCam.SetActive(false);
            RearCam.SetActive(false);
            DriverCam.SetActive(true);
        }
        
    }

    public void DebugTextDisp(string text)
    {
        debugText.text = text;
    }

    /// <summary>
    /// Holds isTrafficSignalRed true for 5 s of scaled time. Calls made during that window are
    /// ignored rather than extending it.
    /// </summary>
    public void CaughtByTrafficSignal()
    {
        if (!isAlreadyCalled)
        {
            isAlreadyCalled = true;
            StartCoroutine(WaitForGreen());
        }
    }
    IEnumerator WaitForGreen()
    {
        isTrafficSignalRed = true;
        yield return new WaitForSeconds(5.0f);
        isTrafficSignalRed = false;
        isAlreadyCalled = false;
    }

    public void UpdateTrafficViolation()
    {
        trafficViolationCnt++;
        StartCoroutine(ShowBottomPopup(spriteTrafficViolated));
    }

    /// <summary>
    /// Shows the stop popup if the red light object is active at that moment, and the go popup
    /// otherwise.
    /// </summary>
    public void ShowTrafficPanel()
    {
        UISignal.GetComponent<Animator>().CrossFade("TrafficUIOn", 1.0f);
        if (UISignalRed.activeSelf)
            StartCoroutine(ShowBottomPopup(spriteStop));
        else
            StartCoroutine(ShowBottomPopup(spriteGo));
    }
    public void ShowTrafficGreen()
    {
        UISignalGreen.SetActive(true);
        UISignalRed.SetActive(false);
    }

    public void ShowTrafficRed()
    {
        UISignalGreen.SetActive(false);
        UISignalRed.SetActive(true);
    }

    public void ShowGoPopup()
    {
        StartCoroutine(ShowBottomPopup(spriteGo));
    }
    public void HideTrafficPanel()
    {
        UISignal.GetComponent<Animator>().CrossFade("TrafficUIOff", 1.0f);
    }

    /// <summary>
    /// The popup rises, stays for 2 s, lowers and is hidden 4 s after it started, all on scaled
    /// time.
    /// </summary>
    IEnumerator ShowBottomPopup(Sprite sp)
    {
        PopupInfoPanel.sprite = sp;
        PopupInfoPanel.gameObject.SetActive(true);

        PopupInfoPanel.GetComponent<Animator>().CrossFade("InfoBottomPanelUp", 1f);
        yield return new WaitForSeconds(2f);

        PopupInfoPanel.GetComponent<Animator>().CrossFade("InfoBottomPanelDown", 1f);
        yield return new WaitForSeconds(2.0f);

        PopupInfoPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts a close call at a world position and floats a label from that spot on screen. Close
    /// calls reported after the game is over are ignored.
    /// </summary>
    public void UpdateCloseCalls(Vector3 ccPos)
    {
        if (!isGameOver)
        {
            closeCalls++;

            //convert ccPos from 3D world space to 2D screen space and then to canvas' space..
            Vector2 viewportPos;
            // Projects through whichever camera is active, checking the top camera first, then the
            // driver camera, then the rear camera.
            if (TopCam.activeSelf)
                viewportPos = TopCam.GetComponent<Camera>().WorldToViewportPoint(ccPos);
            else if (DriverCam.activeSelf)
                viewportPos = DriverCam.GetComponent<Camera>().WorldToViewportPoint(ccPos);
            else
                viewportPos = RearCam.GetComponent<Camera>().WorldToViewportPoint(ccPos);

            // Shifts viewport 0..1 to offsets from the canvas centre. On a 1920x1080 canvas,
            // viewport (0.75, 0.6) becomes (480, 108), which lines up when the label's anchor is
            // at the canvas centre.
            Vector2 posInCanvasSpace = new Vector2(
                (viewportPos.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f),
                (viewportPos.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f));

            StartCoroutine(OnAndOffUIAfterDelay(TextCloseCalls, 0.8f, posInCanvasSpace));

            labelCloseCalls.text = closeCalls.ToString();

            playerAudioSrcs[4].PlayOneShot(closeCallsClip);
        }
    }

    IEnumerator OnAndOffUIAfterDelay(Text textCloseCalls, float time, Vector2 pos)
    {
        textCloseCalls.gameObject.SetActive(true);
        

        float x = pos.x;
        float y = pos.y;
        debugText.text = pos + "," + Screen.width + "," + Screen.height + ";" + x + "," + y;
        // The label rises 100 units while fading out over about 0.67 s (1 / 1.5), then stays
        // hidden at zero alpha for the given time before being turned off.
        for (float stepV = 0f; stepV < 1f; stepV += Time.deltaTime * 1.5f)
        {
            textCloseCalls.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y + (stepV * 100));
            textCloseCalls.color = new Color(textCloseCalls.color.r, textCloseCalls.color.g, textCloseCalls.color.b, 1f - stepV);
            yield return null;
        }
        yield return new WaitForSeconds(time);
        textCloseCalls.gameObject.SetActive(false);
    }

    public void OnHornApplied()
    {
        playerAudioSrcs[1].PlayOneShot(hornClip);
    }

    /// <summary>
    /// Stores the chosen scheme, then refreshes both the in-game and the tutorial button rows so
    /// they stay in sync.
    /// </summary>
    public void SetPlayerControl(int ctrlID)
    {
        PlayerPrefs.SetInt(GameData.PREFS_PLAYER_CONTROL_INF, ctrlID);
        HighLightCurrentControl(controlButtons);
        HighLightCurrentControl(tutoControlButtons);
    }

    /// <summary>
    /// Applies the stored control scheme to the car and panels, then colors the button at index
    /// selectedId - 1 green and the other one white. Only the first two buttons are checked.
    /// </summary>
    private void HighLightCurrentControl(Button[] controlButtons)
    {
        int selectedId = PlayerPrefs.GetInt(GameData.PREFS_PLAYER_CONTROL_INF, GameData.CONTROL_TILT_ID);

        if (selectedId == GameData.CONTROL_TILT_ID)
        {
            vehScript.SetControl(GameData.CONTROL_TILT_ID);
            PanelTilt.SetActive(true);
            PanelTouch.SetActive(false);
        }
        else if (selectedId == GameData.CONTROL_TOUCH_ID)
        {
            vehScript.SetControl(GameData.CONTROL_TOUCH_ID);
            PanelTilt.SetActive(false);
            PanelTouch.SetActive(true);
        }
        for (int id = 0; id < 2; id++)
        {
            if (id == (selectedId - 1))
            {
                controlButtons[id].image.color = Color.green;
            }
            else
                controlButtons[id].image.color = Color.white;
            
        }
    }
    
    public void ShowLeaderboardButtonClicked()
    {
        if (sfxObj)
        {
            SFXManager.instance.PlayButton();
        }
        if (plugObj)
        {
            MyPluginManager.instance.ShowLeaderboards();
        }
    }

    /// <summary>
    /// Fuel drops by 0.1 / mileageFactor per second, so a full tank lasts 10 * mileageFactor
    /// seconds: 20 s with a mileage of 2. At 0.4 or below the warning shows in red, and at 0 the
    /// game ends.
    /// </summary>
    void MonitorFuel()
    {
        if (isMileageKnown)
            curFuelLevel -= (0.1f * Time.deltaTime) / mileageFactor;

        pbFuelBar.value = curFuelLevel;
        if(curFuelLevel <= 0.4f)
        {
            fuelCritical.SetActive(true);
            fuelColor.color = Color.red;
        }
        else
        {
            fuelCritical.SetActive(false);
            fuelColor.color = Color.green;
        }
        if(curFuelLevel <= 0f)
        {
            GameOver();
        }
    }

    /// <summary>
    /// Adds the amount and caps the result at 1. Any value is accepted, including a negative one.
    /// </summary>
    public void TopupFuel(float extraFuel)
    {
        curFuelLevel += (extraFuel);
        if (curFuelLevel >= 1.0f)
            curFuelLevel = 1.0f;

        playerAudioSrcs[5].Play();        
    }

    /// <summary>
    /// Every 5 s, a fuel pickup spawns at z 200 in a random lane 0 to 3. It always spawns at or
    /// below half a tank, 6 times in 10 between 0.5 and 0.8, and never above 0.8.
    /// </summary>
    void FuelCheck()
    {
        if (isGameOver == false)
        {
            if (curFuelLevel <= 0.5f)
            {
                int laneId = UnityEngine.Random.Range(0, 4);
                Instantiate(fuelObj, new Vector3(LanePoints[laneId], 1.5f, 200.0f), fuelObj.transform.rotation);
            }
            else if (curFuelLevel > 0.5f && curFuelLevel <= 0.8f)
            {
                int isFuelDrop = UnityEngine.Random.Range(0, 10);
                if (isFuelDrop < 6)
                {
                    int laneId = UnityEngine.Random.Range(0, 4);
                    Instantiate(fuelObj, new Vector3(LanePoints[laneId], 1.5f, 200.0f), fuelObj.transform.rotation);
                }
            }
        }
    }
}

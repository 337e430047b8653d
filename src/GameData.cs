/*
 * Holds the game's shared constants as static fields: PlayerPrefs key strings, integer ids for
 * input modes, platforms, game modes, level modes and challenges, scene names, outbound link
 * strings and price tables. None of it runs code. Other classes read the fields directly through
 * the class name, as RateMeManager and SFXManager do for the rated flag, the play counter and the
 * sound toggle. Each PREFS_ string is the name PlayerPrefs stores data under, so changing a value
 * orphans whatever players have already saved under the old name.
 */
using UnityEngine;

public class GameData : MonoBehaviour {
		

		//GeneralData
		public static string PREFS_IS_FIRST_TIME = "PREFS_IS_FIRST_TIME";
		public static string PREFS_MUSIC_STATE = "PREFS_MUSIC_STATE";
		/// <summary>
		/// SFXManager reads this with a default of 1 and plays effects only when it equals 1, so a
		/// fresh install has sound on.
		/// </summary>
		public static string PREFS_SOUND_STATE = "PREFS_SOUND_STATE";
		/// <summary>
		/// RateMeManager reads this with a default of 0 and offers the rate popup only while the
		/// stored value is still 0.
		/// </summary>
		public static string PREFS_IS_RATED = "PREFS_IS_RATED";
		public static string PREFS_PLAYER_CONTROL_SIMUL = "PREFS_PLAYER_CONTROL_SIMUL";
		public static string PREFS_PLAYER_CONTROL_INF = "PREFS_PLAYER_CONTROL_INF";

		//InputModes
		public static int CONTROL_TILT_ID = 1;
		public static int CONTROL_TOUCH_ID = 2;
		public static int CONTROL_STEERWHEEL_ID = 3;

		//platform
		public static int PLATFORM_ANDROID = 1;
		public static int PLATFORM_IOS = 2;
		public static int PLATFORM_WP8 = 3;

		//Publish
		public static string gamename = "garravia_UCF";
		public static string fbPageURL =  "https://play.google.com/store/apps/details?id=com.lanberex.garraviatruckracing";

		/// <summary>
		/// The market: scheme opens the Android store app directly instead of a browser page.
		/// </summary>
		public static string androidRatingURL = "market://details?id=com.lanberex.garraviatruckracing"; //for android
		public static string iOSRatingURL =  ""; //for iOS
		public static string wp8RatingURL = ""; //for wp8



		public static string fbURL = "https://www.facebook.com/garravia1/";
		public static string twitterURL = "https://twitter.com/garravia1/";
		public static string moreGamesUrl = ""; 

		//levels
		public static string SCENE_LOADING_GAMEMODE =  "SceneLoadingGameMode";
		public static string SCENE_HOME =  "SceneHome";
		public static string SCENE_ENVI =  "SceneEnvi";
		public static string SCENE_GARAGE =  "SceneGarage";
		public static string SCENE_GARAGE_LOADER =  "SceneLoadingGarage";
		public static string SCENE_CHALLENGES = "SceneChallenges";
		public static string SCENE_LOADING_LEVEL =  "SceneLoading";
		public static string SCENE_HIGHWAY1 =  "SceneHighway1";
		public static string SCENE_HIGHWAY2 =  "SceneHighway2";


		//gamemodes
		public static string PREFS_GAME_MODE =  "PREFS_GAME_MODE";
		public static int MODE_TRAFFIC_RACE = 1; //forever race
		public static int MODE_CHALLENGES = 2;



		public static string PREFS_LEVEL_MODE =  "PREFS_LEVEL_MODE";
		public static int LEVEL_ONEWAY = 1;
		public static int LEVEL_TWOWAY = 2;
		public static int LEVEL_TIMETRAIL = 3;
		public static int LEVEL_FREERIDE = 4;

		/// <summary>
		/// Matches the two MODE_ values above.
		/// </summary>
		public static int NO_OF_GAMEMODES = 2;
		public static int NO_OF_VEH_COLORS = 4;
		
		//Challenges
		public static int LEVEL_CH1 = 11;
		public static int LEVEL_CH2 = 12;
		public static int LEVEL_CH3 = 13;
		public static int LEVEL_CH4 = 14;
		public static int LEVEL_CH5 = 15;
		public static int LEVEL_CH6 = 16;
		public static int LEVEL_CH7 = 17;
		public static int LEVEL_CH8 = 18;
		public static int LEVEL_CH9 = 19;
		/// <summary>
		/// Challenge ids run from 11 to 20, above the LEVEL_ mode ids 1 to 4, so the two sets never
		/// collide.
		/// </summary>
		public static int LEVEL_CH10 = 20;


		//garage
		public static string PREFS_IS_GARAGE_DONE =  "PREFS_IS_GARAGE_DONE";

		/// <summary>
		/// Holds the colour currently chosen, one of NO_OF_VEH_COLORS (four) options.
		/// </summary>
		public static string PREFS_VEH_COLOR =  "PREFS_VEH_COLOR"; //current one

		public static string PREFS_VEH_UNLOCKEDSTATUS =  "PREFS_VEH_UNLOCKEDSTATUS";


		public static string PREFS_ENVI_UNLOCKEDSTATUS =  "PREFS_ENVI_UNLOCKEDSTATUS";	
		public static string PREFS_CHALLENGES_UNLOCKEDSTATUS =  "PREFS_CHALLENGES_UNLOCKEDSTATUS";

		public static string PREFS_VEH_SPEED =  "PREFS_VEH_SPEED";
		public static string PREFS_VEH_POWER =  "PREFS_VEH_POWER";
		public static string PREFS_VEH_HANDLING =  "PREFS_VEH_HANDLING";
		public static string PREFS_VEH_BRAKE =  "PREFS_VEH_BRAKE";
		public static string PREFS_VEH_MILEAGE =  "PREFS_VEH_MILEAGE";


		/// <summary>
		/// The first environment costs 0, so it is available without spending.
		/// </summary>
		public static int[] ENVI_PRICE = new int[]{0, 10000};
		/// <summary>
		/// Ten prices, one for each challenge id above; entry k is 2500 × (k + 1), so index 3 holds
		/// 10000 and index 9 holds 25000.
		/// </summary>
		public static int[] CHALLENGES_PRICE = new int[]{2500, 5000, 7500, 10000, 12500, 15000, 17500, 20000, 22500, 25000};


		//more Games
		public static string PREFS_TWITTER_FOLLOWED =  "PREFS_TWITTER_FOLLOWED";
		public static string PREFS_FACEBOOK_FOLLOWED =  "PREFS_FACEBOOK_FOLLOWED";

		//RateMe
		public static string PREFS_PLAYED_CNT= "PREFS_PLAYED_CNT";


		public static string PREFS_RACINGECU_STATUS= "PREFS_RACINGECU_STATUS";
		public static string PREFS_CUSTOMEXHAUST_STATUS= "PREFS_CUSTOMEXHAUST_STATUS";
		public static string PREFS_FOGLAMP_STATUS= "PREFS_FOGLAMP_STATUS";
		public static string PREFS_ABS_STATUS= "PREFS_ABS_STATUS";
		public static string PREFS_CROSSPLYTYRES_STATUS= "PREFS_CROSSPLYTYRES_STATUS";
		public static string PREFS_ARB_STATUS= "PREFS_ARB_STATUS";

}

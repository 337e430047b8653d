/*
 * Checks the garage through scripted scene loads and manager calls, comparing labels, bars and
 * lock icons on screen with the arrays kept in PlayerPrefs. Trucks are indexes 0 to 2 (Red Hauler,
 * Blue Hauler and Green Tanker), a fresh garage shows truck 0, and next and previous wrap at both
 * ends. UpdateCoins adds to the total, and each purchase takes its price off it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests : Play
{
	[Fact]
	public void FirstVisitSeedsTheTrucksAndLaterVisitsKeepWhatWasBought()
	{
		Do("load SceneGarage");
		// A first visit seeds the stored arrays: trucks 0 and 1 unlocked, truck 2 locked, plus
		// each truck's speed and colour number.
		Assert.Equal(new[] { true, true, false }, PlayerPrefsX.GetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS));
		Assert.True(Shown("NextButton") && !Shown("VehUnlockButton"));
		Assert.Equal(new[] { 6f, 5, 8 }, PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_SPEED));
		Assert.Equal(new[] { 1, 2, 1 }, PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR));
		// Upgrade item 1 on truck 0 and one colour step follow. The checks below expect speed 6
		// raised ten percent to 6.6 and colour 1 moved to 2, both kept through the race and the
		// return to the menu.
		Do("call GarageManager.UpdateCoins 30000", "call GarageManager.ShowUnlockUpgradableItemPopup 1", "call GarageManager.OnUnlockYesClicked",
			"call GarageManager.ApplyNextColor");
		Race(1);
		Do("call InfRacer_GameManager.OnMenuButtonClicked");
		Assert.True(PlayerPrefsX.GetBoolArray(GameData.PREFS_RACINGECU_STATUS)[0]);
		Assert.Equal(6.6f, PlayerPrefsX.GetFloatArray(GameData.PREFS_VEH_SPEED)[0], 3);
		Assert.Equal(2, PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR)[0]);
	}

	[Fact]
	public void ShowsTheSavedTruckCoinsHighScoresAndName()
	{
		PlayerPrefs.SetInt("PREFS_PLAYER_HISCORE_ONEWAY", 120);
		PlayerPrefs.SetInt("PREFS_PLAYER_HISCORE_TIMER", 75);
		PlayerPrefs.SetString("PREFS_PLAYER_NAME", "Rosa");
		PlayerPrefs.SetInt("PREFS_TOT_COINS", 900);
		// Previous from truck 0 wraps to the locked truck 2, and choosing it, then coming back
		// through home, keeps it on show.
		Do("load SceneGarage", "call GarageManager.LoadPrevVeh", "call GarageManager.SelectCurrentVehicle", "load SceneHome", "load SceneGarage",
			"call PanelTruckManager.SetActive true");
		Assert.Equal("Green Tanker", Label("vehName"));
		Assert.Equal("12000", Label("vehPrice"));
		// Each bar reads the stored value over ten; truck 2's speed 8 gives 0.8.
		Assert.Equal(new[] { 0.8f, 0.7f, 0.6f, 0.4f, 0.2f }, new[] { "pbSpeed", "pbPower", "pbBraking", "pbHandling", "pbMileage" }.Select(Bar));
		Assert.True(Shown("VehUnlockButton") && !Shown("NextButton") && Shown("SCRButton") && Shown("UpgradeItemLock1"));
		// The two-way high score was never set, so 0 is expected.
		Assert.Equal(new[] { "900", "900", "120", "0", "75", "Rosa" },
			new[] { "labelTotCoins0", "labelTotCoins1", "labelHiScoreOneWay", "labelHiScoreTwoWay", "labelHiScoreTimer", "labelPlayerName" }.Select(Label));
		// Two steps from truck 2 wrap through truck 0 to truck 1.
		Do("call GarageManager.LoadNextVeh", "call GarageManager.LoadNextVeh");
		Assert.Equal("Blue Hauler", Label("vehName"));
		Assert.True(Shown("NextButton") && !Shown("VehUnlockButton") && !Shown("SCRButton"));
		MyVehicleProp prop = Truck.GetComponent<MyVehicleProp>();
		// Truck 1 holds colour 2 and shows texture 1, so colour n uses texture n - 1.
		Assert.Same(prop.vehTextures[1], prop.vehMaterial.mainTexture);
	}

	[Fact]
	public void NextAndPreviousTruckWrapAroundAlsoFromTheButtons()
	{
		Do("load SceneGarage", "call GarageManager.LoadPrevVeh");
		Assert.Equal("Green Tanker", Label("vehName"));
		Do("call GarageManager.LoadNextVeh");
		Assert.Equal("Red Hauler", Label("vehName"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Do("call NextVehicleButton.OnClick");
		Assert.Equal("Blue Hauler", Label("vehName"));
		Assert.True(Find<SFXManager>().GetComponent<AudioSource>().isPlaying);
		Do("call PrevVehicleButton.OnClick");
		Assert.Equal("Red Hauler", Label("vehName"));
	}

	[Fact]
	public void PaintIsSavedPerTruck()
	{
		Do("load SceneGarage", "call GarageManager.ApplyPrevColor");
		// Truck 0 steps back from colour 1 and wraps to 4, so there are four colours.
		Assert.Equal(new[] { 4, 2, 1 }, PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR));
		Do("call GarageManager.LoadNextVeh", "call GarageManager.ApplyNextColor");
		Assert.Equal(new[] { 4, 3, 1 }, PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR));
		Do("call GarageManager.ApplySelectedColor 1");
		Assert.Equal(new[] { 4, 1, 1 }, PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR));
		MyVehicleProp prop = Truck.GetComponent<MyVehicleProp>();
		Assert.Same(prop.vehTextures[0], prop.vehMaterial.mainTexture);
		Do("call GarageManager.LoadPrevVeh");
		prop = Truck.GetComponent<MyVehicleProp>();
		// Truck 0 kept colour 4, so texture 3 is shown.
		Assert.Same(prop.vehTextures[3], prop.vehMaterial.mainTexture);
	}

	[Fact]
	public void TheNextColourStepsOnFromTheChosenOne()
	{
		Do("load SceneGarage", "call GarageManager.LoadNextVeh", "call GarageManager.ApplyNextColor",
			"call GarageManager.ApplySelectedColor 2", "call GarageManager.ApplyNextColor");
		// Choosing colour 2 and then stepping on gives 3, so the step starts from the chosen
		// colour and not from the 3 set before it.
		Assert.Equal(3, PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR)[1]);
	}

	[Fact]
	public void ATruckIsUnlockedWithCoinsAndABs4TruckShowsItsInfoPages()
	{
		Do("load SceneGarage", "call GarageManager.LoadPrevVeh", "call GarageManager.UpdateCoins 5000", "call GarageManager.ShowUnlockVehiclePopup");
		Assert.True(Shown("PanelNotEnoughPopup") && !Shown("PanelUnlockPopup"));
		// UpdateCoins adds to the total: 5000 plus 8000 makes 13000, enough for the 12000 truck,
		// which leaves 1000.
		Do("call GarageManager.CloseNotEnoughPopup", "call GarageManager.UpdateCoins 8000", "call GarageManager.ShowUnlockVehiclePopup");
		Assert.Equal("Would you like to Unlock\n this Truck for 12000 coins ?", Label("labelUnlockAmt"));
		Do("call UnlockVehYesButton.OnClick");
		Assert.Equal(1000, Coins);
		Assert.Equal("1000", Label("labelTotCoins1"));
		Assert.True(PlayerPrefsX.GetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS)[2]);
		Assert.True(Shown("NextButton") && !Shown("VehUnlockButton") && !Shown("PanelUnlockPopup"));
		// The BS4 info pages are expected one after the other, each OK moving on until the panel
		// closes.
		Assert.True(Shown("BS4InfoPage1") && !Shown("BS4InfoPage2"));
		Do("call GarageManager.OnBS4InfoOkClicked");
		Assert.True(Shown("BS4InfoPage2") && !Shown("BS4InfoPage1"));
		Do("call GarageManager.OnBS4InfoOkClicked");
		Assert.False(Shown("PanelBS4Info"));
	}

	[Fact]
	public void AllSixUpgradesAddTenPercentSpendCoinsAndLiftTheirLocks()
	{
		Do("load SceneGarage", "call GarageManager.LoadNextVeh", "call GarageManager.UpdateCoins 30000");
		for (int item = 1; item <= 6; item++)
			Do("call GarageManager.ShowUnlockUpgradableItemPopup " + item, "call GarageManager.OnUnlockYesClicked");
		Assert.Equal(30000 - MyUpgradableItems.itemPrices.Sum(), Coins);
		Assert.Equal(Coins.ToString(), Label("labelTotCoins0"));
		// Truck 1 starts at speed 5, so ten percent more is 5.5, and its bar shows 0.55.
		Assert.Equal(new[] { 5.5f, 6.6f, 4.84f, 5.5f }, new[] { GameData.PREFS_VEH_SPEED, GameData.PREFS_VEH_POWER, GameData.PREFS_VEH_BRAKE,
			GameData.PREFS_VEH_HANDLING }.Select(key => (float)System.Math.Round(PlayerPrefsX.GetFloatArray(key)[1], 3)));
		Assert.Equal(0.55f, Bar("pbSpeed"), 3);
		for (int item = 1; item <= 6; item++)
			Assert.True(!Shown("UpgradeItemLock" + item) && Shown("UpgradeItemSelected" + item));
	}

	[Fact]
	public void AnUpgradeIsRefusedForALockedTruckAnOwnedItemOrTooFewCoins()
	{
		// Truck 2 is still locked, so no popup of either kind opens.
		Do("load SceneGarage", "call GarageManager.LoadPrevVeh", "call GarageManager.UpdateCoins 6000", "call GarageManager.ShowUnlockUpgradableItemPopup 1");
		Assert.False(Shown("PanelUnlockPopup") || Shown("PanelNotEnoughPopup"));
		Do("call GarageManager.LoadNextVeh", "call GarageManager.ShowUnlockUpgradableItemPopup 1", "call GarageManager.OnUnlockYesClicked",
			"call GarageManager.ShowUnlockUpgradableItemPopup 1");
		Assert.False(Shown("PanelUnlockPopup") || Shown("PanelNotEnoughPopup"));
		// Item 1 took 5000 of the 6000 coins, and asking for it again opens nothing since it is
		// already owned.
		Assert.Equal(1000, Coins);
		Do("call GarageManager.ShowUnlockUpgradableItemPopup 2");
		// The 1000 coins left don't cover item 2.
		Assert.True(Shown("PanelNotEnoughPopup") && !Shown("PanelUnlockPopup"));
		Assert.Equal(1000, Coins);
	}

	[Fact]
	public void AStageIsPickedOrUnlockedWithCoins()
	{
		Do("load SceneGarage", "call GarageManager.OnGarageNextClicked", "call GarageManager.OnEnviSelected 2");
		Assert.True(Shown("PanelNotEnoughPopup") && Shown("EnviLock2") && !Shown("EnviLock1"));
		Assert.Equal("10000", Label("enviPrice2"));
		Do("call GarageManager.CloseNotEnoughPopup", "call GarageManager.UpdateCoins 12000", "call GarageManager.OnEnviSelected 2",
			"call GarageManager.OnUnlockYesClicked");
		// 12000 less the 10000 stage price leaves 2000.
		Assert.Equal(2000, Coins);
		Assert.False(Shown("EnviLock2") || Shown("PanelUnlockPopup"));
		// Once unlocked, choosing stage 2 stores it and moves on to the mode panel.
		Do("call GarageManager.OnEnviSelected 2");
		Assert.Equal(2, PlayerPrefs.GetInt("PREFS_CUR_ENVIID"));
		Assert.True(Shown("PanelGameMode") && !Shown("PanelEnviSel"));
	}

	[Fact]
	public void PickingAModeSavesItWithTheTruckAndLoadsTheRace()
	{
		Do("load SceneGarage", "call GarageManager.LoadNextVeh", "call GarageManager.OnGarageNextClicked", "call GarageManager.OnEnviSelected 1",
			"call GarageManager.OnGameModeSelected 3");
		Assert.Equal(3, PlayerPrefs.GetInt("PREFS_CUR_INF_GAMEMODEID"));
		// Truck index 1 is stored as id 2, one above its index, and mode 3 maps to the timer mode.
		Assert.Equal(2, PlayerPrefs.GetInt("PREFS_CUR_VEHID"));
		Assert.Equal(InfRacer_GameManager.InfiniteRacer_GameModes.TimerMode, Find<InfRacer_GameManager>().gameModes);
		Assert.Null(Find<GarageManager>());
	}

	[Fact]
	public void EscapeStepsBackOneLayerAtATime()
	{
		// Each later Escape is expected to remove one layer: the popup, the mode panel, the stage
		// panel and finally the garage scene.
		Do("load SceneGarage", "key Escape");
		Assert.NotNull(Find<GarageManager>());
		Do("call PanelTruckManager.SetActive false", "call GarageManager.OnGarageNextClicked", "call GarageManager.OnEnviSelected 1",
			"call GarageManager.ShowUnlockEnviPopup 1", "key Escape");
		Assert.True(Shown("PanelGameMode") && !Shown("PanelUnlockPopup"));
		Do("key Escape");
		Assert.True(Shown("PanelEnviSel") && !Shown("PanelGameMode"));
		Do("key Escape");
		Assert.True(Shown("PanelGarage") && !Shown("PanelEnviSel"));
		Do("key Escape");
		Assert.Null(Find<GarageManager>());
		Assert.NotNull(Find<RateMeManager>());
	}

	[Fact]
	public void TabsScrPanelPlayerNameCoinsAndHome()
	{
		Do("load SceneGarage", "call GarageManager.OnABSClicked");
		Assert.True(Shown("PanelABS") && Shown("SelectorABS") && !Shown("PanelPaint") && !Shown("SelectorPaint"));
		Do("call GarageManager.OnSpeedClicked");
		Assert.True(Shown("PanelSpeed") && !Shown("PanelABS") && !Shown("PanelHandling"));
		Do("call GarageManager.OpenSCRBenefitsPanel");
		Assert.True(Shown("PanelSCRBenefits"));
		// The stored name keeps its space, so the whole rest of the command is taken as the name.
		Do("call GarageManager.CloseSCRBenefitsPanel", "call GarageManager.UpdatePlayerName Ada Driver", "call GarageManager.UpdateCoins 250");
		Assert.False(Shown("PanelSCRBenefits"));
		Assert.Equal("Ada Driver", PlayerPrefs.GetString("PREFS_PLAYER_NAME"));
		Assert.Equal(new[] { "Ada Driver", "250", "250" }, new[] { "labelPlayerName", "labelTotCoins0", "labelTotCoins1" }.Select(Label));
		// LoadHome reaches the scene with RateMeManager, as the last Escape and the challenges
		// back button do.
		Do("call GarageManager.LoadHome");
		Assert.NotNull(Find<RateMeManager>());
	}
}

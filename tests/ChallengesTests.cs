/*
 * Drives the challenge picker through scripted scene loads and manager calls, checking its locks,
 * prices, coin labels and unlock popups against PlayerPrefs. ChallengesTests reaches the picker
 * through the garage with 3000 coins. FirstChallengesVisitTests opens it before any garage visit,
 * with the coins put straight into PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChallengesTests : Play
{
	public ChallengesTests()
	{
		// xUnit makes a new instance for each fact, so every fact in this class starts from this
		// state.
		Do("load SceneGarage", "call GarageManager.UpdateCoins 3000", "load SceneChallenges");
	}

	[Fact]
	public void ShowsLocksPricesAndCoinsOnBothLabels()
	{
		Assert.Equal(new[] { "3000", "3000" }, new[] { "labelTotCoins0", "labelTotCoins1" }.Select(Label));
		Assert.All(Enumerable.Range(1, 10), i => Assert.True(Shown("ChallengeLock" + i)));
		Assert.Equal("2500", Label("challengePrice1"));
		Assert.Equal("25000", Label("challengePrice10"));
	}

	[Fact]
	public void ALockedChallengeOpensTheUnlockOrNotEnoughPopupAndTheCloseButtonsShutThem()
	{
		// Challenge 2 costs more than the 3000 coins held, so only the not-enough popup is
		// expected.
		Do("call ChallengesManager.LoadChallenge 2");
		Assert.True(Shown("PanelNotEnoughPopup") && !Shown("PanelUnlockPopup"));
		Do("call ChallengesManager.CloseNotEnoughPopup", "call ChallengesManager.LoadChallenge 1");
		Assert.True(Shown("PanelUnlockPopup") && !Shown("PanelNotEnoughPopup"));
		Assert.Equal("Would you like to Unlock\n this Challenge for 2500 coins ?", Label("labelUnlockAmt"));
		Do("call ChallengesManager.CloseUnlockPopup");
		Assert.False(Shown("PanelUnlockPopup"));
		Assert.Equal(3000, Coins);
		Do("call ChallengesManager.OnBackPressed");
		Assert.NotNull(Find<RateMeManager>());
	}

	[Fact]
	public void AChallengeUnlockedWithCoinsLoadsTheDelivery()
	{
		Do("call ChallengesManager.LoadChallenge 1", "call ChallengesManager.OnUnlockYesClicked");
		// 3000 coins less the 2500 price of challenge 1 leaves 500, and both coin labels follow.
		Assert.Equal(500, Coins);
		Assert.Equal(new[] { "500", "500" }, new[] { "labelTotCoins0", "labelTotCoins1" }.Select(Label));
		Assert.False(Shown("ChallengeLock1") || Shown("PanelUnlockPopup"));
		Assert.True(Shown("ChallengeLock2"));
		// Once unlocked, the same call stores the challenge number and goes on to the delivery
		// instead of opening a popup.
		Do("call ChallengesManager.LoadChallenge 1");
		Assert.Equal(1, PlayerPrefs.GetInt("PREFS_SEL_CHALLENGE"));
		Assert.NotNull(Find<GameSimulationManager>());
	}
}

public class FirstChallengesVisitTests : Play
{
	[Fact]
	public void ChallengesOpenedBeforeTheGarageAreLockedAndTheGarageKeepsAnUnlock()
	{
		PlayerPrefs.SetInt("PREFS_TOT_COINS", 3000);
		Do("load SceneChallenges", "call ChallengesManager.LoadChallenge 1");
		Assert.True(Shown("ChallengeLock1") && Shown("PanelUnlockPopup"));
		Do("call ChallengesManager.OnUnlockYesClicked", "load SceneGarage", "load SceneChallenges");
		Assert.False(Shown("ChallengeLock1"));
		// The string holds ten entries, one per challenge, and only the first is unlocked; the
		// garage visit in between must not reset it.
		Assert.Equal("1,0,0,0,0,0,0,0,0,0", PlayerPrefs.GetString(GameData.PREFS_CHALLENGES_UNLOCKEDSTATUS));
		Assert.Equal(500, Coins);
	}
}

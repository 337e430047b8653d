/*
 * Drives the home scene through Play's command runner and checks the start screen, the audio
 * managers that outlive scene loads, the play services log and the progress reset. Each test
 * starts right after Play's constructor has loaded SceneHome once. Assertions read panel
 * visibility, PlayerPrefs and the captured console output.
 */
using UnityEngine;
using Xunit;

public class HomeTests : Play
{
	[Fact]
	public void FromTheThirdLaunchARatePopupOrAnAdTakesTheScreenUntilRated()
	{
		Do("wait 2", "load SceneHome", "wait 2");
		Assert.True(Shown("PanelMainMenu") && !Shown("PanelRate") && !Shown("PanelAds"));
		// Play's constructor load plus the two loads here make three, which matches the played
		// count of 3 checked next. From that launch on, a rate or ad panel replaces the menu.
		Do("load SceneHome", "wait 2");
		Assert.Equal(3, PlayerPrefs.GetInt(GameData.PREFS_PLAYED_CNT));
		Assert.True(!Shown("PanelMainMenu") && (Shown("PanelRate") || Shown("PanelAds")));
		// Setting the count back and marking the game rated brings the menu back on the next load.
		PlayerPrefs.SetInt(GameData.PREFS_PLAYED_CNT, 1);
		PlayerPrefs.SetInt(GameData.PREFS_IS_RATED, 1);
		Do("load SceneHome", "wait 2");
		Assert.True(Shown("PanelMainMenu") && !Shown("PanelRate") && !Shown("PanelAds"));
	}

	[Fact]
	public void TheSoundAndMusicManagersLastAcrossScenesAndFollowTheSettings()
	{
		SFXManager sfx = Find<SFXManager>();
		AudioSource music = Find<BGMManager>().GetComponent<AudioSource>();
		Do("load SceneGarage");
		Assert.Same(sfx, SFXManager.instance);
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal("gameIntroClip", music.clip.name);
		PlayerPrefs.SetFloat("PREFS_BGM_VOL", 0.8f);
		Race(1);
		Assert.Equal("infRaceClip", music.clip.name);
		// With 0.8 saved, the race plays its music at 0.4, half the saved volume.
		Assert.Equal(0.4f, music.volume, 3);
		Do("key Escape");
		Assert.Equal(0f, music.volume);
		Do("call InfRacer_GameManager.OnMenuButtonClicked");
		Assert.Equal(0.8f, music.volume, 3);
		PlayerPrefs.SetInt(GameData.PREFS_SOUND_STATE, 0);
		// Stopping the source first means any isPlaying afterwards can only come from the click.
		sfx.GetComponent<AudioSource>().Stop();
		Do("call NextVehicleButton.OnClick");
		Assert.False(sfx.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void PlayServicesConnectAtHomeAndTakeScoresAndTheLeaderboardButton()
	{
		Assert.Contains("[play services] Connect", Printed);
		Assert.Contains("[play services] StartTracking", Printed);
		PlayerPrefs.SetInt("PREFS_PLAYER_HISCORE_TWOWAY", 321);
		Race(2);
		Assert.Contains("[play services] SubmitScoreById YOUR_LEADERBOARD_ID_TWOWAY 321", Printed);
		Do("call InfRacer_GameManager.ShowLeaderboardButtonClicked");
		Assert.Contains("[play services] ShowLeaderBoardsUI", Printed);
	}

	[Fact]
	public void DeleteAllErasesSavedProgress()
	{
		Do("load SceneGarage", "call GarageManager.UpdateCoins 700", "load SceneHome", "call DeleteAll.SetActive true");
		Assert.Equal(0, Coins);
		Assert.False(PlayerPrefs.HasKey(GameData.PREFS_IS_GARAGE_DONE));
	}
}

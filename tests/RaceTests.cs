using System.Linq;
using UnityEngine;
using Xunit;
using Mode = InfRacer_GameManager.InfiniteRacer_GameModes;

public class RaceTests : Play
{
	static float Speed => float.Parse(Label("labelSpeed"));

	[Fact]
	public void StartsWithTheSavedTruckModeSideAndColourAFadeAndTheFirstRunsTutorial()
	{
		PlayerPrefs.SetInt("PREFS_DRIVING_SIDE", 1);
		Do("load SceneGarage", "call GarageManager.LoadNextVeh", "call GarageManager.ApplyNextColor", "call GarageManager.OnGameModeSelected 2");
		InfRacer_GameManager game = Find<InfRacer_GameManager>();
		Assert.Equal(Mode.TwoWay, game.gameModes);
		Assert.Equal(90f, game.speed);
		Assert.True(Shown("PanelBlack") && !Shown("GameTimerPanel"));
		Assert.Equal(2f, Truck.transform.position.x);
		Do("wait 3");
		MyVehicleProp prop = Truck.GetComponent<MyVehicleProp>();
		Assert.Same(prop.vehTextures[2], prop.vehMaterial.mainTexture);
		Assert.True(Shown("PanelControl") && !Shown("PanelBlack"));
		Assert.Equal(0f, Time.timeScale);
		Do("call InfRacer_GameManager.OnCloseControlPanel", "load SceneLoading", "wait 3");
		Assert.False(Shown("PanelControl"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AccelerateBrakeAndSteerByTouchOrTiltWithBrakeLightsAndCameras()
	{
		Race(1);
		Do("call InfRacer_GameManager.SetPlayerControl 2", "press Accel", "wait 3");
		Assert.True(Shown("PanelTouch") && !Shown("PanelTilt"));
		float fast = Speed;
		Assert.True(fast > 50);
		Assert.False(Truck.GetComponent<InfRacer_Car4W>().BrakeLights[0].activeSelf);
		Do("release Accel", "press Brake", "wait 0.5");
		Assert.True(Speed < fast / 2);
		Assert.True(Truck.GetComponent<InfRacer_Car4W>().BrakeLights[0].activeSelf);
		Do("release Brake", "wait 0.1");
		Assert.False(Truck.GetComponent<InfRacer_Car4W>().BrakeLights[0].activeSelf);
		Do("press Right", "wait 0.2", "release Right");
		Assert.Equal(0f, Truck.transform.position.x, 1);
		Do("press Right", "wait 2");
		Assert.Equal(6f, Truck.transform.position.x);
		Do("release Right", "call InfRacer_GameManager.SetPlayerControl 1", "tilt -0.5", "wait 3");
		Assert.True(Shown("PanelTilt"));
		Assert.Equal(-6f, Truck.transform.position.x);
		Do("call InfRacer_GameManager.OnHornApplied", "key C");
		Assert.True(Shown("TopCam") && !Shown("RearCam"));
		Do("key C");
		Assert.True(Truck.GetComponent<InfRacer_Car4W>().DriverCam.activeSelf && !Shown("TopCam"));
		Do("key C");
		Assert.True(Shown("RearCam") && !Truck.GetComponent<InfRacer_Car4W>().DriverCam.activeSelf);
	}
}

/*
 * Runs the delivery by moving the player and waiting. The result panel is expected only once the
 * truck has stayed at the destination for over three seconds in one go.
 */
using UnityEngine;
using Xunit;

public class DeliveryTests : Play
{
	[Fact]
	public void ParkingOverThreeSecondsShowsTheResultAndTheArrowPointsAtTheDestination()
	{
		PlayerPrefs.SetInt("PREFS_SEL_CHALLENGE", 2);
		Do("load SceneGarage", "call GarageManager.LoadNextVeh", "call GarageManager.SelectCurrentVehicle", "load SceneLoadingChallenge",
			"move Player 30 0 100", "wait 0.1");
		Assert.Equal("Blue Hauler", Truck.GetComponent<MyVehicleProp>().vehName);
		Vector3 arrow = Named("ArrowPointer").transform.forward;
		Assert.Equal(-1f, arrow.x, 3);
		Assert.Equal(0f, arrow.z, 3);
		Do("move Player 0 0 98", "wait 3.2");
		Assert.True(Shown("PanelResult"));
	}

	[Fact]
	public void PassingByTheDestinationIsNotParking()
	{
		Do("load SceneGarage", "load SceneLoadingChallenge");
		for (int pass = 0; pass < 3; pass++)
			Do("move Player 0 0 48", "wait 1.5", "move Player 0 0 70", "wait 0.5");
		// The 1.5 s visits break off short of three seconds. After 2.8 s nothing shows yet, and
		// 0.4 s more makes 3.2 s.
		Do("move Player 0 0 49", "wait 2.8");
		Assert.False(Shown("PanelResult"));
		Do("wait 0.4");
		Assert.True(Shown("PanelResult"));
	}
}

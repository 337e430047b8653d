using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh, as the start does: the example's scenes, SceneHome first,
/// then commands as a player gives them. Any error that a script logs fails the test.
/// </summary>
public abstract class Play : IDisposable
{
	readonly StringWriter console = new StringWriter();

	protected Play()
	{
		Console.SetOut(console);
		EngineHost.Reset();
		UnityEngine.Random.InitState(7);
		Scenes.Register();
		Do("load SceneHome");
	}

	public void Dispose()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Equal(0, EngineHost.Errors);
	}

	protected string Printed => console.ToString();

	protected static string Do(params string[] commands)
	{
		string output = string.Concat(commands.Select(Program.Run));
		Assert.DoesNotContain("error:", output);
		return output;
	}

	protected static T Find<T>() => EngineHost.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	protected static GameObject Named(string name) => EngineHost.Objects.First(o => o.name == name);
	protected static string Label(string name) => Named(name).GetComponent<Text>().text;
	protected static float Bar(string name) => Named(name).GetComponent<Slider>().value;
	protected static bool Shown(string name) => Named(name).activeInHierarchy;
	protected static int Coins => PlayerPrefs.GetInt("PREFS_TOT_COINS");
	protected static GameObject Truck => GameObject.FindGameObjectWithTag("Player");

	/// <summary>Truck 2 from the garage into a race of the mode, the first run's tutorial closed and
	/// the road's triggers on.</summary>
	protected static InfRacer_GameManager Race(int mode)
	{
		Do("load SceneGarage", "call GarageManager.LoadNextVeh", "call GarageManager.OnGameModeSelected " + mode, "wait 3",
			"call InfRacer_GameManager.OnCloseControlPanel", "wait 0.5");
		return Find<InfRacer_GameManager>();
	}

	/// <summary>A traffic car from the race's own prefab, placed beside the truck.</summary>
	protected static GameObject TrafficAt(float x, float z)
	{
		var car = (GameObject)UnityEngine.Object.Instantiate(Find<InfRacer_GameManager>().TrafficVehs[0], new Vector3(x, 0.15f, z), Quaternion.identity);
		Do("wait 0.02");
		return car;
	}
}

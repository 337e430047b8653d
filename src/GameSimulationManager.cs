using UnityEngine;

/// <summary>
/// Runs the delivery scene; FindDestination finds it by the "SimulM" tag.
/// </summary>
public class GameSimulationManager : MonoBehaviour {

	public GameObject PanelResult;

	/// <summary>
	/// resultCode 1 means the truck is parked at its destination.
	/// </summary>
	public void ShowResult(int resultCode){
		if(resultCode == 1){
			PanelResult.SetActive(true);
		}
	}

}

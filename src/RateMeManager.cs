/*
 * On every start, keeps the screen awake and counts runs in PlayerPrefs. After a short delay it
 * may then hide every panel in AllPanels and show the rate panel or the ads panel.
 */
using UnityEngine;
using System.Collections;

public class RateMeManager : MonoBehaviour {
	
	public GameObject[] AllPanels;
	public GameObject PanelRate;
	public GameObject PanelAds;
	
	public bool isShowAds = false;
	
	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 120;

		int israted = PlayerPrefs.GetInt(GameData.PREFS_IS_RATED, 0);
		int played = PlayerPrefs.GetInt(GameData.PREFS_PLAYED_CNT, 0);
		played++;
		PlayerPrefs.SetInt(GameData.PREFS_PLAYED_CNT, played);

		// Random.Range returns an integer from 0 to 9. From the third run while unrated, values
		// 0–7 (80%) pick the rate panel and 8–9 pick ads. From the fourth run, ads also show for
		// values 0–5, so both coroutines can start in one run.
		int randPopup = Random.Range(0, 10);

		if(israted == 0 && played > 2){
			if(randPopup < 8){
				StartCoroutine(RatePopUp());
			} else {

				if(isShowAds){
					StartCoroutine(AdsPopUp());
				}

			}
		}


		if(played > 3 && isShowAds){
			if(randPopup <= 5){
				StartCoroutine(AdsPopUp());
			}
		}
		
	}
	
	IEnumerator RatePopUp(){
		yield return new WaitForSeconds(1.5f);

		foreach (GameObject offpanel in AllPanels){
			offpanel.SetActive(false);
		}
		
		PanelRate.SetActive(true);
		
	}




	IEnumerator AdsPopUp(){
		yield return new WaitForSeconds(0.5f);
		
		foreach (GameObject offpanel in AllPanels){
			offpanel.SetActive(false);
		}

		if(PanelAds){
			PanelAds.SetActive(true);
		}
	}
	
}

/*
 * Shows and sells locked challenges, using a coin total and a bool array of unlock flags, both
 * stored in PlayerPrefs. On first run, Start seeds the flag array, then RefreshEnviStatus shows a
 * lock and a price for each locked slot. LoadChallenge stores the chosen number and loads the
 * loading scene, or sends a locked challenge to ShowUnlockChallengePopup, which checks funds and
 * remembers the choice. A confirm click then calls UnlockChallenge, which deducts the coins and
 * saves the flag. Challenge numbers are 1-based and index the arrays at challengeNum-1.
 */
using UnityEngine;
using UnityEngine.UI;


public class ChallengesManager : MonoBehaviour {

/// <summary>
/// curItemCode 102 marks a pending challenge purchase; both values stay -1 until a purchase popup
/// has been shown.
/// </summary>
int curItemCode=-1;    int curChallengeNum=-1;
public GameObject PanelUnlockPopup,PanelNotEnoughPopup;
public GameObject[] EnviLocks;
public Text[] enviPrice;
public Text[] labelTotCoins;
public Text labelUnlockAmt;

	// Use this for initialization
	void Start () {
	int coins=PlayerPrefs.GetInt("PREFS_TOT_COINS",0);
	labelTotCoins[0].text=coins.ToString();
	labelTotCoins[1].text=coins.ToString();
	if(!PlayerPrefs.HasKey(GameData.PREFS_CHALLENGES_UNLOCKEDSTATUS)){
	// A new bool array is all false, so every challenge starts locked, and its length follows
	// CHALLENGES_PRICE.
	PlayerPrefsX.SetBoolArray(GameData.PREFS_CHALLENGES_UNLOCKEDSTATUS,new bool[GameData.CHALLENGES_PRICE.Length]);
	}
	RefreshEnviStatus();
	}

public void  OnBackPressed(){
Application.LoadLevel(GameData.SCENE_HOME);
}
public void LoadChallenge(int challengeNum){
bool[] isUnlocked=PlayerPrefsX.GetBoolArray(GameData.PREFS_CHALLENGES_UNLOCKEDSTATUS);
// Challenge numbers start at 1, so challengeNum 3 reads index 2.
if (isUnlocked[challengeNum-1])
{
PlayerPrefs.SetInt("PREFS_SEL_CHALLENGE",challengeNum);
 Application.LoadLevel("SceneLoadingChallenge");  
  }
else{
ShowUnlockChallengePopup(challengeNum);
}
}


//challenges unlocking
 public void ShowUnlockChallengePopup(int challengeNum){
  int totCoins=PlayerPrefs.GetInt("PREFS_TOT_COINS",0);
  
  int amt=GameData.CHALLENGES_PRICE[challengeNum-1];

  if (amt<=totCoins){
  labelUnlockAmt.text="Would you like to Unlock\n this Challenge for ";
 labelUnlockAmt.text +=amt.ToString()+" coins ?";
  curItemCode=102;
  curChallengeNum=challengeNum;
  PanelUnlockPopup.SetActive(true);
  }
  else{
  PanelNotEnoughPopup.SetActive(true);
  }
 }
 
public void UnlockChallenge()
{
  int totCoins=PlayerPrefs.GetInt("PREFS_TOT_COINS",0);
  
  int amt=GameData.CHALLENGES_PRICE[curChallengeNum-1];
  
  // The price is checked again against the saved total right before deducting, so this path never
  // stores a negative coin count.
  if(amt<=totCoins){
  
    int deductedCoins=totCoins-amt;
    PlayerPrefs.SetInt("PREFS_TOT_COINS",deductedCoins);
  labelTotCoins[0].text=deductedCoins.ToString();
  // Both coin labels must exist.
  labelTotCoins[1].text=deductedCoins.ToString();
   bool[] isUnlocked =  PlayerPrefsX.GetBoolArray(GameData.PREFS_CHALLENGES_UNLOCKEDSTATUS);
   isUnlocked[curChallengeNum-1]=true;
      PlayerPrefsX.SetBoolArray(GameData.PREFS_CHALLENGES_UNLOCKEDSTATUS,isUnlocked);
       
       RefreshEnviStatus();
       PanelUnlockPopup.SetActive(false);
       }
}

public void RefreshEnviStatus(){
 bool[] isUnlocked=PlayerPrefsX.GetBoolArray(GameData.PREFS_CHALLENGES_UNLOCKEDSTATUS);
  // The loop runs over CHALLENGES_PRICE.Length, so EnviLocks, enviPrice and the stored flag array
  // each need at least that many entries.
  for(int i=0;i<GameData.CHALLENGES_PRICE.Length;i++){
   if (isUnlocked[i])
    {
    EnviLocks[i].SetActive(false);
      }
       else{
       EnviLocks[i].SetActive(true);
      enviPrice[i].text=GameData.CHALLENGES_PRICE[i].ToString();
     }
        }
        

}


  public void OnUnlockYesClicked()
    {

        // Only the code set by ShowUnlockChallengePopup leads to an unlock, so a click before any
        // popup has been shown does nothing.
        if (curItemCode == 102)
        {
                UnlockChallenge();
           
        }
    }
    public void CloseUnlockPopup()
    {
        PanelUnlockPopup.SetActive(false);
    }
    public void CloseNotEnoughPopup()
    {
        PanelNotEnoughPopup.SetActive(false);
    }


}

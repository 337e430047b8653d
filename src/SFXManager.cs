/*
 * Keeps one persistent effects player built on an AudioSource. Awake loads its volume from
 * PlayerPrefs and caches it in myVol, and each play method plays nothing unless the sound toggle
 * is 1.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour {
	
	public static SFXManager instance;
	
	public AudioClip buttonClip;
	public AudioClip coinsClip;
	
	float myVol = 1.0f;
	
	void Awake(){
		if(instance == null){
			instance = this;
		}else{
			Destroy(gameObject);
		}
		
		DontDestroyOnLoad(this);
		
		myVol = PlayerPrefs.GetFloat("PREFS_SFX_VOL", 1.0f);
		SetVolume(myVol);
		
	}
	
	
	
	
	
	
	public void StopSound(){
		GetComponent<AudioSource>().Stop();
	}
	
	public void ContinueSound(){
		GetComponent<AudioSource>().Play();
	}
	
	
	public void SetVolume(float vol){
		GetComponent<AudioSource>().volume = vol;
		myVol = vol;
	}
	
	
	public void PlayButton(){
		if(PlayerPrefs.GetInt(GameData.PREFS_SOUND_STATE, 1) == 1){
			GetComponent<AudioSource>().clip = buttonClip;
			GetComponent<AudioSource>().loop = false;	
			GetComponent<AudioSource>().volume = myVol;
			// Swapping the clip cuts off whatever the source was playing, whereas PlayOneShot in
			// PlayCoinsSound layers over it.
			GetComponent<AudioSource>().Play();
		}
	}
	
	
	public void PlayCoinsSound(){
		if(PlayerPrefs.GetInt(GameData.PREFS_SOUND_STATE, 1) == 1){
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().PlayOneShot(coinsClip);
		}
	}
	
	
}

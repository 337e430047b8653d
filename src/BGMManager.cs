/*
 * Plays looping music on the object's AudioSource. The first instance becomes the static instance,
 * a later one destroys its object, and Awake then applies the volume saved under PREFS_BGM_VOL,
 * default 1. SetVolume keeps myVol in step, so each PlayLoop call starts its clip at the last
 * volume set.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour {
	
	public static BGMManager instance;
	
	public AudioClip gameIntroClip;
	public AudioClip infRaceClip;
	
	float myVol = 1.0f;
	
	void Awake(){
		if(instance == null){
			instance = this;
		}else{
			Destroy(gameObject);
		}
		
		DontDestroyOnLoad(this);
		
		myVol = PlayerPrefs.GetFloat("PREFS_BGM_VOL", 1.0f);
		SetVolume(myVol);
		
	}
	
	
	public bool isPlaying(){
		return GetComponent<AudioSource>().isPlaying;
	}
	
	
	public void SetVolume(float vol){
		GetComponent<AudioSource>().volume = vol;
		myVol = vol;
	}
	
	
	public void PlayGameIntroLoop(){
		PlayLoop(gameIntroClip);
	}
	
	public void PlayInfRaceLoop(){
		PlayLoop(infRaceClip);
	}
	
	
	/// <summary>
	/// Music state defaults to 1, meaning on.
	/// </summary>
	void PlayLoop(AudioClip clip){
		if(PlayerPrefs.GetInt(GameData.PREFS_MUSIC_STATE, 1) == 1){
			GetComponent<AudioSource>().clip = clip;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}
	
	
}

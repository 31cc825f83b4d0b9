using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]

//提供控制遊戲整體音樂播放的實作
public class MusicManager : MonoSingleton<MusicManager> {

	//音樂目前是否循環播放
	private bool isLoop;//is looping music is now
	//need to play music after detect
	private bool needPlay;
	
	//類型
	private MusicType musicType;
	
	private string clipName;
	//versu pve 音樂列表
	private string[] versuMusic = new string[] { "Music06" };
	//versu pve 音樂列表索引
	private int nowMusicIndex;
	
	//背景音樂試算模組 供調整特定背景音比例用
	private float musicVolumeModule = 1f;
	
	//初始化
	private void Awake(){
		//註冊調整音樂音量Message
		Messenger<float>.AddListener("ChangeMusicVolume", ChangeMusicVolume);
		//註冊關閉或開啟音樂Message
		Messenger<bool>.AddListener("TurnOnMusic", TurnOnMusic);
		//invoke偵察是否已經播完 if yes 切換下個音樂
		InvokeRepeating("DetectMusicOver", 5f, 10f);
	}
	
	//播放音樂(音樂檔名稱) 檔案存於 Assets/Resources/Musics
	//只播放一次的音樂用這方法
	private void PlayMusic(string clipName, bool isLoop){
		// Flag, clip name and loop are stored before the zero-volume return, so ChangeMusicVolume
		// can restart this clip once the volume rises above 0.
		needPlay = true;
		// Clearing the clip makes the null check below always reload it from Resources.
		audio.clip = null;
		audio.Stop ();
		this.isLoop = isLoop;
		this.clipName = clipName;
		
		//如果音量設為0 則不播放
		if(MonoSingleton<UserProfile>.inst.MusicVolume == 0){
			return;
		}
		if(audio.clip == null){
			audio.clip = LoadAudioClip(clipName);
		}
		audio.loop = isLoop;
		audio.volume = MonoSingleton<UserProfile>.inst.MusicVolume;
		audio.Play();
	}
	
	//播放音樂(類型)
	//背景音樂主要用這方法
	public void PlayMusic(MusicType type)
	{
		musicType = type;
		//當前狀態為 menu 播放 Music05
		if(type == MusicType.Menu)
			PlayMusic ("Music05", true);
		else if(type == MusicType.Survice)
			PlayMusic ("Music04", true);
		//當前狀態為 pve 播放 Music06
		else if(type == MusicType.Versu)
		{
			nowMusicIndex = 0;
			PlayMusic(this.versuMusic[0], false);
		}
	}
	
	//偵察是否已經播完 if yes 切換下個音樂
	private void DetectMusicOver()
	{
		// Only Versu music is non-looping; it restarts here once finished unless StopMusic cleared
		// needPlay. Checks run every 10 s after 5 s, so a gap of up to 10 s can follow the end.
		if(audio.isPlaying == false && needPlay && musicType == MusicType.Versu)
		{
			PlayMusic(versuMusic[nowMusicIndex], false);
		}
	}
	
	//取得音樂檔 名稱對應的作法沒實作
	private AudioClip LoadAudioClip(string audioClipName){
      	return (AudioClip)Resources.Load ("Musics/" + audioClipName, typeof (AudioClip));
   	}
	
	//停止音樂播放
	public void StopMusic(){
		audio.clip = null;
		FadeOutMusic_Coroutine (1f);
		needPlay = false;
	}
	
	//暫停音樂播放
	public void PauseMusic(){
		audio.Pause();
		needPlay = false;
	}
	
	//淡出
	private IEnumerator FadeOutMusic_Coroutine(float sec){
		if (sec == 0) {
			//do nothing
		} else {
			
			// Volume falls in 0.1 s steps; volume 1 over 1 s gives ten steps of 0.1.
			var delta = audio.volume / (sec /0.1f);
			while (sec > 0){
				audio.volume -= delta;
				sec -= 0.1f;
				yield return new WaitForSeconds(0.1f);
			}
			// Float steps can leave a small remainder, so the volume is set to exactly 0.
			audio.volume = 0;
			// force 0 value
		}
		StopMusic();
	}
	
	//淡出
	public void FadeOutMusic(float sec){
		StartCoroutine(FadeOutMusic_Coroutine(sec));
	}
	
	//預設淡出0.5秒
	public void FadeOutMusic(){
		StartCoroutine(FadeOutMusic_Coroutine(0.5f));
	}
	
	//調整音樂音量 如果音量調為0則關閉 反之若從0往上則重新啟動
	private void ChangeMusicVolume(float vol)
	{
		// musicVolumeModule is 1, so the value passes through unchanged.
		audio.volume = vol * musicVolumeModule;
		
		if(vol > 0 && audio.isPlaying == false)
		{
			PlayMusic(clipName, isLoop);
		}
	}
	
	//開啟/關閉 音樂輸出 如果要用開關的 可以用這方法
	private void TurnOnMusic(bool on)
	{
		audio.mute = !on;
	}
	
	//開啟/關閉 音樂輸出 
	public bool Mute
	{
		set{audio.mute = value ;}
		get{return audio.mute;}
	}
	//當單例物件被destory時
	public override void Release ()
	{
		//移除聽 
		Messenger<float>.RemoveListener("ChangeMusicVolume", ChangeMusicVolume);
		Messenger<bool>.RemoveListener("TurnOnMusic", TurnOnMusic);
	}
}

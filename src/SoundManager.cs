/*
 * Plays game sound effects through one AudioSource per kind of sound, each assigned in the
 * inspector, loading clips by name from Resources/Sounds. Other code reaches it through the static
 * inst property, which finds the scene's SoundManager on first use and caches it until this object
 * is destroyed. Awake subscribes to the ChangeSoundVolume and TurnOnSound messages, which rescale
 * or mute every source, and OnDestroy unsubscribes. Play requests are skipped while the user's
 * sound volume is 0; the fly sound loops until StopFlySound, and the speed methods switch its
 * pitch.
 */
using UnityEngine;

//提供控制遊戲整體音效播放的實作
public class SoundManager : MonoBehaviour {
		
	//專用來播放 飛彈發射時音效的 AudioSource Component
	public AudioSource missileFireSource;
	
	//專用來播放 飛彈爆炸時音效的 AudioSource Component
	public AudioSource missileExplosionSource;
	
	//專用來播放 大炮發射時音效的 AudioSource Component
	public AudioSource cannonFireSource;
	
	//專用來播放 大炮擊中時音效的 AudioSource Component
	public AudioSource cannonHitSource;
	
	//專用來播放 飛彈/大炮襲來時音效的 AudioSource Component
	public AudioSource incomingSource;
	
	//專用來播放 飛機爆炸時音效的 AudioSource Component
	public AudioSource planeExplosionSource;
	
	//專用來播放 飛機引擎噴射時音效的 AudioSource Component
	public AudioSource flySoundSource;
	
	//專用來播放 特殊飛行時音效的 AudioSource Component
	public AudioSource specialMoveSource;
	
	//專用來播放 Double快速移動音效的 AudioSource Component
	public AudioSource DFMSoundSource;
	
	/// <summary>
	/// Has no module field; ChangeSoundVolume gives it half the requested volume.
	/// </summary>
	public AudioSource clickSource;

	public AudioSource clockSoundSource;
		
	//個別模組設定 專門調某音效聲音的工具 保留調整空間
	private float missileFireSourceModule = 2f;
	private float missileExplosionSourceModule = 1f;
	private float cannonFireSourceModule = 0.8f;
	private float cannonHitSourceModule = 1f;
	private float incomingSourceModule = 0.5f;
	private float planeExplosionSourceModule = 1f;
	private float flySoundSourceModule = 0.5f;
	private float specialMoveSourceModule = 1f;
	private float DFMSoundSourceModule = 1f;
	/// <summary>
	/// Volume multipliers applied in ChangeSoundVolume; clock sound gets 1.5 times the user volume.
	/// </summary>
	private float clockSoundSourceModule = 1.5f;

    /// <summary>
    /// Cached scene instance; found lazily by Exists and inst, cleared in OnDestroy.
    /// </summary>
    private static SoundManager _instance = null;
	
	/// <summary>
	/// Lets callers test for a SoundManager without the log message inst writes when none is found.
	/// </summary>
	public static bool Exists()
	{
    	if (_instance == null) {
       		_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		}
		return (_instance != null);
	}
	
	/// <summary>
	/// Searches the scene only while the cache is null; with no SoundManager present it logs and
	/// returns null, so callers must handle null.
	/// </summary>
	public static SoundManager inst {
    	get{
        	if(_instance == null){
            	_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            
            	if (_instance == null){
					Debug.Log("Could not locate a SoundManager object. You have to have exactly one SoundManager in the scene.");
            	}
        	}
			return _instance;
		}
    }
	
	//註冊音量調整Message
	void Awake(){
		
		// Both listeners must be removed in OnDestroy, which is why they are paired there.
		Messenger<float>.AddListener("ChangeSoundVolume", ChangeSoundVolume);
		
		Messenger<bool>.AddListener("TurnOnSound", TurnOnSound);
	}
	
	//播放飛彈射飛彈音效
	public void PlayMissileFireSound(string clipName) {
		PlaySound(missileFireSource, clipName);
	}
	//播放大炮射飛彈音效
	public void PlayCannonFireSound(string clipName) {
		PlaySound(cannonFireSource, clipName);
	}
	
	//播放飛彈爆炸音效
	public void PlayMissileExplosionSound(string clipName) {
		PlaySound(missileExplosionSource, clipName);
	}
	//播放大炮爆炸音效
	public void PlayCannonHitSound(string clipName) {
		PlaySound(cannonHitSource, clipName);
	}
	
	//播放飛彈/大炮襲來音效
	public void PlayIncomingSound(string clipName) {
		PlaySound(incomingSource, clipName);
	}
	
	//播放飛機爆炸音效
	public void PlayPlaneExplosionSound(string clipName) {
		PlaySound(planeExplosionSource, clipName);
	}
	
	//播放飛機引擎噴射音效
	//flySoundSource在被播放時 loop必為true 因此
	//FlySound會一直循環播放 直到呼叫StopFlySound
	public void PlayFlySound(string clipName){
		//如果音量是0則不執行
		if(MonoSingleton<UserProfile>.inst.SoundVolume == 0){
			// Unlike PlaySound, this checks only SoundVolume, not SoundOn.
			return;			
		}
		// Looping is set on every call because StopFlySound turns it off.
		flySoundSource.loop = true;
		// Reloads only when there is no clip or its name differs, so replaying the same clip
		// reuses it.
		if(flySoundSource.clip == null){
			flySoundSource.clip = LoadAudioClip(clipName);
		}
		else if(flySoundSource.clip.name != clipName){
			flySoundSource.clip = LoadAudioClip(clipName);
		}
		// Stopping first makes a repeat call restart the clip from the beginning.
		if(flySoundSource.isPlaying)flySoundSource.Stop();
			
		flySoundSource.Play();
	}
	
	//Play Clock sound effect
	public void PlayClockSound(string clipName){
		PlaySound(clockSoundSource, clipName);
	}

	//停止飛行音效 FlySoundOff
	public void StopFlySound(){
		// Unity's object test skips the work when the source is unassigned or destroyed.
		if(flySoundSource)
		{
			flySoundSource.Stop();
			flySoundSource.loop = false;
			// Clearing the clip forces PlayFlySound to load it again next time.
			flySoundSource.clip = null;
		}
	}
	
	//暫停飛行音效
	public void PauseFlySound(){
		flySoundSource.Pause();
	}
	
	//繼續飛行音效
	public void ResumeFlySound(){
		flySoundSource.Play();
	}
	
	//播放時進入超加速狀態加速 回傳變成超加速音效
	public void PlaySpeedUpSound(){
		// Pitch changes both tone and playback speed, so 1.5 plays the engine loop faster and
		// higher; 0.8 below slows it, 1 restores normal.
		flySoundSource.pitch = 1.5f;
	}
	//減速音效
	public void PlaySpeedDownSound(){
		flySoundSource.pitch = 0.8f;
	}
	//恢復至一般飛行狀態
	public void PlayNormalSpeedSound(){
		flySoundSource.pitch = 1f;
	}
	
	//播放特殊飛行旋轉音效
	public void PlaySpecialMoveSound(string clipName){
		PlaySound(specialMoveSource, clipName);
	}
	//播放Double速度音效
	public void PlayDFMSound(string clipName){
		PlaySound(DFMSoundSource, clipName);
	}
	
	//私有function 通用播放音效實作
	private void PlaySound (AudioSource source, string clipName) {
		
		//如果音量是0則不執行
		if(UserProfile.inst.SoundVolume == 0 || !UserProfile.inst.SoundOn){
			// Both conditions block playback: volume 0 or sound switched off.
			return;
		}
		
		//如果傳進來的音效source的聲音元件為null則根據傳進來的檔案名稱取得Clip賦予之
		//若不為null則比對是否與傳進來的檔案一致 不一致則重新取得Clip
		if(source.clip == null){
			// A null clip after loading means no asset was found under Resources/Sounds with that
			// name, and Play then has nothing to play.
			source.clip = LoadAudioClip(clipName);
		}else if(source.clip.name != clipName){
			source.clip = LoadAudioClip(clipName);
		}
		// Stop then Play cuts a still-playing effect short so each request starts at the clip's
		// beginning.
		if(source.isPlaying)source.Stop();
			
		source.Play();
	}
	
	//調整所有音效聲音
	private void ChangeSoundVolume(float vol){
		// Each source gets vol times its module; for example vol 0.6 gives missile fire 1.2,
		// cannon fire 0.48 and incoming 0.3.
		missileFireSource.volume = vol * this.missileFireSourceModule;
		missileExplosionSource.volume = vol *this.missileExplosionSourceModule;
		cannonFireSource.volume = vol  *this.cannonFireSourceModule;		
		cannonHitSource.volume = vol  *this.cannonHitSourceModule;	
		incomingSource.volume = vol *this.incomingSourceModule;
		planeExplosionSource.volume = vol *this.planeExplosionSourceModule;	
		flySoundSource.volume = vol *this.flySoundSourceModule;
		specialMoveSource.volume = vol *this.specialMoveSourceModule;
		DFMSoundSource.volume = vol *this.DFMSoundSourceModule;
		clickSource.volume = vol * 0.5f;
		
		clockSoundSource.volume = vol * clockSoundSourceModule;
	}
	
	//調整所有音效是否發出
	private void TurnOnSound(bool on){
		// Muting keeps clips and playback state, so turning sound back on resumes audible output
		// without replaying.
		missileFireSource.mute = !on;
		missileExplosionSource.mute= !on;
		cannonFireSource.mute= !on;		
		cannonHitSource.mute= !on;
		incomingSource.mute= !on;
		planeExplosionSource.mute= !on;	
		flySoundSource.mute= !on;
		specialMoveSource.mute= !on;
		DFMSoundSource.mute= !on;
		clickSource.mute= !on;
		clockSoundSource.mute= !on;
	}
	
	//取得音效檔 名稱對應的作法沒實作
	private AudioClip LoadAudioClip(string audioClipName){
      	// Resources.Load returns null when no asset matches, which PlaySound passes on to the
      	// source.
      	return (AudioClip)Resources.Load ("Sounds/" + audioClipName, typeof (AudioClip));
   	}
	
	//當單例物件被destory時
	void OnDestroy(){
		//移除聽 
		Messenger<float>.RemoveListener("ChangeSoundVolume", ChangeSoundVolume);
		Messenger<bool>.RemoveListener("TurnOnSound", TurnOnSound);
		
		// Clearing the cache makes the next inst or Exists call search the scene again instead of
		// returning a destroyed object.
		_instance = null;
	}
}

/*
 * Static audio helper that drives one looping music source and one sound source for one-shot
 * clips, after Init hands it both. Each source plays at its saved volume times a scene factor. The
 * volumes are stored in PlayerPrefs and written again whenever either one changes. Clips are
 * requested by name through SoundVO entries, cached in one dictionary shared by music and sounds.
 * While an entry's clip is still loading it yields null here, and SoundVO calls back into the clip
 * overloads once the clip arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioTool
{
	private const float MaxSoundVolume = 0.7f;
	private static float _musicVolume = 0f;
	
	public static bool mute
	{
		set
		{
			musicSource.mute = value;
			soundSource.mute = value;
			// Mute only toggles the sources; the saved volumes are kept, so turning mute off brings
			// back the previous levels.
			musicVolume = _musicVolume;
			soundVolume = _soundVolume;
		}
	}
	
	public static float musicVolume
	{
		get
		{
			return _musicVolume;
		}
		
		set
		{
			if (value != _musicVolume)
			{
				_musicVolume = value;
				SaveVolumeSetting();
			}
			
			// This runs even when the value is unchanged, so other setters call it to reapply the
			// current scene factor; for example, 0.6 in the main scene gives 0.6 × 0.7 = 0.42.
			musicSource.volume = value * _musicDel;
		}
	}
	
	private static bool _isMainScene = false;
	private static float _musicDel = 0.5f;
	private static float _soundDel = 0.7f;
	
	public static bool MainScene
	{
		get
		{
			return _isMainScene;
		}
		set
		{
			if(_isMainScene != value)
			{
				_isMainScene = value;
				// Scene factors: main scene plays music at 0.7 and sounds at 0.5 of the saved
				// volume, elsewhere 0.5 and 0.7. Both start at the values used outside the main
				// scene.
				_musicDel = _isMainScene?0.7f : 0.5f;
				_soundDel = _isMainScene?0.5f : 0.7f;
				
				musicVolume = _musicVolume;
				soundVolume = _soundVolume;
			}
		}
	} 
	

	static float _soundVolume = 0f;
	
	public static float soundVolume
	{
		get
		{
			return _soundVolume;
		}
		set
		{
			if (value != _soundVolume)
			{
				_soundVolume = value;
				SaveVolumeSetting();
			}

            soundSource.volume = value * _soundDel;
		}
	}
	
	private static Dictionary <string, SoundVO> dicSound;
	private static AudioSource musicSource = null;
	private static AudioSource soundSource = null;
	private static SoundVO musicVO = null;
	private static SoundVO soundVO = null;
	
	/// <summary>
	/// Must run before any other member, because the sources and the dictionary are null until
	/// then. The saved volumes default to 0.7 and are applied here without the scene factor.
	/// </summary>
	public static void Init (AudioSource music, AudioSource sound) {
		musicSource = music;
		musicSource.rolloffMode = AudioRolloffMode.Custom;
		musicSource.audio.loop = true;
		_musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.7f);
		musicSource.volume = _musicVolume;
		
		soundSource = sound;
		soundSource.rolloffMode = AudioRolloffMode.Linear;
		soundSource.audio.loop = false;
		_soundVolume = PlayerPrefs.GetFloat("soundVolume", 0.7f);
		soundSource.volume = _soundVolume;
		dicSound = new Dictionary<string, SoundVO>();
	}
	
	public static void SaveVolumeSetting( )
	{
		PlayerPrefs.SetFloat("soundVolume", _soundVolume);
		PlayerPrefs.SetFloat("musicVolume", _musicVolume);
	}
	
	public static void PlaySound (AudioClip clip){
		// A near-silent sound source skips playback, and null clips come from entries that are
		// still loading.
		if(clip != null && soundSource.volume > 0.01f){
			soundSource.PlayOneShot (clip);
		}
	}
	
	public static void PlaySound (string name){
		string _name = Config.GetSoundPath(name);
		if(dicSound.ContainsKey(_name)){
			if(soundVO != dicSound[_name])
				soundVO = dicSound[_name];
		}else{
			// Switching to a new sound destroys the previous sound's clip but keeps its entry, so
			// a later request for it loads the clip again through audioClip.
			if(soundVO!=null)soundVO.UnLoad();
			soundVO = new SoundVO(_name, SoundVO.Type.Sound);
			dicSound.Add(_name, soundVO);
		}
		
		PlaySound(soundVO.audioClip);
	}
	
	public static void PlayMusic (AudioClip clip){
		// If the same clip is already assigned, the track keeps playing instead of starting over.
		if(clip != null && musicSource.clip != clip){
			musicSource.clip = clip;
			musicSource.Play();
		}
	}
	
	public static void PlayMusic (string name){
	    Log.Cly("playmusi:" + name + " voluem: " + musicSource.volume);
		string _name = Config.GetMusicPath(name);
		if(dicSound.ContainsKey(_name)){
			if(musicVO != dicSound[_name])
			{
				// Only one music entry is kept: the old clip is detached and destroyed, and its
				// entry is dropped before the new one is used.
				musicSource.clip = null;
				if(musicVO!=null)
				{
					musicVO.UnLoad();
					dicSound.Remove(musicVO.fileName);
				}
				musicVO = dicSound[_name];
			}
		}else{
			musicVO = new SoundVO(_name, SoundVO.Type.Music);
			dicSound.Add(_name, musicVO);
		}
		
		PlayMusic(musicVO.audioClip);
	}
	
	
	public static Vector3 ScenePos (Vector3 pos){
		Vector3 p = pos;
		return p;
	}
}

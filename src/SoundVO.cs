/*
 * Holds one clip path and loads its clip lazily. The first audioClip read returns null and starts
 * a load through ResManager. When the load completes, the clip is stored and played through
 * AudioTool as music or as a sound, according to its type.
 */
using UnityEngine;
public class SoundVO {

	public enum Type
	{
		Sound,
		Music
	}

	public string fileName;
	private Type type;
	private AudioClip clip = null;

    public AudioClip audioClip
    {
        get
        {
            if(clip != null)
                return clip;
            else
                LoadAudio();
            return null;
        }
    }

    public SoundVO(string fileName, Type type)
    {
        this.fileName = fileName;
        this.type = type;
    }

	/// <summary>
	/// Destroys the loaded clip, so the next audioClip read loads it again.
	/// </summary>
	public void UnLoad(){
		if(clip != null){
			GameObject.Destroy(clip);
			clip = null;
		}
	}

	private void LoadAudio()
	{
        ResManager.Instance.GetRes(fileName, ResLoaded);
	}

    private void ResLoaded(ResLoader data)
    {
        WWW www = data.www;
        if (type == Type.Music)
        {
            clip = www.audioClip;
            AudioTool.PlayMusic(clip);
        }
        else if (type == Type.Sound)
        {
            clip = www.audioClip;
            AudioTool.PlaySound(clip);
        }
    }

	
}

/*
 * Plays a hero evolution sequence: Setup resets EvolveManager, activates this object, then passes
 * the old and new HeroConfig and starts it. Activation saves and mutes the music volume and plays
 * a sound; disabling restores the saved volume.
 */
using UnityEngine;
//
// 进化管理
//


public class JinHuaManager : MonoBehaviour {

    public EvolveManager EvolveManager;

    void OnEnable()
    {
        Test();
        _musicVolume = AudioTool.musicVolume;
        AudioTool.musicVolume = 0;
        AudioTool.PlaySound("Upgrade.mp3");
    }

    public void Test()
    {
        Start1();
    }

    void Start1()
    {


    }

    public void Setup(HeroConfig oldData, HeroConfig newData)
    {
        EvolveManager.Reset();
        gameObject.SetActive(true);
        EvolveManager.Setup(oldData,newData);
        EvolveManager.StarGo();
    }

    float _musicVolume;

    void OnDisable()
    {
        AudioTool.musicVolume = _musicVolume;
    }

}

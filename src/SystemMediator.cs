/*
 * Mediator for the system settings screen. On the OPEN_SYSTEM notification it opens the view,
 * whose sliders start at AudioTool's current volumes. Slider edits copy the slider value into
 * AudioTool. The reset buttons write the default value to both AudioTool and the slider, so the
 * two stay equal. Button names from the view and its settings sub-view either close the screen or
 * switch notices on or off.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;


public class SystemMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "SystemMediator";
    /// <summary>
    /// Set in the constructor, so it refers to the most recently built mediator.
    /// </summary>
    public static SystemMediator Instance;

    SystemView view;
    /// <summary>
    /// Both defaults are 1, which is the value the reset buttons restore.
    /// </summary>
    float defaultMusicVolume = 1;
    float defaultSoundVolume = 1;

    public SystemMediator() : base(MEDIATOR_NAME)
    {
        _uiLayer = UIManager.Layer.First;
        Instance = this;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "OPEN_SYSTEM" };
    }

    // Handle Notifications
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_SYSTEM":
                {
                    OpenView();
                }
                break;
        }
    }
    protected override void Init()
    {
        go = UITool.FindUIGameObject("System");
        baseView = view = new SystemView(go);
        view.settingView.musicVolume = AudioTool.musicVolume;
        view.settingView.soundVolume = AudioTool.soundVolume;
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
        view.settingView.changeMusic = ChangeMusicVolume;
        view.settingView.onClickMusicResetBtn = ResetMusicVolume;

        view.settingView.changeSound = ChangeSoundVolume;
        view.settingView.onClickSoundResetBtn = ResetSoundVolume;

        // The system view and its settings sub-view send button names to the same handler.
        view.settingView.onClickBtn = OnBtnClicked;
    }
    void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
            case "Toggle_ON":
                ChangeNote(true);
                break;
            case "Toggle_OFF":
                ChangeNote(false);
                break;
        }
    }
    void ChangeNote(bool value)
    {
        // Stored as 1 for on and 0 for off, under the key SystemSettingView reads at start. The
        // SDK is told only when sdkControl exists.
        int i = value?1:0;
        PlayerPrefs.SetInt("isEnbaleTip", i);
        if(GameStart.Instance.sdkControl!=null)
            GameStart.Instance.sdkControl.SetNoticeTip(value, DataReader.refresh);
    }
    void ChangeMusicVolume(object param)
    {
        AudioTool.musicVolume = view.settingView.musicVolume;
    }
    void ResetMusicVolume()
    {
        AudioTool.musicVolume = defaultMusicVolume;
        view.settingView.musicVolume = defaultMusicVolume;
    }
    void ChangeSoundVolume(object param)
    {
        AudioTool.soundVolume = view.settingView.soundVolume;
    }

    void ResetSoundVolume()
    {
        AudioTool.soundVolume = defaultSoundVolume;
        view.settingView.soundVolume = defaultSoundVolume;
    }

}

/*
 * Settings panel with music and sound sliders, a reset button for each, and a pair of notice
 * toggles. It holds no settings logic of its own. Slider changes are registered through the
 * changeMusic and changeSound setters with UIChangeEvent, reset clicks call the VoidDelegates, and
 * toggle clicks pass the clicked object's name to onClickBtn, leaving the owner to act on them.
 */
using UnityEngine;
public class SystemSettingView : BaseView
{
    public VoidDelegate onClickMusicResetBtn;
    public VoidDelegate onClickSoundResetBtn;
    public StringDelegate onClickBtn;
    GameObject musicResetBtn;
    GameObject soundResetBtn;

    UISlider musicSlider;

    UISlider soundSlider;

    GameObject NoticeOn;
    GameObject NoticeOff;
    public SystemSettingView(GameObject go) : base(go) { }

    /// <summary>
    /// Write-only. Each assignment calls UIChangeEvent.Add on the slider, so InitStatic must have
    /// found the slider before this is set.
    /// </summary>
    public ObjectDelegate changeMusic
    {
        set { UIChangeEvent.Add(musicSlider, value); }
    }
    public ObjectDelegate changeSound
    {
        set { UIChangeEvent.Add(soundSlider, value); }
    }

    /// <summary>
    /// Reads and writes the slider's value directly; no separate volume is stored in this view.
    /// </summary>
    public float musicVolume
    {
        get { return musicSlider.value; }
        set { musicSlider.value = value; }
    }
    public float soundVolume
    {
        get { return soundSlider.value; }
        set { soundSlider.value = value; }
    }

    protected override void InitStatic()
    {
        Transform music = mTrans.Find("Music");
        musicResetBtn = music.Find("Btn_Reset").gameObject;
        musicSlider = music.Find("Slider").GetComponent<UISlider>();

        Transform sound = mTrans.Find("Sound");
        soundResetBtn = sound.Find("Btn_Reset").gameObject;
        soundSlider = sound.Find("Slider").GetComponent<UISlider>();
        NoticeOn = mTrans.Find("Notice/Toggle_ON").gameObject;
        NoticeOff = mTrans.Find("Notice/Toggle_OFF").gameObject;

        // A missing key counts as 1, so notices start enabled. The two toggles are always set to
        // opposite values.
        bool isEnableNote = PlayerPrefs.GetInt("isEnbaleTip", 1) == 1 ? true : false;

        NoticeOn.GetComponent<UIToggle>().value = isEnableNote;
        NoticeOff.GetComponent<UIToggle>().value = !isEnableNote;
    }

    protected override void AddEvent()
    {
        MouseClickEvent mce = MouseClickEvent.Get(musicResetBtn);
        mce.onClick = new MouseClickEvent.MouseClick(OnClickMusicResetBtn);

        mce = MouseClickEvent.Get(soundResetBtn);
        mce.onClick = new MouseClickEvent.MouseClick(OnClickSoundResetBtn);

        //开启关闭推送
        MouseClickEvent.Get(NoticeOn, 1).onClick = new MouseClickEvent.MouseClick(OnClickNoticetn);
        // Both toggles share one handler, which forwards the object's name (Toggle_ON or
        // Toggle_OFF) for the owner to switch on.
        MouseClickEvent.Get(NoticeOff, 1).onClick = new MouseClickEvent.MouseClick(OnClickNoticetn);
    }

    private void OnClickMusicResetBtn(GameObject source)
    {
        // If no owner has set the delegate, the click does nothing.
        if (onClickMusicResetBtn != null)
            onClickMusicResetBtn();
    }

    private void OnClickSoundResetBtn(GameObject source)
    {
        if (onClickSoundResetBtn != null)
            onClickSoundResetBtn();
    }

    //开启推送
    private void OnClickNoticetn(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }
}

/*
 * Plays a card-reveal sequence. ChouKaAnimationGo first calls Setup, which creates or reuses a
 * card display under Camera, resets all flags and buttons, and schedules MyClick for 0.5s later.
 * MyClick starts the mask fade. OnFinishAlp, when called, schedules RoteCard1, which mutes music
 * and turns the mask edge-on; RoteCard2 then swaps in the card, and OnFinishRote shows the
 * buttons. The static _bGuide flag, set by BGuideDisableAgianBtn and cleared on disable, makes the
 * reveal show only a centred Btn2. CloseBtn restores the saved music volume.
 */
using UnityEngine;


public class Chouka : MonoBehaviour {

    public GameObject Camera;
    public GameObject CardBgEf;
    public GameObject PreCardMsLoad;
    public GameObject InsCardMsLoad;
    public CardMsLoad m_CardMsLoad;
    public UITexture Hero;
    public UISprite Charecter;
    public UISprite County;
    public UIGrid StarGrid;
    public UILabel Name;
    public System.Collections.Generic.List<GameObject>Stars;
    public GameObject StarOff;
    public GameObject Ef;
    public HeroConfig MyConfig;
    public TweenAlpha CardBMasktTweenAlpha;
    public UITexture CardBMaskt;
    public GameObject Tips;
    public bool HasRote;
    public bool FinishRote;
    public bool HasClick;
    public bool HasClickBtn;
    public GameObject EfBg;
    public GameObject Btn1;
    public GameObject Btn2;
    AgainOneCard _callback;
    Vector3 _btn1Pos;
    Vector3 _btn2Pos;
    static bool _bGuide = false;
    /// <summary>
    /// Button positions are captured here so that Open_Button and OnDisable can put them back after
    /// GuideStepAgainBtnDisable moves Btn2.
    /// </summary>
    void OnEnable()
    {
        _btn1Pos = Btn1.transform.position;
        _btn2Pos = Btn2.transform.position;
    }
    void OnDisable()
    {
        // Clearing the flag means BGuideDisableAgianBtn must be called again before each
        // guide-mode reveal.
        _bGuide = false;
        if (Btn1 != null)
        {
            Btn1.transform.position = _btn1Pos;
        }
        if (Btn2 != null)
        {
            Btn2.transform.position = _btn2Pos;
        }
		NewGuildManager.Instance.removeGuild( gameObject.transform.Find("UI Root (3D)").gameObject, true );

    }

    /// <summary>
    /// Guide mode is armed only when the local guide step equals val; any other value clears it.
    /// </summary>
    public static bool BGuideDisableAgianBtn( int val )
    {
        _bGuide = UIDataManager.Instance.localGuideStep == val;
        return _bGuide;
    }

    public void ChouKaAnimationGo(HeroConfig config, bool bsuipian, int amount, LianChou.MyHero.CardType cardType, AgainOneCard callback = null)
    {
        // Setup must run first because it assigns m_CardMsLoad, which SetupCardInfo and the lines
        // below use.
        Setup();
        MyConfig = config;
        SetupCardInfo(config, bsuipian);
        m_CardMsLoad.Suipian.GetComponent<UITexture>().alpha = bsuipian?1:0;
        // Card shows the name alone, and Frame adds a fixed suffix and the amount, so amount 3
        // ends the text in 3. Any other type leaves the previous text in place.
        switch(cardType)
        {
            case LianChou.MyHero.CardType.Card:
                m_CardMsLoad._Message.text = config.Name;
                break;
            case LianChou.MyHero.CardType.Frame:
                m_CardMsLoad._Message.text = config.Name + "碎片x" + amount;
                break;
        }
        m_CardMsLoad._Message.gameObject.SetActive(true);
        gameObject.SetActive(true);
        Invoke("Wait", 0.2f);
        // AgainBtn passes this game object to the callback; a null callback makes that button do
        // nothing.
        _callback = callback;
    }

    void Setup()
    {
        // The display is created once and reused on later reveals.
        if (InsCardMsLoad == null)
        {
            InsCardMsLoad = (GameObject)Instantiate(PreCardMsLoad);
        }
        InsCardMsLoad.transform.parent = Camera.transform;
        InsCardMsLoad.transform.localPosition = new Vector3(-5, 65, 625);
        InsCardMsLoad.transform.localScale = new Vector3(0.82f, 0.82f, 0.82f);
        InsCardMsLoad.transform.Rotate(new Vector3(0, -90, 0));
        InsCardMsLoad.SetActive(false);
        m_CardMsLoad = InsCardMsLoad.GetComponent<CardMsLoad>();
        Reset();
        Tips.SetActive(false);
        // Reset has just cleared HasClick, so Tips shows until MyClick hides it 0.5s later.
        OpenTips();
        Invoke("MyClick", 0.5f);
    }

    void Wait()
    {
        Camera.SetActive(true);
    }


    void OpenTips()
    {
        if (HasClick)
            return ;
        Tips.SetActive(true);
    }

    public void Go_Close()
    {
        gameObject.SetActive(false);
    }

    public void MyClick()
    {
        Tips.SetActive(false);
        HasClick = true;
        // HasRote makes repeated clicks start the fade only once per reveal, until Reset clears
        // it.
        if (!HasRote)
        {
            Ef.SetActive(true);
            HasRote = true;
            Go();
        }
    }


    void Go()
    {
        CardBMasktTweenAlpha.ResetToBeginning();
        CardBMasktTweenAlpha.PlayForward();
    }

    public void OnFinishAlp()
    {
        Invoke("RoteCard1", 0.5f);
    }

  float _musicVolume;

    void RoteCard1()
    {
        if (CardBgEf != null)
        {
            CardBgEf.SetActive(false);
        }
        // The volume is saved so that CloseBtn can restore it after the flip sound.
        _musicVolume = AudioTool.musicVolume;
        AudioTool.musicVolume = 0;    
        AudioTool.PlaySound("Chouka2.mp3");
        // This is the first half of the flip: at 90 degrees the mask is edge-on, so RoteCard2 can
        // swap in the card unseen.
        LeanTween.rotateY(CardBMaskt.gameObject, 90, 0.6f).setOnComplete(RoteCard2);
    }

    void RoteCard2()
    {
        if (InsCardMsLoad != null)
        {
            InsCardMsLoad.SetActive(true);
            CardBMaskt.gameObject.SetActive(false);
            // The card turns to Y 0 in 0.5s, so the whole flip takes about 1.1s.
            LeanTween.rotateY(InsCardMsLoad.gameObject, 0, 0.5f).setOnComplete(OnFinishRote);
        }
    }

    void OnFinishRote()
    {
        FinishRote = true;

        SetCardEffect(MyConfig);
        if (_bGuide)
        {
            GuideStepAgainBtnDisable();
        }
        else
        {
            Open_Button();
        }

        // During these two recruit guide steps a guide marker is attached to the 3D UI root;
        // OnDisable removes it.
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step3
         || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step6)
        {
			NewGuildManager.Instance.addGuild(  gameObject.transform.Find("UI Root (3D)").gameObject,
					 new Vector3(82.4f,-34.6f,0),
					 2, 0.4f, 0 , string.Empty);
		}
    }

    void GuideStepAgainBtnDisable()
    {
        if (Btn2 != null)
        {
            Transform tranSform = Btn2.transform;
            Btn2.SetActive(true);
            // Only x is zeroed, which keeps y and z. Btn1 stays hidden because Reset already
            // closed it.
            tranSform.position = new Vector3(0, tranSform.position.y, tranSform.position.z);
        }
    }

    void Open_Button()
    {
        if (Btn1 != null)
        {
            Btn1.SetActive(true);
            Btn1.transform.position = _btn1Pos;
        }
        if (Btn2 != null)
        {
            Btn2.SetActive(true);
            Btn2.transform.position = _btn2Pos;
        }
    }

    public void CloseButton()
    {
        if (Btn1 != null)
        {
            Btn1.SetActive(false);
        }
        if (Btn2 != null)
        {
            Btn2.SetActive(false);
        }
    }

    void SetupCardInfo(HeroConfig config, bool bsuipian)
    {
        m_CardMsLoad.Reset();
        m_CardMsLoad.Setup(config,bsuipian, true);

    }

    void SetCardEffect(HeroConfig config)
    {
        // Qualities of 8 and up light the background effect, and Reset hides it again for the next
        // reveal.
        if (config.MaxQuality >= 8)
        {
            EfBg.SetActive(true);
        }
    }

    void Reset()
    {
        CardBgEf.SetActive(true);
        EfBg.SetActive(false);
        CardBMasktTweenAlpha.enabled = false;
        CardBMasktTweenAlpha.GetComponent<UITexture>().alpha = 1;
        HasRote = false;
        FinishRote = false;
        HasClick = false;
        CardBMaskt.transform.rotation = new Quaternion(0, 0, 0, 0);
        InsCardMsLoad.SetActive(false);
        Ef.SetActive(false);
        CardBMaskt.gameObject.SetActive(true);
        CloseButton();
        HasClickBtn = false;
    }


    public delegate void AgainOneCard(GameObject ob);

    public void AgainBtn()
    {
        if (_callback != null)
        {
            _callback(gameObject);
        }
    }

    public void CloseBtn()
    {
        Go_Close();
        // This restores the volume saved in RoteCard1. If no flip has happened yet, the field
        // still holds its default.
        AudioTool.musicVolume = _musicVolume;

    }

}

/*
 * Drives one hero card in the formation screen: a Setup method loads a BattleConfig into the
 * card's fields and texture, then hands the card to the owning UiEmbattle for resource checks.
 * Enabled cards register in a shared static list, which selection, leader clearing and the
 * linked-skill check all scan. Setting State to true reports the card to UiEmbattle as current, so
 * selection works by setting every card's State. Rest returns the card to the pool and clears its
 * per-hero flags for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardItem : MonoBehaviour
{
    /// <summary>
    /// Holds only enabled cards: OnEnable adds and OnDisable removes, so a pooled card drops out
    /// while inactive.
    /// </summary>
    public static List<CardItem> CList = new List<CardItem>();

    //载入预约英雄的GAME
    public GameObject MyLoadHero;

    //卡片英雄的图片
    public UITexture HeroImage;

    //模型的GAME
    public GameObject MyModle;

    //骨骼动画
    public SkeletonAnimation SkeletonAnimation;

    //是不是队长的标志
    public GameObject Leader;

    public int FightValue;
    public GameObject Warning;

    public GameObject Lainxue;
    public bool IsWaring,HasLianXie;
    //卡片的英雄数据
    public BattleConfig MyHerosMs;
    public BoxCollider BoxCollider;


    //英雄的名字
    public string MyHeroName;

    //英雄 我们的数据中的 ID
    public string MyHeroId;

    //英雄 系统的ID
    public string MySystemId;

    //检测是不是队长
    public bool Isleader;
    public bool IsAidHeros;


    //自己的英雄位置
    public int MyHeroSeat;

    private UiEmbattle _uiEmbattle;

    public bool _state;

    public GameObject guide;
    private List<LianXieSkillConfig> lianxueSkills;

    /// <summary>
    /// The collider fix runs each time the SpringPosition on this card finishes, if one is present.
    /// </summary>
    void Awake()
    {
        SpringPosition sp = GetComponent<SpringPosition>();
        if (sp) sp.onFinished += OnFinish_Pos;
    }

    /// <summary>
    /// Only a true value notifies UiEmbattle; setting false just clears the flag.
    /// </summary>
    public bool State
    {
        get { return _state; }
        set
        {
            _state = value;

            // UiEmbattle is found in the parents on first use, so the card must already sit under
            // it unless a Setup call has supplied it.
            if (_uiEmbattle == null)
            {
                _uiEmbattle = NGUITools.FindInParents<UiEmbattle>(this.transform.parent);
            }

            if (_state)
            {
                _uiEmbattle.SerCurrentCard(gameObject);
            }
        }
    }

    void OnDisable()
    {
        CList.Remove(this);
    }

    void OnEnable()
    {
        CList.Add(this);
    }


    // ========================================
    public void Setup_AidHero(BattleConfig ms, UiEmbattle uiEmbattle, bool otherisnull = false)
    {
        // A UiEmbattle already cached is kept; the argument is used only when none is set.
        if (_uiEmbattle == null)
        {
            _uiEmbattle = uiEmbattle;
        }

        GetHeroMs(ms);

        CloseUi();

        if (otherisnull)
        {
            SetupPerson_LoadAidHeroOtherIsNull();
        }
        else
        {
            SetupPerson_LoadAidHero();
        }

      
    }

    /// <summary>
    /// Same binding as Setup_Selecet, followed by UiEmbattle's resource check for a normal hero.
    /// </summary>
    public void Setup_Load(BattleConfig ms, UiEmbattle uiEmbattle)
    {
        if (_uiEmbattle == null)
        {
            _uiEmbattle = uiEmbattle;
        }

        GetHeroMs(ms);

        CloseUi();

        SetupPerson_Load();
    }

    /// <summary>
    /// Binds data and hides the leader tag but starts no resource check.
    /// </summary>
    public void Setup_Selecet(BattleConfig ms, UiEmbattle uiEmbattle)
    {

        if (_uiEmbattle == null)
        {
            _uiEmbattle = uiEmbattle;
        }

        GetHeroMs(ms);

        CloseUi();
    }

    /// <summary>
    /// Sets the off.
    /// </summary>
    public static void SetOff()
    {
        // Clears the selection of every registered card.
        foreach (CardItem c in CList)
        {
            if (c.State)
            {
                c.State = false;
            }
        }

    }

    /// <summary>
    /// 得到战斗位置的数据  优化客户端属性数据
    /// </summary>
    /// <param name="row">Row.</param>
    /// <param name="column">Column.</param>
    public BattleConfig GetMySeat(int row, int column)
    {
        // Three seats per row: row 2, column 3 gives 3 + (2 - 1) * 3 = 6. The stored config is
        // changed in place and returned.
        MyHerosMs.seat = column + (row - 1) * 3;

        return MyHerosMs;
    }


    /// <summary>
    /// 选中这个
    /// </summary>
    public void SeleceThis()
    {
        // Every card's setter runs, so only this card has State true and only this card calls
        // SerCurrentCard.
        foreach (CardItem c in CList)
        {
            c.State = (c == this);
        }

        ShowCradInfo();
    }


    public void SelectThisAsDefault()
    {
        foreach (CardItem c in CList)
        {
            c.State = (c == this);
        }
    }


    /// <summary>
    /// 队长 -1 取消状态
    /// </summary>
    public void Leader_Cancel()
    {
        Isleader = false;

        // An aid hero keeps its tag shown.
        if (IsAidHeros)
        {
            return;
        }

        // A Type of -1 is left as it is; any other value is reset to 0, the non-leader value, and
        // the tag is hidden.
        if (MyHerosMs.hero.Type != -1)
        {
            MyHerosMs.hero.Type = 0;
            Leader.SetActive(false);
        }

    }


    public void Leader_Set()
    {
        Isleader = true;
        // Type 1 is the value GetHeroMs reads back as leader.
        MyHerosMs.hero.Type = 1;
        Leader.GetComponent<UISprite>().spriteName = "tongshuai_tag";
        Leader.SetActive(true);
    }

    public void CheckLianXie()
    {
        // The marker is hidden only while HasLianXie is false; an already-set marker stays until
        // SetLianXie(false) or RemoveSelf.
        if (!HasLianXie) SetLianXie(false);

        if (MyHerosMs.hero == null) return;

        lianxueSkills = DataReader.GetLianXieSkillConfig(MyHerosMs.hero.Name);

        // The break only leaves the inner scan of cards, so the outer loop keeps testing the
        // remaining linked skills.
        foreach (var lianxuess in lianxueSkills)
        {
            foreach (var cardItem in CList)
            {
                if (cardItem.MyHerosMs != null && cardItem.MyHerosMs.hero != null)
                {
                    if (cardItem.MyHerosMs.hero.Name == lianxuess.TargetHeroNameSt)
                    {
                        SetLianXie(true);
                        break;
                    }
                }
            }
        }
    }

    public void SetLianXie(bool b)
    {
        Lainxue.SetActive(b);
        HasLianXie = b;
    }

    public void SetAid()
    {
        Isleader = false;
        
        IsAidHeros = true;

        Leader.GetComponent<UISprite>().spriteName = "buzhen_yuanzhutag";
        Leader.SetActive(true);
    }


    /// <summary>
    /// 得到英雄的各种属性
    /// </summary>
    /// <param name="ms">Ms.</param>
    public void GetHeroMs(BattleConfig ms)
    {
        // ms.hero is dereferenced right away, so it must not be null here.
        MyHerosMs = ms;
        MySystemId = ms.hero._id;
        MyHeroId = ms.hero.CardId;
        MyHeroName = MyHerosMs.hero.Name;
        MyHeroSeat = ms.seat;

        Isleader = (ms.hero.Type == 1);

       
        // The card texture is looked up by CardId, not by system id.
        TextureManager.Instance.cardHero.SetTexture(MyHeroId, HeroImage);
        HeroImage.MakePixelPerfect();
        MyModle.SetActive(false);

        CalculateFightValue();
    }


    /// <summary>
    /// Aiders the set.
    /// </summary>
    public void Aider_Set()
    {
        IsAidHeros = true;
        Leader.GetComponent<UISprite>().spriteName = "buzhen_yuanzhutag";
        Leader.SetActive(true);
    }

    /// <summary>
    /// 清除所有数据  让对象池进来新的数据
    /// </summary>
    public void Rest()
    {
        // The object goes back to the "CardItem" pool before its fields are cleared and it is
        // moved under the bag.
        Breed.Instance().Get("CardItem").Unspawn(gameObject);

        MyDragDrop mdd = GetComponent<MyDragDrop>();
        if (mdd)
            mdd.enabled = true;

        Isleader = false;
        IsAidHeros = false;
        Warning.SetActive(false);
        Lainxue.SetActive(false);
        lianxueSkills = null;
        FightValue = 0;
        MyHeroSeat = 0;


        // Needs _uiEmbattle to have been set by State or a Setup call.
        this.transform.parent = _uiEmbattle.Bag.transform;
    }

    /// <summary>
    /// The warning shows only for a hero whose Character is 0 and whose seat is neither 1 nor 4; a
    /// card with no config stays clear.
    /// </summary>
    public void SetWarning()
    {
        Warning.SetActive(false);
        IsWaring = false;
        if (MyHerosMs == null)
        {
            return;
        }

        if (MyHerosMs.hero.BaseData.Character != 0)
        {
            return;
        }

        if (MyHeroSeat == 1 || MyHeroSeat == 4)
        {
            return;
        }
        IsWaring = true;
        Warning.SetActive(true);
    }

    private void CalculateFightValue()
    {
        FightValue = (int)MyHerosMs.hero.HeroFightNum();
    }

    /// <summary>
    /// Closes the UI.
    /// </summary>
    private void CloseUi()
    {
        // Aid heroes keep their tag, matching Leader_Cancel.
        if (IsAidHeros)
        {
            return;
        }

        Leader.SetActive(false);
    }

    private void ShowCradInfo()
    {
        _uiEmbattle.SelectCard(this, true);
    }

    private void SetupPerson_LoadAidHero()
    {
        _uiEmbattle.CheckAidHerosRes(this);
    }

    private void SetupPerson_LoadAidHeroOtherIsNull()
    {
        _uiEmbattle.CheckAidHerosResOhterIsNull(this);
    }

    private void SetupPerson_Load()
    {
        _uiEmbattle.CheckResoure(this);
    }

    private void SetupPerson_Select()
    {
    }

    void OnFinish_Pos()
    {
        // The collider is fetched once and cached; its center is moved to z -2.
        if (!BoxCollider) BoxCollider = GetComponent<BoxCollider>();

        BoxCollider.center = new Vector3(0, 0, -2);
    }

    public void RemoveSelf()
    {
        SetLianXie(false);
    }
}

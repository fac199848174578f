/*
 * Runs one item on the battle-win screen, which can pop up a hero card and show a tip for its
 * reward. ShowTipsSetUp stores the data for a reward kind, and SelectType later reads it through
 * the public Type field to register the tip with TipsManger. CardGo shows the card with an alpha
 * tween. Dis, hooked to the mask and the card, hides both views and rewinds their tweens.
 */
using UnityEngine;
using System;

public class newBattleWinItem : MonoBehaviour
{
    public newBattleWin NewBattleWin;
    public CardMsLoad CardMsLoad;
    public Transform Showtips;
    public GameObject Mask;
    public Color[] MyColors;

    private GameObject _gameObject;
    private GameObject _cardGameObject;
    private GameObject _showGameObject;
    private TweenAlpha _tweenAlpha1;
    private TweenAlpha _tweenAlpha2;

    private ZhuLingStoneConfig _zhuLingStoneConfig;
    private FragmentConfig _fragmentConfig;
    private EquipmentConfig _equipmentConfig;
    private string _description;


    public DataSource.DropFightCard.RewaedType Type;
    public Vector3 ShowtipsPos;

    public HeroConfig MyHeroConfig;
    void Awake()
    {
        _gameObject = gameObject;
        _cardGameObject = this.CardMsLoad.gameObject;
        _showGameObject = this.Showtips.gameObject;

        _tweenAlpha1 = _cardGameObject.GetComponent<TweenAlpha>();
        _tweenAlpha2 = _showGameObject.GetComponent<TweenAlpha>();

        // The cast applies to x before the integer division, which truncates toward zero. x = 3400
        // gives 2 and a tip x of 4530 - 3560 = 970, while any x from -1649 to 1649 gives 0 and a
        // tip x of 4530.
        int x = (int)this.transform.localPosition.x / 1650;
        ShowtipsPos = new Vector3(4530 - x * 1780, 2900, 0);
    }

    public void CardGo(GameObject go)
    {
        this.CardMsLoad.Setup(MyHeroConfig);
        _cardGameObject.SetActive(true);
        _tweenAlpha1.Play(true);

        // A later click on either the mask or the card calls Dis; these handlers replace any
        // earlier ones on those objects.
        UIEventListener.Get(Mask).onClick = Dis;
        UIEventListener.Get(CardMsLoad.gameObject).onClick = Dis;
    }

    /// <summary>
    /// Only show set to true registers a tip; false does nothing here.
    /// </summary>
    public void ShowTipsGo(GameObject go, bool show)
    {
        if (show)
        {
            SelectType(go);
        }
    }

    public void CardSetup()
    {
        if (MyHeroConfig != null)
        {
            this.CardMsLoad.Setup(MyHeroConfig);
        }
        else
        {
            Debug.Log("[dev:c]获取不到卡片信息！！");
        }

    }

    /// <summary>
    /// Text reward kinds get a fixed description. Frag looks up the fragment config by hero name,
    /// while Soul and both equipment kinds keep the given config. A null argument leaves the
    /// previously stored value, and TalentBook stores nothing.
    /// </summary>
    public void ShowTipsSetUp(DataSource.DropFightCard.RewaedType type, HeroConfig heroConfig = null, ZhuLingStoneConfig zhuLingStoneConfig = null, EquipmentConfig equipment = null)
    {
        switch (type)
        {
            case DataSource.DropFightCard.RewaedType.Frag:
                if (heroConfig != null)
                {
                    _fragmentConfig = UIDataManager.Instance.GetFragmentConfigByName(heroConfig.Name);
                }
                break;
            case DataSource.DropFightCard.RewaedType.FriendShip:
                _description = "邀请好友或者陌生人帮助战斗获得，可用于招募武将";
                break;
            case DataSource.DropFightCard.RewaedType.LiLianbi:
                _description = "用于在历练商店兑换道具，通过历练密境战斗获得";
                break;
            case DataSource.DropFightCard.RewaedType.TalentPoint:
                _description = "可用于学习天赋技能及兑换天赋书，通关爬塔和主角升级后可获得";
                break;
            case DataSource.DropFightCard.RewaedType.Diamond:
                _description = "元宝";
                break;
            case DataSource.DropFightCard.RewaedType.Soul:
                if (zhuLingStoneConfig != null)
                {
                    _zhuLingStoneConfig = zhuLingStoneConfig;
                }
                break;
            case DataSource.DropFightCard.RewaedType.TalentBook:
                break;
            case DataSource.DropFightCard.RewaedType.Equip:
                if (equipment != null)
                {
                    _equipmentConfig = equipment;
                }
                break;
            case DataSource.DropFightCard.RewaedType.EquipFrag:
                if (equipment != null)
                {
                    _equipmentConfig = equipment;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Switches on Type, not on the type passed to ShowTipsSetUp, so the two must agree.
    /// Description tips sit at y 2800 and config tips at ShowtipsPos (y 2900). A kind whose data
    /// was never stored registers no tip.
    /// </summary>
    void SelectType(GameObject go)
    {
        switch (Type)
        {
            case DataSource.DropFightCard.RewaedType.Frag:
                if (_fragmentConfig != null)
                {
                    TipsManger.Instance.RegisterTips(go, _fragmentConfig, ShowtipsPos, TipsManger.Layer.NORMAL);
                }
                break;
            case DataSource.DropFightCard.RewaedType.FriendShip:
                if (!string.IsNullOrEmpty(_description))
                {
                    TipsManger.Instance.RegisterTips(go, _description, new Vector3(ShowtipsPos.x, 2800, 0), TipsManger.Layer.NORMAL);
                }
                break;
            case DataSource.DropFightCard.RewaedType.LiLianbi:
                if (!string.IsNullOrEmpty(_description))
                {
                    TipsManger.Instance.RegisterTips(go, _description, new Vector3(ShowtipsPos.x, 2800, 0), TipsManger.Layer.NORMAL);
                }
                break;
            case DataSource.DropFightCard.RewaedType.TalentPoint:
                if (!string.IsNullOrEmpty(_description))
                {
                    TipsManger.Instance.RegisterTips(go, _description, new Vector3(ShowtipsPos.x, 2800, 0), TipsManger.Layer.NORMAL);
                }
                break;
            case DataSource.DropFightCard.RewaedType.Soul:
                if (_zhuLingStoneConfig != null)
                {
                    TipsManger.Instance.RegisterTips(go, _zhuLingStoneConfig, ShowtipsPos, TipsManger.Layer.NORMAL);
                }
                break;
            case DataSource.DropFightCard.RewaedType.Diamond:
                if (!string.IsNullOrEmpty(_description))
                {
                    TipsManger.Instance.RegisterTips(go, _description, new Vector3(ShowtipsPos.x, 2800, 0), TipsManger.Layer.NORMAL);
                }
                break;
            case DataSource.DropFightCard.RewaedType.TalentBook:
                break;
            case DataSource.DropFightCard.RewaedType.Equip:
                if (_equipmentConfig != null)
                {
                    TipsManger.Instance.RegisterTips(go, _equipmentConfig, ShowtipsPos, TipsManger.Layer.NORMAL);
                }
                break;
            case DataSource.DropFightCard.RewaedType.EquipFrag:
                if (_equipmentConfig != null)
                {
                    TipsManger.Instance.RegisterTips(go, _equipmentConfig, ShowtipsPos, TipsManger.Layer.NORMAL);
                }
                break;
            default:
                break;
        }
    }

    public void SetColor(HeroConfig heroConfig)
    {
        if (heroConfig != null)
        {
            // ShowValue is used as an index into MyColors and must be in range; a null config
            // changes nothing.
            base.gameObject.GetComponent<UISprite>().color = MyColors[heroConfig.BaseData.ShowValue];
        }
    }

    private void Dis(GameObject go)
    {
        _cardGameObject.SetActive(false);
        _showGameObject.SetActive(false);
        // Resetting both tweens to their start lets the next CardGo play the fade from the
        // beginning.
        _tweenAlpha1.ResetToBeginning();
        _tweenAlpha2.ResetToBeginning();
    }
}

/*
 * Runs the end-of-battle result panels (win, fail, level-up and ladder win) and the treasure
 * chests dropped during a fight. Each Open method activates its panel and starts a coroutine that
 * reveals labels, arrows and the exit button on timed waits; each exit handler then calls
 * GameManager.ExitFightScence. On a win, counters and the exp bar start after one second while
 * stars and drops appear in parallel. Values come mostly from the static DataSource and the
 * UIDataManager role info. DropTreasure fills chest slots in order, tracked by _treasuresNum until
 * ResetDropTreasure.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class newBattleWin : MonoBehaviour
{
    public GameObject WinGameObject;
    public GameObject FailGameObject;
    public GameObject UpGradeGameObject;
    public GameObject PvpWinGameObject;

    public GameObject ExitButton2;
    public GameObject[] Items;
    public UILabel FightValue;
    public GameManager GameManager;


    public GameObject[] Starts;
    public GameObject DropItemGO;
    public RewardSlotView DropItem;


    public UILabel CoinNum;
    public UILabel ExpNum;
    public UILabel LevelNum;
    public UISprite TweenExp;
    public GameObject ExitBotton;
    
    public GameObject WinTitle;
    public GameObject WinTitleBoss;

    //升级
    public UILabel ClevelLabel;
    public UILabel TleveLabel;
    public UILabel CleaderLabel;
    public UILabel TleaderLabel;
    public UILabel TalentLabel;
    public GameObject ExitButton3;
    public GameObject Arrow1;
    public GameObject Arrow2;
    [HideInInspector]
    public int Mrank = 0;
    [HideInInspector]
    public int Crank = 0;
    [HideInInspector]
    public int Trank = 0;
    [HideInInspector]
    public int Gold = 0;
    [HideInInspector]
    public int WinPoint = 0;
    /// <summary>
    /// 天梯
    /// </summary>
    public GameObject ExitButton4;
    public GameObject Arrow3;
    public UILabel CrankLabel;
    public UILabel TrankLabel;
    public UILabel MrankLabel;
    public UILabel GoldLabel;
    public UILabel WinPointlLabel;
    /// <summary>
    /// Copied from DataSource.LvUpCount only in SetWinInfo; zero makes SetExpBar play a single
    /// tween, anything else plays the two-stage level-up tween.
    /// </summary>
    public int LvUpCount = 0;

    public GameObject[] Treasures;
    /// <summary>
    /// Index of the next free chest slot, and also of the next entry in DataSource.DropFightCards,
    /// so slot i always shows card i.
    /// </summary>
    private int _treasuresNum = 0;
    [HideInInspector]
    public int Coin = 0;
    /// <summary>
    /// Curexp, NeedExp, NextNeedExp, Level, CurLevel and BupGrade feed TweenExpFunc and
    /// UpgradeTweenExp; Clear also uses Curexp / NeedExp to reset the bar.
    /// </summary>
    [HideInInspector]
    public double Curexp = 0;
    [HideInInspector]
    public int CurLevel = 0;
    [HideInInspector]
    public double GetExpValue = 0;
    [HideInInspector]
    public int Level = 0;
    [HideInInspector]
    public int Curleader = 0;
    [HideInInspector]
    public int Leader = 0;
    [HideInInspector]
    public double NeedExp;
    [HideInInspector]
    public double NextNeedExp = 0;
    [HideInInspector]
    public bool BupGrade = false;
    public int StoreFengDiCoin; 
    
    /// <summary>
    /// ExpSound's loop ends at the first check that finds this true.
    /// </summary>
    private bool _bStopSound = false;
    public UIAtlas CardAtlas;
    public UIAtlas EquipAtlas;
    public UIAtlas OtherAtlas;
    /// <summary>
    /// _count1 holds the levels gained; _count2 counts extra full bars already played in
    /// UpgradeTweenExp and is never reset here.
    /// </summary>
    public int _count1;
    public int _count2;

    /// <summary>
    /// Set to 1 when a fail-panel shortcut is clicked, before the UI level loads.
    /// </summary>
    public static int newBattleWinLab=0; 

    public static newBattleWin Instance = null;

    void Awake()
    {
        // The object that awoke last becomes the shared Instance.
        Instance = this;
        // Built here so that SetItem can use DropItem as soon as a win is shown.
        DropItem = new RewardSlotView(DropItemGO);
    }
    /// <summary>
    /// The click handler is bound before the one-second wait, so it is in place when ExitOn shows
    /// the button. Stars light 0.3 s apart; DataSource.Win_star must not exceed Starts.Length, or
    /// indexing throws.
    /// </summary>
    public IEnumerator GoWin()
    {
        UIEventListener.Get(ExitBotton).onClick = Exit;
        yield return new WaitForSeconds(1);
        for (int i = 0; i < DataSource.Win_star; ++i)
        {
            Starts[i].SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }
        SetItem();
        yield return new WaitForSeconds(1);
        ExitOn();
    }

    //show掉落物
    private void SetItem()
    {
        // Hidden first; in EXPERIENCE mode the slot stays hidden, otherwise it is filled from
        // DataSource.RewardForShow.
        DropItem.Show(false);
        if (GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE)
        {
            return;
        }
        DropItem.SetVO(DataSource.RewardForShow);
    }

    private void SetItemsStuff(GameObject go, DataSource.DropFightCard.RewaedType type,
        HeroConfig myHeroConfig = null, ZhuLingStoneConfig zhuLingStoneConfig = null, EquipmentConfig equipment = null)
    {
        // Does nothing if the object has no newBattleWinItem; otherwise pressing it drives the
        // item's tip display.
        var win = go.GetComponent<newBattleWinItem>();
        if (win != null)
        {
            win.Type = type;
            win.ShowTipsSetUp(type, myHeroConfig, zhuLingStoneConfig, equipment);
            UIEventListener.Get(go).onPress = win.ShowTipsGo;
        }
    }

    private void SetCoinNum()
    {
        // In EXPERIENCE mode no tween runs, so CoinNum keeps the "0" written by SetWinInfo.
        if (GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE)
        {
            Coin = 0;
            return;
        }
        else
        {
            Coin = DataSource.CurrentEnemyZhen == null ? 0 : DataSource.CurrentEnemyZhen.Coin;
        }
        // FIELD mode overrides the enemy formation's coin with StoreFengDiCoin.
        if (GameManager.GAMEMODE == GameManager.GameMODE.FIELD)
        {
            Coin = StoreFengDiCoin;
        }
        // Counts from 0 up to Coin over 0.8 s, truncating each float step, so 2.9 shows as 2.
        LeanTween.value(gameObject, (float x) =>
        {
            var y = (int)x;
            CoinNum.text = y.ToString();
        }, 0, Coin, 0.8f);
    }
    private void SetExpNum()
    {
        // GetExpValue is stored in a field because SetExpBar reads it; OpenWin calls SetExpNum
        // first, so the order of those two calls matters.
        GetExpValue = DataSource.GetExp;
        if (GameManager.GAMEMODE == GameManager.GameMODE.FIELD || GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE)
        {
            GetExpValue = 0;
        }
        LeanTween.value(gameObject, (float x) =>
        {
            var y = (int)x;
            ExpNum.text = y.ToString();
        }, 0, (float)GetExpValue, 0.8f);
    }

    /// <summary>
    /// With no level-up, the fill grows by gain / LvExp, e.g. fill 0.5, gain 200, LvExp 1000 gives
    /// an end of 0.7. On a level-up, the 0.8 s is split by share of exp. With gain 400 and UseExp
    /// 100, the bar fills to 1 in 0.2 s. The other 300 then runs over 0.6 s against the new level's
    /// LvExp, e.g. 1500 gives 0.2.
    /// </summary>
    private void SetExpBar()
    {
        float start = TweenExp.fillAmount;
        if (LvUpCount == 0)
        {
            start = TweenExp.fillAmount;
            var end = TweenExp.fillAmount + GetExpValue / UIDataManager.Instance.role.RoleInfo.LvExp;
            LeanTween.value(gameObject, ExpTween, start, (float)end, 0.8f);
        }
        else
        {
            // Marks for GameManager that a level-up took place.
            GameManager.NeedShengji = true;
            var firstExp = DataSource.UseExp;
            var firstTime = (float)(firstExp / GetExpValue * 0.8f);
            var remainExp = GetExpValue - firstExp;
            var remainTime = 0.8f - firstTime;
            LeanTween.value(gameObject, (float exp) =>
            {
                TweenExp.fillAmount = exp;
            }, start, 1, firstTime).setOnComplete(() =>
            {
                // The level label changes only when the first stage reaches full, then the bar
                // restarts from empty.
                LevelNum.text = DataSource.TempRoleInfo.Level.ToString();
                TweenExp.fillAmount = 0;
                double lvExp = DataSource.TempRoleInfo.LvExp;
                float afterrate = (float)((float)remainExp / lvExp);

                LeanTween.value(gameObject, (float exp) =>
                {
                    TweenExp.fillAmount = exp;
                }, 0, afterrate, remainTime);

            });
        }
    }

    /// <summary>
    /// _count1 is the number of levels gained. With none, the bar tweens to (Curexp + gain) /
    /// NeedExp and ends in SetLevel. Otherwise it fills to 1 and hands over to UpgradeTweenExp,
    /// while the sound loop starts in parallel.
    /// </summary>
    private void TweenExpFunc()
    {
        var start = TweenExp.fillAmount;
        var end = (float)(Curexp + GetExpValue)/NeedExp;
        _count1 = Level - CurLevel;
        if (_count1 <= 0)
        {
            LeanTween.value(gameObject, ExpTween, start, (float)end, 0.8f).setOnComplete(SetLevel);
        }
        else
        {
            LeanTween.value(gameObject, ExpTween, start, 1f, 0.8f).setOnComplete(UpgradeTweenExp);
        }
        StartCoroutine(ExpSound());
    }

    /// <summary>
    /// The sound plays before the stop flag is checked, so one more play follows the flag being
    /// set. Waits the clip length, but never less than 0.1 s.
    /// </summary>
    private IEnumerator ExpSound()
    {
        while (true)
        {
            AudioController.Play("经验条音效", AudioTool.soundVolume, 0, 0);
            if (_bStopSound)
            {
                yield break;
            }
            yield return new WaitForSeconds(AudioController.Play("经验条音效").clipLength > 0.1f ? AudioController.Play("经验条音效").clipLength : 0.1f);
        }
    }

    /// <summary>
    /// While _count2 &lt; _count1 - 1 it replays full bars, then tweens the remainder over
    /// NextNeedExp. With Curexp 80, gain 300, NeedExp 100 and _count1 3, two more full bars follow
    /// the first. The end is then (300 + 80 - 300) / NextNeedExp = 80 / NextNeedExp.
    /// </summary>
    private void UpgradeTweenExp()
    {
        if (BupGrade)
        {
            if (_count2 < _count1 - 1)
            {
                _count2++;
                TweenExp.fillAmount = 0;
                LeanTween.value(gameObject, ExpTween, 0, 1, 0.8f).setOnComplete(UpgradeTweenExp);
            }
            else
            {
                var end2 = (float)(GetExpValue + Curexp - NeedExp * _count1) / NextNeedExp;
                LeanTween.value(gameObject, ExpTween, 0, (float)end2, 0.8f).setOnComplete(SetNextLevel);
            }
        }
        else
        {
            SetNextLevel();
        }
    }

    /// <summary>
    /// Shared LeanTween callback that writes the tweened value into the bar's fill.
    /// </summary>
    private void ExpTween(float value)
    {
        var v = (float)value;
        TweenExp.fillAmount = v;
    }

    private void SetLevel()
    {

    }

    private void SetNextLevel()
    {
    }

    void OnDisable()
    {
        // Disabling the panel resets stars, exit button and bar, so the next win replays from the
        // start.
        Clear();
    }

    private void Clear()
    {
        foreach (var o in Starts)
        {
            o.SetActive(false);
        }
        ExitBotton.SetActive(false);
        // SetWinInfo overwrites this fill right after calling Clear, using the role's Exp / LvExp.
        TweenExp.fillAmount = (float)(Curexp / NeedExp);
    }

    private void Exit(GameObject go = null)
    {
        // The win exit passes true; the fail, upgrade and ladder exits pass false.
        GameManager.ExitFightScence(true);
    }

    private void ExitOn()
    {
        ExitBotton.SetActive(true);
    }

    public void SetWinInfo()
    {
        // Call before OpenWin: LvUpCount is refreshed only here, and SetExpBar branches on it.
        Clear();
        LvUpCount = DataSource.LvUpCount;
        CoinNum.text = "0";
        ExpNum.text = "0";
        LevelNum.text = UIDataManager.Instance.role.RoleInfo.Level.ToString();
        var exp = (double)UIDataManager.Instance.role.RoleInfo.Exp;
        var lvexp = (double)UIDataManager.Instance.role.RoleInfo.LvExp;
        TweenExp.fillAmount = (float)(exp / lvexp);
    }

    /// <summary>
    /// Runs two coroutines at once. Wait starts the coin, exp and bar tweens after 1 s. GoWin shows
    /// the stars after its own 1 s, then the drop, then the exit button one second later.
    /// </summary>
    public void OpenWin(bool bShowBoss = false)
    {
        WinGameObject.SetActive(true);
        WinTitle.SetActive(!bShowBoss);
        WinTitleBoss.SetActive(bShowBoss);

        StartCoroutine(Wait(()
            =>
        {
            SetCoinNum();
            SetExpNum();
            SetExpBar();
        }));
        StartCoroutine(GoWin());
    }

    /// <summary>
    /// A null action just ends the coroutine after the delay.
    /// </summary>
    private IEnumerator Wait(System.Action go)
    {
        yield return new WaitForSeconds(1);
        if (go != null)
        {
            go();
        }
    }

    public void OpenFail()
    {
        FailGameObject.SetActive(true);
        // Only the fail panel is activated; GoFail resets and fills it.
        StartCoroutine(GoFail());
    }

    public void CloseWin()
    {
        if (WinGameObject != null)
        {
            WinGameObject.SetActive(false);
        }
    }
    public void CloseFail()
    {
        if (FailGameObject != null)
        {
            FailGameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Shortcuts are hidden first, then appear after 1 s, and the exit button after one more
    /// second.
    /// </summary>
    private IEnumerator GoFail()
    {
        ClearFail();
        ShowNum();
        UIEventListener.Get(ExitButton2).onClick = Exit2;
        yield return new WaitForSeconds(1);
        SetItemDelegate();
        yield return new WaitForSeconds(1);
        ExitOn2();
    }
    private void ClearFail()
    {
        foreach (var o in Items)
        {
            o.SetActive(false);
        }
    }

    private void SetItemDelegate()
    {
        // Re-enables every shortcut item and gives each one its own click handler.
        for (int i = 0; i < Items.Length; ++i)
        {
            Items[i].SetActive(true);

            // Each closure captures its own copy of the index, so each item keeps its own value
            // instead of sharing the loop variable.
            int i1 = i;
            UIEventListener.Get(Items[i]).onClick = (x) =>
            {
                // The notification is sent only once the UI level has loaded, through the load
                // callback.
                SceneControl.Instance.openLastView = false;
                newBattleWinLab = 1;
                SceneControl.Instance.LoadUILevel(() =>
                {
                    PureMVC.Patterns.Facade.Instance.SendNotification(NotifyDefCallBack(i1));

                });
            };
        }
    }

    /// <summary>
    /// Maps shortcut index 0 to 3 to an open-view event; any other index returns null.
    /// </summary>
    private string NotifyDefCallBack(int num)
    {
        switch (num)
        {
            case 0:
                return CustomEvent.OPEN_CHARACTAR;
            case 1:
                return CustomEvent.OPEN_STORE;
            case 2:
                return CustomEvent.OPEN_NEWVALENT;

            case 3:
                return CustomEvent.OPEN_NOTELING_VIEW;

        }
        return null;
    }


    private void ExitOn2()
    {
        ExitButton2.SetActive(true);
    }

    private void Exit2(GameObject go)
    {
        // Hides the button and panel before leaving the fight scene.
        ExitButton2.SetActive(false);
        FailGameObject.SetActive(false);
        GameManager.ExitFightScence(false);
    }

    private void ShowNum()
    {
        FightValue.text = CountFightPoint().ToString();
    }

    /// <summary>
    /// Each hero's FightValue is truncated to int before summing, so fractions are dropped per
    /// hero; an empty hero list gives 0.
    /// </summary>
    private int CountFightPoint()
    {
        var myAllHeros = GameManager.GameSetup.AllPlayerHeros;
        var sumFight = myAllHeros.Sum((x) => (int)x.RoleData.FightValue);
        return sumFight;
    }


    public void OpenUpGrade()
    {
        UpGradeGameObject.SetActive(true);
        StartCoroutine(GoUpgrade());
    }

    /// <summary>
    /// Reveal order: numbers set at once, arrows at 0.8 s, target labels at 1.3 s, then the talent
    /// label and exit at 1.8 s.
    /// </summary>
    private IEnumerator GoUpgrade()
    {
        ClearUpGrade();
        UIEventListener.Get(ExitButton3).onClick = Exit3;
        SetUpGradeNum();
        yield return new WaitForSeconds(0.8f);
        Arrow1.SetActive(true);
        Arrow2.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        TleveLabel.gameObject.SetActive(true);
        TleaderLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        TalentLabel.gameObject.SetActive(true);
        ExitButton3.SetActive(true);
    }

    private void Exit3(GameObject go)
    {
        ExitButton3.SetActive(false);
        UpGradeGameObject.SetActive(false);
        GameManager.ExitFightScence(false);
    }

    private void SetUpGradeNum()
    {
        // Current values come from the CurLevel and Curleader fields; targets come from
        // DataSource.TempRoleInfo. TalentLabel text is not set here.
        ClevelLabel.text = "Lv." + CurLevel;
        TleveLabel.text = "Lv." + DataSource.TempRoleInfo.Level;
        CleaderLabel.text = Curleader.ToString();
        TleaderLabel.text = DataSource.TempRoleInfo.Leadership.ToString();
    }

    private void ClearUpGrade()
    {
        // Hides everything GoUpgrade reveals, so reopening replays the sequence.
        ExitButton3.SetActive(false);
        Arrow1.SetActive(false);
        Arrow2.SetActive(false);
        TleveLabel.gameObject.SetActive(false);
        TleaderLabel.gameObject.SetActive(false);
        TalentLabel.gameObject.SetActive(false);
    }


    //天梯
    public void OpenPvpWin(int crank, int trank, int mrank, int winpoint, int gold)
    {
        // Stores the values before activating the panel, because GoPvpWin reads the fields.
        Crank = crank;
        Trank = trank;
        Mrank = mrank;
        WinPoint = winpoint;
        Gold = gold;
        PvpWinGameObject.SetActive(true);
        StartCoroutine(GoPvpWin());
    }

    private IEnumerator GoPvpWin()
    {
        // Reveal order: the Mrank label first, then gold and win points counting up together at
        // 0.8 s. The Crank label follows, then the arrow at 1.3 s, the Trank label at 1.8 s and
        // exit at 2.1 s.
        ClearPvpWin();
        UIEventListener.Get(ExitButton4).onClick = Exit4;
        SetUpPvpNum();
        MrankLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        GoldLabel.gameObject.SetActive(true);
        LeanTween.value(gameObject, (float x) =>
        {
            var y = (int) x;
            GoldLabel.text = y.ToString();
        }, 0, Gold, 0.8f);
        WinPointlLabel.gameObject.SetActive(true);
        LeanTween.value(gameObject, (float x) =>
        {
            var y = (int)x;
            WinPointlLabel.text = y.ToString();
        }, 0, WinPoint, 0.8f);
        CrankLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Arrow3.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        TrankLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        ExitButton4.SetActive(true);
    }

    private void Exit4(GameObject go)
    {
        ExitButton4.SetActive(false);
        PvpWinGameObject.SetActive(false);
        GameManager.ExitFightScence(false);
    }

    private void SetUpPvpNum()
    {
        // Ranks are written as plain text; only gold and win points are tweened.
        CrankLabel.text = Crank.ToString();
        MrankLabel.text = Mrank.ToString();
        TrankLabel.text = Trank.ToString();
    }

    void ClearPvpWin()
    {
        // Hides every element GoPvpWin reveals, so each open starts from a blank panel.
        CrankLabel.gameObject.SetActive(false);
        TrankLabel.gameObject.SetActive(false);
        MrankLabel.gameObject.SetActive(false);
        GoldLabel.gameObject.SetActive(false);
        WinPointlLabel.gameObject.SetActive(false);
        ExitButton4.SetActive(false);
        Arrow3.SetActive(false);
    }

    public void DropTreasure(HeroManager hero)
    {
        // Fills at most six slots (indices 0 to 5), and stops early if fewer drop cards exist;
        // Treasures must hold that many entries.
        if (_treasuresNum > 5)
        {
            return;
        }
        if (_treasuresNum >= DataSource.DropFightCards.Count)
        {
            return;
        }
        var treasureScript = Treasures[_treasuresNum].GetComponent<Treasure>();
        var info = DataSource.DropFightCards[_treasuresNum];
        switch (info.Type)
        {
            // Frag and EquipFrag pass true as the second argument. The fourth argument is 1 for
            // hero cards, 2 for equipment and 3 for other rewards.
            case DataSource.DropFightCard.RewaedType.Frag:
                {
                    // For a first-card name with MinQuality 4, the last character of strName
                    // becomes "3", e.g. "abc4" becomes "abc3". The change is written back into the
                    // DataSource entry; an empty strName would make Substring throw.
                    if (Config.GetIsFirstCardName(info.MyHeroConfig.Name) && info.MyHeroConfig.MinQuality == 4)
                    {
                        var str = info.strName.Substring(0, info.strName.Length - 1);
                        info.strName = str + "3";
                    }
                    treasureScript.SetItem(info.strName, true, false, 1, info.count, info.MyHeroConfig.BaseData.ShowValue);
                }
                break;
            case DataSource.DropFightCard.RewaedType.Soul:
                {

                    treasureScript.SetItem(info.strName, false, false, 3, info.count);
                }
                break;
            case DataSource.DropFightCard.RewaedType.Card:
                {
                    if (Config.GetIsFirstCardName(info.MyHeroConfig.Name) && info.MyHeroConfig.MinQuality == 4)
                    {
                        var str = info.strName.Substring(0, info.strName.Length - 1);
                        info.strName = str + "3";
                    }
                    treasureScript.SetItem(info.strName, false, false, 1, info.count, info.MyHeroConfig.BaseData.ShowValue);                    
                }
                break;
            case DataSource.DropFightCard.RewaedType.LiLianbi:
                {
                    treasureScript.SetItem(info.strName, false, false, 3, info.count);
                }
                break;
            case DataSource.DropFightCard.RewaedType.TalentPoint:
                {
                    // TalentPoint and Diamond show Singlecount rather than count.
                    treasureScript.SetItem(info.strName, false, false, 3, info.Singlecount);
                }
                break;
            case DataSource.DropFightCard.RewaedType.TalentBook:
                {
                    treasureScript.SetItem(info.strName, false, false, 3, info.count);
                }
                break;
            case DataSource.DropFightCard.RewaedType.Diamond:
                {
                    treasureScript.SetItem(info.strName, false, false, 3, info.Singlecount);
                }
                break;
            case DataSource.DropFightCard.RewaedType.Equip:
                {
                    // Equipment quality is shifted down by one before it is passed.
                    treasureScript.SetItem(info.strName, false, false, 2, info.count, info.MyEquipmentConfig.EquipmentQuality - 1);
                }
                break;
            case DataSource.DropFightCard.RewaedType.EquipFrag:
                {

                    treasureScript.SetItem(info.strName, true, false, 2, info.count, info.MyEquipmentConfig.EquipmentQuality - 1);
                }
                break;
        }
        // The chest flies from the dropping hero, is marked as set, and DataSource is told a chest
        // waits to be opened.
        treasureScript.GoAni(hero.Transform.position);
        treasureScript.BSet = true;
        DataSource.BWaitToOpenTreasure = true;
        _treasuresNum++;
    }

    public void ResetDropTreasure()
    {
        _treasuresNum = 0;
    }

    /// <summary>
    /// Opens every chest that is set but not yet opened in one pass, and clears the waiting flag
    /// whenever at least one opens.
    /// </summary>
    public void AutoOpen()
    {
        for (int i = 0; i < Treasures.Length; ++i)
        {
            var treasureScript = Treasures[i].GetComponent<Treasure>();
            if (treasureScript.BSet && !treasureScript.BOpen)
            {
                treasureScript.AutoOpen();
                DataSource.BWaitToOpenTreasure = false;
            }

        }
    }

    /// <summary>
    /// Waits the given number of seconds, then runs AutoOpen.
    /// </summary>
    public IEnumerator AutoOpenDalay(float timer)
    {
        yield return new WaitForSeconds(timer);
        AutoOpen();
    }

    /// <summary>
    /// After 1 s, opens one set but unopened chest every 0.2 s. The loop ends only when a pass
    /// finds none left, then clears the waiting flag.
    /// </summary>
    public IEnumerator MustAutoOpen()
    {
        yield return new WaitForSeconds(1);
        bool ballopen = true;
        while (true)
        {
            ballopen = true;
            for (int i = 0; i < Treasures.Length; ++i)
            {
                if (!Treasures[i].GetComponent<Treasure>().BOpen && Treasures[i].GetComponent<Treasure>().BSet)
                {
                    ballopen = false;
                    Treasures[i].GetComponent<Treasure>().AutoOpen();
                    break;
                }
            }
            if (ballopen)
            {
                DataSource.BWaitToOpenTreasure = false;
                break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
}

/*
 * Holds the shared fief state and the mediator that opens the national territory panel.
 * FengFieldData is a static singleton created in the NationalWarMediator constructor. It keeps the
 * player's fief config, the county fief config, the current battle target and flags. Its setters
 * and fightResult write server replies into that state and raise update notifications. The
 * mediator subscribes to those notifications and, once its view exists, pushes the stored configs
 * and the guild bonus in per into the territory views. Opening the panel is gated by the role's
 * FengDiOpen limit entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class FengFieldData
{
    /// <summary>
    /// Fief number sent as Num with battle results; it is also the key under which the reply's fief
    /// entry is stored back.
    /// </summary>
    public int FieldNum = 1;
    public static FengFieldData Instance;
    private List<HeroConfig> FieldZhen = new List<HeroConfig>();
    /// <summary>
    /// Guild science bonus recomputed by GetPer and passed to the territory views with each config.
    /// </summary>
    public double per;
    public bool hasCountyFief;
    /// <summary>
    /// Set to 1 by the mediator's Button_SetCards handler; setFiefWaveConfig then reopens the
    /// national panel after saving the formation.
    /// </summary>
    public int isChangeZhen;
    public void setFiefWaveConfig(FiefWaveConfig config)
    {
        myRoleFiefConfig.DefaultZhen = config;
        Facade.Instance.SendNotification(ConstValues.UPDATE_ROLEFIELDCONFIG);
        if (isChangeZhen == 1)
            Facade.Instance.SendNotification(ConstValues.OPEN_NATIONAL_VIEW);
    }

    public void setCountyFiefConfig(CountyFiefConfig config)
    {
        countyFiefConfig = config;
        Facade.Instance.SendNotification(ConstValues.UPDATE_COUNTRYFIELDCONFIG);
    }

    /// <summary>
    /// Chooses the branch in fightResult. 0 means a role fief fight against enemyFiefConfig and 1 a
    /// county fight against enemycountyFiefInfo; other values send nothing and never invoke the
    /// callback.
    /// </summary>
    public int type;
    public int isRevenge;
    public RoleFiefConfig myRoleFiefConfig;
    public CountyFiefConfig countyFiefConfig;

    public GetRoleFief enemyFiefConfig;
    public CountyFiefInfo enemycountyFiefInfo;
    private List<BattleConfig> fieldBattleConfig;
    public void fightResult(int value, System.Action<HarvestConfig> callback = null)
    {


        switch (type)
        {
            case 0:
                // value is sent as winNum and the target is the enemy role id, so enemyFiefConfig
                // must be set before a type 0 result is reported.
                Cmds1.HandleRoleBattleFinish(new FiefBattleInfo() { winNum = value, Num = FieldNum, Revenge = isRevenge, thisRoleID = enemyFiefConfig.role._id }, (HarvestConfig recadata) =>
                {
                    // When the reply carries a fief entry, it replaces the local one at FieldNum.
                    if (recadata.CurRoleFiefInfo != null)
                    {

                        FengFieldData.Instance.myRoleFiefConfig.RoleFiefInfoDic[FieldNum] = recadata.CurRoleFiefInfo;
                        Facade.Instance.SendNotification(ConstValues.UPDATE_ROLEFIELDCONFIG);
                    }
                    // Num is incremented only when isRevenge is -1.
                    if (isRevenge == -1)
                    {
                        FengFieldData.Instance.myRoleFiefConfig.Num++;
                    }
                    FengFieldData.Instance.myRoleFiefConfig.IsProtect = false;
                    // Only the first positive harvest is credited: coin 100 together with diamond
                    // 5 adds just the 100 coin.
                    if (recadata.HarvestCoin > 0)
                    {
                        UIDataManager.Instance.role.RoleInfo.Coin += recadata.HarvestCoin;
                    }
                    else if (recadata.HarvestDiamond > 0)
                    {
                        UIDataManager.Instance.role.RoleInfo.Diamond += recadata.HarvestDiamond;
                    }
                    else if (recadata.HarvestAnimal > 0)
                    {
                        UIDataManager.Instance.role.RoleInfo.AnimalMaterial += recadata.HarvestAnimal;

                    }
                    Facade.Instance.SendNotification(ConstValues.UPDATE_ROLE_INFO);
                    Facade.Instance.SendNotification(ConstValues.UPDATE_ROLEFIELDCONFIG);
                    if (newBattleWin.Instance != null) newBattleWin.Instance.StoreFengDiCoin = recadata.HarvestCoin;
                    if (callback != null)
                    {
                        callback(recadata);
                    }
                });
                break;
            case 1:
                Cmds1.HandleCountyBattleFinish(new FiefBattleInfo() { winNum = value, Num = FieldNum, thisRoleID = enemycountyFiefInfo.role._id }, (CountyFiefConfig recadata) =>
                {
                    setCountyFiefConfig(recadata);
                    if (callback != null)
                    {
                        // County results hand the callback null, because the reply is a county
                        // config and not a harvest.
                        callback(null);
                    }
                });
                break;
        }
    }

    public List<BattleConfig> GetFieldBattleConfig(bool refresh = false)
    {
        // The first call creates six empty seats and forces a refresh, so the cache is filled from
        // the saved formation.
        if (fieldBattleConfig == null)
        {
            refresh = true;
            fieldBattleConfig = new List<BattleConfig>();
            for (int seat = 0; seat < 6; seat++)
            {
                BattleConfig battle = new BattleConfig();
                fieldBattleConfig.Add(battle);
            }
        }

        if (refresh)
        {
            int index = 0;
            // Refresh rewrites seats only when the saved formation has heroes; with none, the
            // cached seats keep their previous contents. myRoleFiefConfig must already be loaded.
            if (myRoleFiefConfig.DefaultZhen != null && myRoleFiefConfig.DefaultZhen.Heros != null && myRoleFiefConfig.DefaultZhen.Heros.Count > 0)
            {
                // Heroes fill seats in dictionary enumeration order. The key becomes the seat and
                // the value is a hero id looked up in the bag, giving null if the bag lacks it.
                // Two heroes fill entries 0 and 1, and the loop below clears entries 2 to 5.
                foreach (var pair in myRoleFiefConfig.DefaultZhen.Heros)
                {
                    BattleConfig battle = fieldBattleConfig[index];

                    battle.seat = pair.Key;
                    battle.hero = UIDataManager.Instance.Bag.FirstOrDefault(o => o._id == pair.Value);
                    index++;
                }
                for (; index < 6; index++)
                {
                    BattleConfig battle = fieldBattleConfig[index];

                    battle.seat = 0;
                    battle.hero = null;
                }
            }
        }
        return fieldBattleConfig;
    }
    public List<HeroConfig> GetFieldZhen()
    {
        // The same list object is cleared and refilled on every call, so a list returned earlier
        // changes too. The cached seats are read without a refresh, so the result reflects the
        // last refresh.
        FieldZhen.Clear();
        List<BattleConfig> _data = GetFieldBattleConfig();
        for (int i = 0, imax = _data.Count; i < imax; i++)
        {
            var card = _data[i].hero;
            if (card != null)
            {
                FieldZhen.Add(card);
            }
        }
        return FieldZhen;
    }


    public void GetPer()
    {
        // per falls back to 0 whenever the guild config, its science table or the named science is
        // missing.
        per = 0;
        if (UIDataManager.Instance.sociatyConfig != null && UIDataManager.Instance.sociatyConfig.SociatyScience != null)
        {
            SociatyScienceConfig config = DataReader.SociatyScienceConfigs.Find(a => a.Name == "精耕细作");
            if (config != null && UIDataManager.Instance.sociatyConfig.SociatyScience.ContainsKey(config._id))
            {
                // Skipped if the guild has no level entry for this science.
                int _lvKey = UIDataManager.Instance.sociatyConfig.SociatyScience[config._id];
                // The guild's level for this science indexes SociatyParame to get the bonus.
                per = config.SociatyParame[_lvKey].Per;
            }
        }
    }
}

/// <summary>
/// 国土站点面板中介
/// </summary>
public class NationalWarMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "NationalWarMediator";

    public static NationalWarMediator Instance;

    private NationalWarView view;

    public NationalWarMediator()
        : base(MEDIATOR_NAME)
    {
        // Each mediator construction replaces the shared FengFieldData with a fresh one,
        // discarding any loaded configs.
        FengFieldData.Instance = new FengFieldData();
        this._uiLayer = UIManager.Layer.Second;
        Instance = this;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            ConstValues.OPEN_NATIONAL_VIEW,
            ConstValues.CLOSE_NATIONAL_VIEW,
            ConstValues.UPDATE_ROLEFIELDCONFIG,
            ConstValues.UPDATE_COUNTRYFIELDCONFIG,
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case ConstValues.OPEN_NATIONAL_VIEW:
                // num is -1 when the role has no FengDiOpen entry. Any value above 0 opens the
                // panel, and exactly 1 also calls SetLimitOpen first; otherwise the limit
                // description is shown with a tip.
                int num = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.FengDiOpen) ? UIDataManager.Instance.role.LimitDic[LimitIdEum.FengDiOpen] : -1;
                {
                    if (num > 0)
                    {
                        if (num == 1)
                        {
                            Cmds1.SetLimitOpen(LimitIdEum.FengDiOpen);
                        }
                        OpenView();
                    }
                    else
                    {
                        
                        UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.FengDiOpen).Discribe+"\nTips:完成任务能获得大量经验");
                       
                    }
                    

                    break;
                }
            case ConstValues.CLOSE_NATIONAL_VIEW:
                Close();
                break;
            case ConstValues.UPDATE_ROLEFIELDCONFIG:
                // Before Init creates the view, these updates are ignored.
                if (view != null)
                {
                    view.myTerritoryView.setMyInformation(FengFieldData.Instance.myRoleFiefConfig, FengFieldData.Instance.per);
                }
                break;
            case ConstValues.UPDATE_COUNTRYFIELDCONFIG:
                if (view != null)
                {
                    view.neutralTerritoryView.setMyInformation(FengFieldData.Instance.countyFiefConfig, FengFieldData.Instance.per);
                }
                break;
            default:
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("NationalWar", UITool.PanelType.Center);
        baseView = view = new NationalWarView(go);
        recordLast = false;
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":       //关闭
                Close();
                break;
            case "Button_SetCards":

                // Switches mode and battle type to FIELD and sets isChangeZhen before opening the
                // formation screen, so that saving the formation through setFiefWaveConfig reopens
                // this panel.
                GameManager.GAMEMODE = GameManager.GameMODE.FIELD;
                SceneControl.Instance.battleType = SceneControl.BattleType.FIELD;
                FengFieldData.Instance.isChangeZhen = 1;
                Facade.Instance.SendNotification(ConstValues.OPEN_EMBATTLE);

                break;


            default:
                break;
        }
    }

}

/*
 * Upgrade panel for one private fief. showConfig must be called first: it stores the fief record
 * and index, looks up the level-table rows for the current and the maximum level, fills the labels
 * and opens the panel. The two toggles choose whether Upgrade pays in coin or diamond. Upgrade
 * checks the level cap and the balance, then sends the request. Its callback deducts the price
 * locally, raises the fief level by one and calls showConfig again to redraw at the new level.
 */
using UnityEngine;
using System;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class ManagementView : BaseView
{
    #region 按钮
    private GameObject closeBtn;
    private GameObject UpGradeBtn;
    private GameObject CoinBtn;
    private GameObject Goldbtn;
    #endregion

    private UILabel totalGoldlab;
    private UILabel lvLab;
    private UILabel timeLab;
    private UILabel contentLab1;
    private UILabel contentLab2;
    private UILabel contentLab3;
    private UILabel costCoinLab;
    private UILabel costGodlab;
    private UIProgressBar progressBar;
    /// <summary>
    /// Payment mode sent as CoinOrDiamond: 0 pays UpgradeCoin and 1 pays UpgradeDiamond. Toggle_OFF
    /// sets 0 and Toggle_ON sets 1.
    /// </summary>
    private int cost = 1;
    private int ItemIndex = 1;

    private PrivateFiefInfo privateFiefInfo;
    private PrivateFiefInfo maxFiefInfo;
    private RoleFiefInfo roleFiefInfo;
    /// <summary>
    /// Highest fief level. For each fief index the config table must hold a row for every level
    /// from 0 up to this value.
    /// </summary>
    private const int maxLV = 10;
    public ManagementView(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;

        UpGradeBtn = mTrans.Find("Button_Upgrade").gameObject;

        CoinBtn = mTrans.Find("Toggle_OFF").gameObject;
        Goldbtn = mTrans.Find("Toggle_ON").gameObject;
        costCoinLab = mTrans.Find("Toggle_OFF/Label").GetComponent<UILabel>();
        costGodlab = mTrans.Find("Toggle_ON/Label").GetComponent<UILabel>();
        lvLab = mTrans.Find("Label_level").GetComponent<UILabel>();
        timeLab = mTrans.Find("TimeLab").GetComponent<UILabel>();
        progressBar = mTrans.Find("TimeLab/Progress").GetComponent<UIProgressBar>();
        totalGoldlab = mTrans.Find("Label_Gold").GetComponent<UILabel>();
        contentLab1 = mTrans.Find("Label_1").GetComponent<UILabel>();
        contentLab2 = mTrans.Find("Label_2").GetComponent<UILabel>();
        contentLab3 = mTrans.Find("Label_3").GetComponent<UILabel>();
    }


    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(UpGradeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(CoinBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(Goldbtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        // Buttons are told apart by their GameObject names, so renaming one in the scene stops its
        // case from matching.
        switch (source.name)
        {
            case "Btn_Close":
                Show(false);
                break;
            case "Button_Upgrade":
                Upgrade();
                break;
            case "Toggle_OFF":
                cost = 0;
                break;
            case "Toggle_ON":
                cost = 1;
                break;

            default:
                break;
        }
    }

    void Upgrade()
    {
        // The cap check reads the shared FengFieldData record for ItemIndex, not the roleFiefInfo
        // field.
        if (FengFieldData.Instance.myRoleFiefConfig.RoleFiefInfoDic[ItemIndex].Leve == maxLV)
        {
            UITool.ShowFloatMsg("等级已达上限", 2);
            return;
        }
        if (cost == 0)
        {
            // A true result from the lack check ends the upgrade. The price comes from the current
            // level's row, which is the cost of going from lv to lv+1.
            if (UITool.CheckCoinLack(privateFiefInfo.UpgradeCoin, "额，金币不足？"))
                return;
        }
        else
        {
            if (UITool.CheckGoldLack(privateFiefInfo.UpgradeDiamond, "额，元宝有点不足，要不小充来一发？"))
                return;
        }
        RoleFiefUpgrade data = new RoleFiefUpgrade();
        data.CoinOrDiamond = cost;
        data.Which = ItemIndex;
        UITool.ShowLoading(true);
        Cmds1.HandleRoleFiefUpgrade(data, (bool data1) =>
        {
            UITool.ShowLoading(false);
            if(cost == 0)
            {
                UIDataManager.Instance.role.RoleInfo.Coin -= privateFiefInfo.UpgradeCoin;
            }
            else
            {
                UIDataManager.Instance.role.RoleInfo.Diamond -= privateFiefInfo.UpgradeDiamond;
            }
            Facade.Instance.SendNotification(ConstValues.UPDATE_ROLE_INFO);
            // The level is raised locally and showConfig redraws. At level 3 the upgrade paid row
            // 3's price; the panel then shows row 4, with row 5 as the preview.
            roleFiefInfo.Leve++;
            showConfig(roleFiefInfo, ItemIndex);
            Facade.Instance.SendNotification(ConstValues.UPDATE_ROLEFIELDCONFIG);
        }
      );
    }
    public void showConfig(RoleFiefInfo roleFiefInfo, int value)
    {
        this.roleFiefInfo = roleFiefInfo;
        ItemIndex = value;
        // A null record is treated as level 0.
        int lv = roleFiefInfo != null ? roleFiefInfo.Leve : 0;
        maxFiefInfo = DataReader.fiefConfig.PrivateFief[value][maxLV];
        privateFiefInfo = DataReader.fiefConfig.PrivateFief[value][lv];
        
        lvLab.text = "LV." + lv + " " + privateFiefInfo.Name;
        // [aaff00] and [-] are NGUI label colour tags around the number.
        timeLab.text = "[aaff00]" + privateFiefInfo.Production + "[-]/小时";
        totalGoldlab.text = "[aaff00]" + privateFiefInfo.ProductionLimit + "[-]";
        // The bar shows current output relative to max-level output; 50 against 200 gives 0.25.
        progressBar.value = (float)privateFiefInfo.Production / (float)maxFiefInfo.Production;
        // At the cap there is no next row to preview, so the three preview labels are blanked.
        if (lv < maxLV)
        {
            PrivateFiefInfo tmp = DataReader.fiefConfig.PrivateFief[value][lv + 1];
            contentLab1.text = "LV." + (lv + 1) + " " + tmp.Name;
            contentLab2.text = "产出效率提升至[aaff00]" + tmp.Production + "[-]/小时";
            contentLab3.text = "产出上限提升至[aaff00]" + tmp.ProductionLimit + "[-]";
        }
        else
        {
            contentLab1.text = string.Empty;
            contentLab2.text = string.Empty;
            contentLab3.text = string.Empty;
        }
        costCoinLab.text = privateFiefInfo.UpgradeCoin.ToString();
        costGodlab.text = privateFiefInfo.UpgradeDiamond.ToString();
        Show(true);
    }

}

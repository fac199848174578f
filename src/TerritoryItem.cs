/*
 * Wraps one plot slot: the level label, the slot sprite, and a tip sprite whose visibility follows
 * the CanGet property. The SetVO overloads fill the label and sprites from private or neutral
 * static data by Type, with 0 meaning coin and 1 or 2 meaning gold.
 */
using System;
using UnityEngine;

public class TerritoryItem : BaseView
{
    public int level;
    public PrivateFiefInfo privateFie;
    public NeutralFiefInfo neutralFie;
    public UILabel levelLab;
    private UISprite iconSprite;//矿的图片
    private UISprite tipSprite;//上方图片

    private bool canGet;

    public TerritoryItem(GameObject go) : base(go)
    {

    }

    /// <summary>
    /// Setting CanGet also shows or hides the tip sprite, so the flag and the visible hint always
    /// match.
    /// </summary>
    public bool CanGet
    {
        get { return canGet; }
        set
        {
            canGet = value;
            NGUITools.SetActiveSelf(tipSprite.cachedGameObject, canGet);
        }
    }

    protected override void InitStatic()
    {
        levelLab = mTrans.Find("Label").GetComponent<UILabel>();
        levelLab.text = string.Empty;
        iconSprite = mTrans.GetComponent<UISprite>();
        tipSprite = mTrans.Find("Sprite").GetComponent<UISprite>();
        NGUITools.SetActiveSelf(tipSprite.cachedGameObject, false);
    }

    public void SetVO(PrivateFiefInfo privateFie)
    {
        this.privateFie = privateFie;
        // This line reads level, so callers must assign level before calling this method.
        levelLab.text = "Lv."+level.ToString()+privateFie.Name;
        switch (privateFie.Type)
        {
            case 0:
                tipSprite.spriteName = "coin";
                break;
            case 1:
            case 2:
                tipSprite.spriteName = "gold";
                break;
        }
    }

    public void SetVO(NeutralFiefInfo neutralFie)
    {
        this.neutralFie = neutralFie;
        levelLab.text = neutralFie.Name;
        // Types other than 0, 1 and 2 leave both sprites as they were.
        switch (neutralFie.Type)
        {
            case 0:
                iconSprite.spriteName = "金币矿(1)";
                tipSprite.spriteName = "coin";
                break;
            case 1:
            case 2:
                iconSprite.spriteName = "元宝矿(1)";
                tipSprite.spriteName = "gold";
                break;
        }
    }
}

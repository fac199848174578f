/*
 * Places a tip panel next to a UI object the player touched. initView must run first to build the
 * three panels. updateTips then picks one panel by the runtime type of the data object, fills it,
 * records its size and calls reSizePosition. That step maps the touched object's position into a
 * 1280x720 layout and either applies the caller's offset as given or clamps the result with
 * checkDistance. curShowView keeps the last panel chosen, and CloseTips hides that panel.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class TipsView
{
    /// <summary>
    /// Virtual layout size: screen coordinates are scaled into this 1280x720 space before the tip
    /// is placed, so placement matches across real resolutions.
    /// </summary>
    private const float ScreenWidth = 1280f;
    private const float ScreenHeight = 720f;
    private CardItemTipsView CcardItemTipsView;
    private NormalTipView normalTipView;
    private EquipItemTipsView equipItemTipsView;
    private GameObject mGo;
    private GameObject displayObj;
    private BaseView curShowView;
    /// <summary>
    /// Set on each call by updateTips and turned into final offsets by reSizePosition: moveX
    /// becomes the left shift that centres the tip on its target, and moveY becomes the drop below
    /// it.
    /// </summary>
    private float moveX = 0f;
    private float moveY = 0f;
    private float tipHeight = 0f;
    private float tipWidth = 0f;
    /// <summary>
    /// The caller's offset; when both of its components are nonzero it skips the screen-edge
    /// clamping.
    /// </summary>
    private Vector3 distanceVerce3;
    
    public void initView()
    {
        mGo = UITool.FindUIGameObject("Tips", UITool.PanelType.Center);
        CcardItemTipsView = new CardItemTipsView(mGo.transform.Find("CarItemTips").gameObject);
        normalTipView = new NormalTipView(mGo.transform.Find("NormalTips").gameObject);
        equipItemTipsView = new EquipItemTipsView(mGo.transform.Find("EquipItemTips").gameObject);
    }

    /// <summary>
    /// 显示tips
    /// </summary>
    /// <param name="vo"> 配置表VO / 字符 </param>
    /// <param name="display"> 调用tips GameObject </param>
    /// <param name="postion">相对于连接点的偏移位置</param>
    public void showTips(object vo, GameObject display, Vector3 postion)
    {
        // updateTips runs with isShowTip true, so the chosen panel is shown before it is filled
        // and measured; the root Tips object is activated afterwards.
        updateTips(vo, display, postion, true);
        NGUITools.SetActive(mGo, true);
    }

    /// <summary>
    /// Without isShowTip the panel is refilled and repositioned, but its visibility is left as it
    /// is.
    /// </summary>
    public void updateTips(object vo, GameObject display, Vector3 postion, bool isShowTip = false)
    {
        this.distanceVerce3 = postion;
        displayObj = display;
        if (vo is HeroConfig || vo is FragmentConfig || vo is ZhuLingStoneConfig || vo is CardsConfig)      //卡牌或卡牌碎片
        {
            curShowView = CcardItemTipsView;
            if (isShowTip)
                CcardItemTipsView.Show(true);
            if (vo is HeroConfig)
                CcardItemTipsView.SetVO((HeroConfig)vo);
            else if (vo is CardsConfig)
                CcardItemTipsView.SetVO((CardsConfig)vo);
            else if (vo is FragmentConfig)
                CcardItemTipsView.SetVO((FragmentConfig)vo);
            else if (vo is ZhuLingStoneConfig)
                CcardItemTipsView.SetVO((ZhuLingStoneConfig)vo);

            tipHeight = CcardItemTipsView.getHeight();
            tipWidth = CcardItemTipsView.getWidth();
            moveY = tipHeight;
        }
        else if (vo is EquipmentConfig)                                                                 //装备
        {
            curShowView = equipItemTipsView;
            if (isShowTip)
                curShowView.Show(true);
            equipItemTipsView.SetVO((EquipmentConfig)vo);
            tipHeight = equipItemTipsView.getHeight();
            tipWidth = equipItemTipsView.getWidth();         
            moveY = tipHeight;
        }
        else                                                                                 //提示文本                    
        {
            curShowView = normalTipView;
            // Any vo not matched above must be a string: the cast throws InvalidCastException for
            // other types, and a null vo gives null text. Setting content also resizes the
            // backgrounds, so the width and height read next are already current.
            normalTipView.content = (string)vo;
            if (isShowTip)
                normalTipView.Show(true);
            tipWidth = normalTipView.getWidth() ;
            tipHeight = normalTipView.getHeight();
            // This always works out to 100 whatever the text height, for example 180 - (180 - 100)
            // = 100, while the panels above drop by their full height.
            moveY = tipHeight - (tipHeight - 100f);
        }
        moveX = tipWidth;
        reSizePosition();
    }

    //自动调整位置
    private void reSizePosition()
    {
        // display must carry a BoxCollider, whose size serves as the target's width and height.
        float parentHeight = displayObj.GetComponent<BoxCollider>().size.y;
        float parentWidth = displayObj.GetComponent<BoxCollider>().size.x;
        moveY += parentHeight;
        //调整x轴到中间
        moveX = (moveX - parentWidth) / 2f;
        Camera cmr = NGUITools.FindCameraForLayer(displayObj.layer);
        Vector3 showPos = cmr.WorldToScreenPoint(displayObj.transform.position);
        // Scales real pixels into the 1280x720 space. On a 1920x1080 screen a point at (960, 540)
        // maps to (640, 360). With moveX 100 and moveY 280 (tip 200 plus target 80), the tip lands
        // at (540, 80).
        Vector3 showPos2 = new Vector3(showPos.x * (ScreenWidth / Screen.width) - moveX, showPos.y * (ScreenHeight / Screen.height) - moveY, 0);
        Vector3 showPos4 = new Vector3(showPos2.x + distanceVerce3.x, showPos2.y + distanceVerce3.y, 0);
        // && binds tighter than ||, so the position is used unclamped when both offset components
        // are nonzero or the x offset exceeds 1280. Any other offset, including (0, 0), goes
        // through checkDistance.
        if (distanceVerce3.x != 0 && distanceVerce3.y != 0 || distanceVerce3.x > ScreenWidth)
        {
            
            curShowView.cachedGO.transform.localPosition = showPos4;
        }
        else
        {
            curShowView.cachedGO.transform.localPosition = checkDistance(showPos4);
        }

    }

    //检测tips偏移范围是否超出屏幕可见范围
    private Vector3 checkDistance(Vector3 parame)
    {
        float parentHeight = displayObj.GetComponent<BoxCollider>().size.y;
        float parentWidth = displayObj.GetComponent<BoxCollider>().size.x;

        float xRatio = ScreenWidth / Screen.width;
        float yRatio = ScreenHeight / Screen.height;
        // Each edge is clamped in turn, x before y. A tip 300 wide at x = 1100 would end at 1400,
        // so x becomes 1280 - 300 = 980.
        Vector3 result = parame;
        // 向左偏
        if (result.x < 0)
        {
            result.x = 0;
        }
        //向右偏
        if (result.x + tipWidth > ScreenWidth)
        {
            result.x = ScreenWidth - tipWidth;
        }
        //向上偏
        if (result.y < 0)
        {
            // A negative y is replaced by tipHeight + parentHeight, for example 200 + 80 = 280.
            result.y = tipHeight + parentHeight;
        }
        //向下偏            
        if (result.y > ScreenHeight - tipHeight)
        {
            // A tip too high is lowered by its own height plus the target's: with tipHeight 200
            // and parentHeight 80, y = 600 exceeds 520 and becomes 320.
            result.y = result.y - tipHeight - parentHeight;
        }
        return result;
    }
    public void CloseTips()
    {
        // Hides only the panel chosen by the latest updateTips call.
        curShowView.Show(false);
    }
}

/// <summary>
/// Tip panel for hero, card, fragment and stone configs. Each SetVO hides the stone object, fills
/// the name and text, and sets the icon and frame through UITool.
/// </summary>
public class CardItemTipsView : BaseView
{
    public UISprite sprite_bg;
    public UISprite sprite_Frame;
    public UISprite sprite_Icon;
    public UILabel label_Name;
    public UILabel label_Content;
    public UISprite sprite_mbg;
    public GameObject stone;
    private NoticeConfig vo;

    public CardItemTipsView(GameObject go) : base(go)
    {

    }

    protected override void InitStatic()
    {
        sprite_bg = mTrans.Find("Sprite_bg").GetComponent<UISprite>();
        sprite_Frame = mTrans.Find("Icon_bg/Sprite_Frame").GetComponent<UISprite>();
        sprite_Icon = mTrans.Find("Icon_bg/Sprite_Icon").GetComponent<UISprite>();
        label_Name = mTrans.Find("Label_Name").GetComponent<UILabel>();
        sprite_mbg = mTrans.Find("Sprite_mbg").GetComponent<UISprite>();
        label_Content = mTrans.Find("Sprite_mbg/Label_Content").GetComponent<UILabel>();
        stone = mTrans.Find("stone").gameObject;
    }

    protected override void AddEvent()
    {
        base.AddEvent();
    }
    private void OnBtnClicked(GameObject source)
    {

    }

    public void SetInfo(string spriteName)
    {
        sprite_Icon.spriteName = spriteName;
    }

    public float getHeight()
    {
        return this.sprite_bg.localSize.y;
    }
    public float getWidth()
    {
        return this.sprite_bg.localSize.x;
    }

    public void SetVO(HeroConfig value)
    {
        stone.SetActive(false);
        label_Name.text = value.Name;
        UITool.SetCardIcon(sprite_Icon, sprite_Frame, value.Name, value.LvData.Quality);
       
        // When the hero's own tips text is null, the text comes from the base config found by the
        // hero's name.
        if(value.BaseData.ShowTips == null)
            this.label_Content.text = UIDataManager.Instance.GetHeroBaseConfigByName(value.Name).BaseData.ShowTips;
        else
            this.label_Content.text = value.BaseData.ShowTips;
    }
    public void SetVO(CardsConfig value)
    {
        stone.SetActive(false);
        label_Name.text = value.BaseData.Name;
        this.label_Content.text = value.BaseData.ShowTips;
        UITool.SetCardIcon(sprite_Icon, sprite_Frame, value, value.LvData.Max(a => a.Quality));
    }
    public void SetVO(FragmentConfig value)
    {
        stone.SetActive(false);
        label_Name.text = value.Name;
        // Finds the card behind the fragment by removing the fragment suffix from its name; the
        // icon then uses that card's lowest quality.
        CardsConfig tmpCardsConfig = UIDataManager.Instance.GetHeroBaseConfigByName(value.Name.Replace("碎片", string.Empty));
        int MinQulity = tmpCardsConfig.LvData.Min(a => a.Quality);
        CardsQualityDataConfig LvDataConfig = tmpCardsConfig.GetLvDataByQuality(MinQulity);
        
        UITool.SetCardIcon(sprite_Icon, sprite_Frame, tmpCardsConfig, MinQulity);
        List<FragmentSimpleConfig> ownFList = UIDataManager.Instance.role.Fragments.FindAll(a => a.Name == value.Name);
        // The owned count is the number of matching entries in role.Fragments: three entries with
        // CombineCount 10 show as (3/10).
        this.label_Content.text = value.ShowTips.Trim() + "(" + ownFList.Count + "/" + value.CombineCount + ")";
    }

    public void SetVO(ZhuLingStoneConfig value)
    {
        stone.SetActive(false);
        label_Name.text = value.Name + "灵石";
        this.label_Content.text = value.ShowTips.Trim();
        UITool.SetZhuLingStoneIcon(sprite_Icon, sprite_Frame, value);
    }

    public void SetVO(EquipmentConfig value)
    {
        stone.SetActive(false);
        label_Name.text =  value.Name;
        this.label_Content.text = value.Desc.Replace(";","\n");
        UITool.SetEquipIcon(sprite_Icon, sprite_Frame, value);
    }

}
public class EquipItemTipsView : BaseView
{
    public UISprite sprite_bg;
    public UISprite sprite_Frame;
    public UISprite sprite_Icon;
    public UILabel label_Name;
    public UILabel label_Content;
    public UISprite sprite_mbg;
 
    private NoticeConfig vo;

    public EquipItemTipsView(GameObject go) : base(go)
    {

    }

    protected override void InitStatic()
    {
        sprite_bg = mTrans.Find("Sprite_bg").GetComponent<UISprite>();
        sprite_Frame = mTrans.Find("Icon_bg/Sprite_Frame").GetComponent<UISprite>();
        sprite_Icon = mTrans.Find("Icon_bg/Sprite_Icon").GetComponent<UISprite>();
        label_Name = mTrans.Find("Label_Name").GetComponent<UILabel>();
        sprite_mbg = mTrans.Find("Sprite_mbg").GetComponent<UISprite>();
        label_Content = mTrans.Find("Sprite_mbg/Label_Content").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        base.AddEvent();
    }
    private void OnBtnClicked(GameObject source)
    {

    }

    public void SetInfo(string spriteName)
    {
        sprite_Icon.spriteName = spriteName;
    }

    public float getHeight()
    {
        return this.sprite_bg.localSize.y;
    }
    public float getWidth()
    {
        return this.sprite_bg.localSize.x;
    }

    public void SetVO(EquipmentConfig value)
    {
        label_Name.text = value.Name;
        this.label_Content.text = value.Desc.Replace(";", "\n");

        UITool.SetEquipIcon(sprite_Icon, sprite_Frame, value);
    }
}

public class NormalTipView : BaseView
{
    public UISprite sprite_bg;
    public UILabel label_Content;
    public UISprite sprite_mbg;

    public NormalTipView(GameObject go) : base(go)
    {
       
    }

    protected override void InitStatic()
    {
        sprite_bg = mTrans.Find("Sprite_bg").GetComponent<UISprite>();
        sprite_mbg = mTrans.Find("Sprite_mbg").GetComponent<UISprite>();
        label_Content = mTrans.Find("Sprite_mbg/Label_Content").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        base.AddEvent();
    }

    /// <summary>
    /// Setting the text grows the inner background to the label height plus 25, and the outer
    /// background to that plus 25. A 60-high label gives 85 and 110, and getHeight then reports
    /// 110.
    /// </summary>
    public string content
    {
        set
        {
            label_Content.text = value;
            sprite_mbg.height = (int) label_Content.localSize.y + 25;
            sprite_bg.height = (int) sprite_mbg.localSize.y + 25;
        }
    }

    public float getHeight()
    {
        return this.sprite_bg.localSize.y;
    }
    public float getWidth()
    {
        return this.sprite_bg.localSize.x;
    }
}

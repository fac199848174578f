/*
 * Drives a hero card's equipment panel, which has six equipment slots, a Spine hero model, a row
 * of star sprites and a speech bubble. SetVO takes a hero config and fills every slot through
 * CardEquipGrid.SetVO. It also starts an async model load when the model's name does not match the
 * hero, sets the star sprites and splits the hero's quotations. Clicking a slot hands the hero and
 * that slot to the equipment bag view and switches the parent's left tab. Clicking the model plays
 * a random animation and shows a quote for three seconds, so SetVO must run before the model is
 * clicked. The model GameObject's name, "Hero_" plus CardId, records which hero's skeleton is
 * currently loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;


/// <summary>
/// 卡片的装备视图
/// </summary>
public class CardEquipemtView : BaseView
{
    /// <summary>
    /// Must be assigned from outside before any slot is clicked, because OnClickEquipGrid calls
    /// ShowLeftTab on it.
    /// </summary>
    public CardAttributelView partentView;

    /// <summary>
    /// Receives the clicked button's GameObject name; while null, attribute button clicks do
    /// nothing.
    /// </summary>
    public StringDelegate onClickBtn;

	public GameObject Btn_Attribute;
    public UISprite Btn_AttributeSp;
    public GameObject model;
    public SkeletonAnimation modelAnim;
    /// <summary>
    /// Index (0 to 3) of the last click animation; GetRandomValue uses it so the next pick differs.
    /// </summary>
    public int CurrentAniIndex;
    /// <summary>
    /// Holds five sprites, Star0 to Star4, but SetVO only writes indices 1 to 4.
    /// </summary>
    public List<UISprite> star;//4 5 星

	private CardAttributelView.Tab currTab;    
    public UILabel talkLab;//英雄说话
    public GameObject taleObj;//气泡
    /// <summary>
    /// Filled by SetVO and read by OnClickModel.
    /// </summary>
    private string[] heroTalks;

	public CardEquipBagView equipBag;

    private List<CardEquipGrid> equipGridList;
    private HeroConfig cardVO;
    private EquipmentConfig vo;

    /// <summary>
    /// Set on every slot click, even when the slot turns out to be locked.
    /// </summary>
    private CardEquipGrid focusEquipGrid;    //聚焦的装备格子
    /// <summary>
    /// Level quality, possibly raised from 4 to 5 in SetVO; it drives the star sprites.
    /// </summary>
    private int quality;

    public CardEquipemtView(GameObject go) : base(go){ }

	protected override void InitStatic()
	{
        Btn_Attribute = mTrans.Find("Btn/Btn_Attribute").gameObject;
        Btn_AttributeSp = Btn_Attribute.GetComponent<UISprite>();
        model = mTrans.Find("Model").gameObject;
        MouseClickEvent.Get(mTrans.Find("Model/ModelClick").gameObject).onClick = this.OnClickModel;
        modelAnim = model.GetComponent<SkeletonAnimation>();

        star = new List<UISprite>();

        for (int j = 0; j < 5; j++)
        {
            star.Add(mTrans.Find("HeroInfo/Starts/Star" + j).GetComponent<UISprite>());
        }

        taleObj = mTrans.Find("Talk").gameObject;
        taleObj.SetActive(false);
        talkLab = mTrans.Find("Talk/Label").GetComponent<UILabel>();

        //6 个装备格子
        equipGridList = new List<CardEquipGrid>();
        // Slot index i is both the EquipmentType value and the child name suffix "Item"+i, and
        // OnClickEquipGrid parses that suffix back.
        for (int i = 0; i < 6; i++)
        {
            CardEquipGrid grid = new CardEquipGrid(mTrans.Find("EquipGrid/Item" + i.ToString()).gameObject,i);
            grid.type = (EquipmentType)i;
            MouseClickEvent.Get(grid.cachedGO).onClick = this.OnClickEquipGrid;
            equipGridList.Add(grid);
        }

        
        // The bag gets a back reference to this view.
        equipBag = new CardEquipBagView(mTrans.Find("EquipBag").gameObject);
        equipBag.partent = this;
    }

	protected override void AddEvent()
	{
		MouseClickEvent.Get(Btn_Attribute).onClick = this.OnBtnClicked;
	}

	private void OnBtnClicked(GameObject source)
	{
        if(this.onClickBtn != null)
            this.onClickBtn(source.name);
    }
   
    ///点击等价格子
    private void OnClickEquipGrid(GameObject source)
    {
        // Substring(4) drops the "Item" prefix, so "Item3" gives 3 and equipGridList[3]; any other
        // name shape makes int.Parse throw.
        int index = int.Parse(source.name.Substring(4));
        focusEquipGrid = equipGridList[index];
        // A locked slot only shows its unlock tip: the bag is not filled and the tab does not
        // switch.
        if (focusEquipGrid.isLock)
        {
            UITool.ShowFloatMsg(focusEquipGrid.lockTips);
            return;
        }
        equipBag.SetVO(cardVO,focusEquipGrid);
        partentView.ShowLeftTab(CardAttributelView.LeftTab.Equipment);
        NewGuildManager.Instance.removeGuild(cachedGO);
    }

    ///点击模型
    private void OnClickModel(GameObject source)
    {       
        // The new index always differs from the previous one, so two clicks in a row never replay
        // the same animation.
        CurrentAniIndex = GetRandomValue(CurrentAniIndex);
        modelAnim.skeleton.SetSlotsToSetupPose(); //修正动画层MixBlend错误误时T型出现的动画存在
        // Cases 0, 1 and 3 play once and then queue a looping Idle; case 2 loops Walk with no
        // queued return to Idle.
        switch (CurrentAniIndex)
        {
            case 0:
                modelAnim.state.SetAnimation(0, "Attack", false);
                modelAnim.state.AddAnimation(0,"Idle",true,0);
                break;
            case 1:
                modelAnim.state.SetAnimation(0, "Skill", false);
                modelAnim.state.AddAnimation(0, "Idle",true, 0);
                break;
            case 2:
                modelAnim.state.SetAnimation(0, "Walk", true);
                break;
            case 3:
                modelAnim.state.SetAnimation(0, "Win", false);
                modelAnim.state.AddAnimation(0, "Idle", true, 0);
                break;
        }
        
        taleObj.SetActive(true);
        int talkIndex = Random.Range(0, heroTalks.Length - 1);
        talkLab.text = heroTalks[talkIndex];
        LeanTween.delayedCall(3, (hideTalk) => { taleObj.SetActive(false); });

    }
    /// <summary>
    /// 得到一个随机参数,避免重复
    /// </summary>
    /// <returns>The random value.</returns>
    /// <param name="currenIndex">Currentindex.</param>
    private int GetRandomValue(int currenIndex)
    {
        // Range(0,4) yields 0 to 3, one value per switch case; when it equals the current index
        // the method retries recursively, and each try matches with a chance of one in four.
        int index = Random.Range(0,4);
        if( currenIndex == index)
        {
            return GetRandomValue(currenIndex);
        }
        return index;
    }

    private void HeroResLoaded(ResLoader data)
    {
        // Skips a failed load, and skips a result for a hero whose name the model already carries,
        // so the skeleton is not rebuilt twice.
        if (!data.loadError && model.name != "Hero_" + cardVO.CardId)
        { 
            GameObject modelObj;
            // WWW loads use the asset bundle's main asset; other load types give the GameObject
            // directly.
            if (data.resType == ResLoader.RESTYPE.WWW)
            {
				modelObj = (GameObject)data.www.assetBundle.mainAsset;
            }
            else
            {
				modelObj = data.gameObj;
            }
			
            // When HeroManager has no cached SkeletonAnimation, it is looked up on the "Model"
            // child first, so the next line can read its data asset.
            if (modelObj.GetComponent<HeroManager>().MySkeletonAnimation == null)
            {
                modelObj.GetComponent<HeroManager>().MySkeletonAnimation = modelObj.transform.FindChild("Model").GetComponent<SkeletonAnimation>();
            }

            SkeletonDataAsset heroData = modelObj.GetComponent<HeroManager>().MySkeletonAnimation.skeletonDataAsset;
            // Only the skeleton data asset is taken from the loaded object; this view's own
            // SkeletonAnimation then rebuilds through Clear and Reset, and the mixes below are set
            // on the rebuilt state.
            modelAnim.skeletonDataAsset = heroData;
            modelAnim.skeletonDataAsset.Clear();

            modelAnim.Reset();

            // Crossfade times in seconds; for example, Attack fading into Idle blends over 0.5 s.
            modelAnim.state.Data.SetMix("Attack", "Idle", 0.5f);
            modelAnim.state.Data.SetMix("Walk", "Idle", 0.5f);
            modelAnim.state.Data.SetMix("Skill", "Idle", 0.35f);
            modelAnim.state.Data.SetMix("Attack", "Walk", 0.2f);

            modelAnim.state.SetAnimation(0, "Idle", true);
            // This renaming is the marker that SetVO and the check above compare against.
            model.name = "Hero_" + cardVO.CardId;
            model.SetActive(true);

            //4 和 5 sao guan yu 不一样
            var posX = cardVO.CardId == "40125" ? 121f : 190f;
            // Keeps the current y and sets z to 0; card 40125 sits at x 121 and every other card
            // at 190.
            model.transform.localPosition = new Vector3(posX, model.transform.localPosition.y, 0);
        }
    }

	public void SetVO(HeroConfig vo, bool isAtlas = false)
    {
		this.cardVO = vo;

        quality = cardVO.LvData.Quality;

        // Heroes that match Config.GetIsFirstCardName at quality 4 are displayed as quality 5.
        if (Config.GetIsFirstCardName(vo.Name) && quality == 4)
        {
            quality = 5;
        }

        Log.Fenmetro(string.Format("装备栏数: Curr={0}，Max={1}", cardVO.LvData.EquipmentCount, cardVO.LvData.MaxEquipmentCount));
        bool locked;
        for (int i = 0; i < 6; i++)
        {
            EquipmentType type = (EquipmentType)i;
            //判断有没有已装备的in
            EquipmentBag equipBag = null;
            // UseEquipment may be null or lack this slot type, and then the slot gets a null item
            // and shows as empty.
            if (vo.UseEquipment != null && vo.UseEquipment.ContainsKey(type))
            {
                equipBag = vo.UseEquipment[type];
            }

            // With EquipmentCount 4 and MaxEquipmentCount 5, slots 0 to 3 are usable, slot 4 is
            // shown locked and slot 5 is hidden.
            locked = i >= cardVO.LvData.EquipmentCount;
            equipGridList[i].SetVO(locked, equipBag, vo, isAtlas);
            equipGridList[i].Show(i < cardVO.LvData.MaxEquipmentCount);
        }

        if (model.name != "Hero_" + vo.CardId)
        {
            // The model stays hidden until HeroResLoaded activates it.
            model.SetActive(false);
            // The captured id lets the callback drop a result if another hero was set while
            // loading.
            string loadCardId = vo.CardId;
            ResManager.Instance.getHeorRes(vo.CardId, (res) =>
            {
                if (cardVO != null && cardVO.CardId == loadCardId)
                {
                    HeroResLoaded(res);
                }
            });
        } else
        {
            model.SetActive(true);
        }

        //显示星级
        int currentStar = (quality + 1) / 2;
        // Each star spans two quality steps. With quality 4 and MaxQuality 7, currentStar is 2 and
        // maxStar is 4: star 1 is full, star 2 is half (quality even), star 3 is desaturated and
        // star 4 is blank.
        int maxStar = (vo.MaxQuality + 1) / 2;
        for (int i = 1; i < 5; i++)
        {
            if (i < currentStar)
            {
                //第几颗星星是满的
                star[i].spriteName = "star1";
            }
            else if (i == currentStar && quality % 2 == 0)
            {
                star[i].spriteName = "star0";
            }
            else if (i < maxStar)
            {
                star[i].spriteName = "stardesat";
            }
            else
            {
                star[i].spriteName = string.Empty;
            }
        }

        string tempTalks = vo.BaseData.HeroQuotations;
        // Quotes in HeroQuotations are separated by backslashes.
        heroTalks = tempTalks.Split('\\');

    }
   
    #region Class

    /// <summary>
    /// One equipment slot, holding its lock state, its icon sprites, its equipped item and the
    /// unequipped items that could go into it.
    /// </summary>
    public class CardEquipGrid : BaseView
    {
        private UILabel detailLabel;
        private UILabel lockLabel;
        private UISprite iconSprite;
        private UISprite addSprite;
        private UISprite typeSprite;
        private UISprite tipsSprite;
        private UISprite iconBg;
        private Collider collider;
        private int index;   //锁的下标
        /// <summary>
        /// Unlock star text per slot index, with one entry for each of the six slots.
        /// </summary>
        private string[] unLockStar = { "3", "3", "3.5", "4", "3.5", "4" }; //描述 武将几星开启    

        public List<EquipmentBag> canUseList;//能装备的列表
        public EquipmentType type;
        public bool isLock;
        public string lockTips;       //锁的提示语
        public EquipmentBag vo;

        public CardEquipGrid(GameObject go,int index) : base(go)
        {           
            this.index = index;
            canUseList = new List<EquipmentBag>();
            collider = mTrans.collider;
            // Builds the lock label and the float tip from this slot's unlock star text.
            lockLabel.text = unLockStar[index] + "星开启";
            lockTips = "武将" + unLockStar[index] + "星时开启装备栏";
            
        }

        protected override void InitStatic()
        {           
            this.iconSprite = this.mTrans.Find("Icon").GetComponent<UISprite>();
            this.iconBg = this.mTrans.Find("IconBg").GetComponent<UISprite>();
            this.addSprite = this.mTrans.Find("SpriteAdd").GetComponent<UISprite>();
            this.typeSprite = this.mTrans.Find("SpriteType").GetComponent<UISprite>();
            this.tipsSprite = this.mTrans.Find("TipSp").GetComponent<UISprite>();
            this.detailLabel = this.mTrans.Find("Detail").GetComponent<UILabel>();
            this.lockLabel = this.mTrans.Find("Lock").GetComponent<UILabel>();
        }

        public void SetVO(bool isLock, EquipmentBag vo, HeroConfig hero, bool isAtlas = false)
        {
            // Atlas mode disables the collider so the slot cannot be clicked.
            collider.enabled = !isAtlas;
            this.isLock = isLock;
            this.tipsSprite.alpha = 0;

            // Locked and atlas slots both hide the icon and show the type sprite, but only locked
            // slots show the lock label. The early return leaves vo and canUseList at their
            // previous values.
            if (isLock || isAtlas)
            {
                this.iconSprite.alpha = 0;
                this.iconBg.alpha = 0;
                this.addSprite.alpha = 0;
                this.lockLabel.alpha = isLock ? 1 : 0;
                this.typeSprite.alpha = 1f;
                this.detailLabel.alpha = 0;
                return;
            }

            this.vo = vo;

            //只找同类型未装备的装备
            canUseList.Clear();
            // Candidates are the role's items of this slot type that nobody wears (empty UserID)
            // and whose Character is 3 or equals the hero's.
            canUseList.AddRange(UIDataManager.Instance.role.AllEquipment.FindAll(a => a.GetEquipmentConfig().EquipmentType == type && a.UserID == string.Empty && (a.GetEquipmentConfig().Character == 3 || a.GetEquipmentConfig().Character == hero.BaseData.Character)));
            canUseList.Sort(DataSort.SortEquipByQuality);
            if (vo != null)
            {
                // The equipped item goes in after sorting, so index 0 is the worn item whenever
                // one exists.
                canUseList.Insert(0, vo);
            }

            if (vo != null)
            {
                var conf = vo.GetEquipmentConfig();
                UITool.SetEquipIcon(this.iconSprite, this.iconBg, conf);

                this.detailLabel.alpha = 0;
                this.addSprite.alpha = 0;
                this.typeSprite.alpha = 0f;
                this.lockLabel.alpha = 0f;
            }
            else
            {
                this.iconSprite.alpha = 0f;
                this.iconBg.alpha = 0f;
                this.addSprite.alpha = 1f;
                this.typeSprite.alpha = 1;
                // An empty slot shows the detail label only when at least one candidate exists.
                this.detailLabel.alpha = canUseList.Count > 0 ? 1 : 0;
                this.lockLabel.alpha = 0f;
            }
        }
        #endregion
    }
}

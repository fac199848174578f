/*
 * Drives the stage map of the experience panel: it binds ten stage items and their reward boxes
 * under one chapter, unlocks or greys them from the current stage, and moves a bouncing tips
 * marker either to the next stage or to a pending reward box. Named buttons are forwarded by
 * GameObject name through onClickBtn. Item clicks load card info for the chosen stage, and box
 * clicks open, reject or preview a reward. The stage list arrives asynchronously on Show, and
 * items and boxes need it before they can act. setStage takes a zero-based count of cleared
 * stages, while setTips takes a one-based stage.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ExperienceView : BasePanel {
    public StringDelegate onClickBtn;

    private GameObject closeBtn;
    public GameObject Rule;
    public GameObject ruleBtn;
    public GameObject reStartbtn;
    public GameObject ruleCloseBtn;
    public GameObject changeBtn;

    public UILabel experienceNumLab;
    public UILabel experienceMoneyLab;
    public GameObject tips;

    private ExperiencePrizeView experiencePrizeView;
    private ExperienceDetailView experienceDetailView;
    private ExperienceRewardlTipsView experienceRewardlTipsView;

    public List<GameObject> items = new List<GameObject>();

    public List<GameObject> rewardBoxs = new List<GameObject>();
    public List<UILabel> rewardLabs = new List<UILabel>();

    private List<ZhenConfig> data;
    private List<GameObject> mapObjects;

    /// <summary>
    /// Local x,y positions, one per stage in stage order, where setTips places the tips marker over
    /// that stage's reward box; indexed with stage - 1.
    /// </summary>
    private string[] postionArr = new string[]{
                                    "-339.5,95.5",
									"-150.1,199.6",
                                    "41.4,2.8",
                                    "252.9,75.8",
                                    "455.3,90.5",
                                    "687.6,12",
                                    "843,161.3",
                                    "1088.7,208.7",
                                    "1253.5,65.6",
                                    "984,-44.4"};

    /// <summary>
    /// Local x,y positions for the marker that points at the next stage to play; setStageTips
    /// indexes it with the zero-based stage, so stage 0 uses the first entry.
    /// </summary>
    private string[] stagePostionArr = new string[]{
                                    "-233,-14.8",
                                    "-339.5,206",
                                    "-61.4,102.2",
                                    "207.5,2.8",
                                    "350.8,204.3",
                                    "553.5,48.9",
                                    "775.6,110.1",
                                    "953.14,208.7",
                                    "1253.5,190.8",
                                    "1137.2,2"};



    private const int taotalStage = 10;
    private const int mapTotal = 1;//因为关卡数不足1张图

    /// <summary>
    /// While true, a reward tip placed by setTips owns the tips marker and setStageTips leaves it
    /// alone; showRewad clears it once the box is opened.
    /// </summary>
    private bool showRewardtips = false;
    /// <summary>
    /// One-based stage whose reward box is waiting to be opened, or -1 when none is pending.
    /// </summary>
    private int showTipsStage = -1;
    private int onePage = 10;
    /// <summary>
    /// One-based stages whose reward boxes use gold sprites; every other box uses silver.
    /// </summary>
    private int[] numArr = { 3, 6, 10 };
		
	public UIPanel drawPanel;
	public List<GameObject> miwu;
    private Vector3 targetPos;
    private Vector3 targetClipOffset;

    public ExperienceView(GameObject go) : base(go) {
    
    }
    protected override void InitStatic(){
        closeBtn =  mTrans.Find("Btn_Close").gameObject;
        Rule = mTrans.Find("Rule").gameObject;
        reStartbtn = mTrans.Find("Reword/Button_Restart").gameObject;
        ruleBtn = mTrans.Find("Reword/Button_Rule").gameObject;
        ruleCloseBtn = mTrans.Find("Rule/Button_Close").gameObject;
        changeBtn = mTrans.Find("Reword/Button_Change").gameObject;

        experienceMoneyLab = mTrans.Find("Reword/ExperienceCoin/value").GetComponent<UILabel>();
        experienceNumLab = mTrans.Find("Reword/ExperienceNum/value").GetComponent<UILabel>();

        mapObjects = new List<GameObject>();
        Transform clipViewTrans = mTrans.Find("ClipView/Panel");
        drawPanel = clipViewTrans.GetComponent<UIPanel>();
        // The starting panel position and clip offset are captured here so ResetPanelPos can
        // scroll the map back to the start.
        targetPos = drawPanel.cachedTransform.localPosition;
        targetClipOffset = drawPanel.clipOffset;
        tips = clipViewTrans.Find("Tips").gameObject;
        NGUITools.SetActive(tips, false);

        for (int i = 1; i < mapTotal + 1; i++)
        {
            mapObjects.Add(clipViewTrans.Find("Chapter" + i).gameObject);
        }
        for (int i = 0; i < taotalStage; i++) {
            // With onePage at 10 and ten stages, collidIndex is always 1 and itemIndex equals i,
            // so stage i maps to Chapter1/Sections/item{i}, and that item's Sprite0 child is its
            // reward box.
            int collidIndex = i / onePage + 1;
            int itemIndex = i - (collidIndex - 1) * 8;
            items.Add(clipViewTrans.Find("Chapter"+collidIndex+"/Sections/item" + itemIndex).gameObject);
            rewardBoxs.Add(clipViewTrans.Find("Chapter" + collidIndex + "/Sections/item" + itemIndex + "/Sprite0").gameObject);
            MouseClickEvent.Get(clipViewTrans.Find("Chapter" + collidIndex + "/Sections/item" + itemIndex + "/Sprite0").gameObject, 1.0f).onClick = showRewad;
        }

        experiencePrizeView = new ExperiencePrizeView(mTrans.Find("Reward").gameObject);
        experienceDetailView = new ExperienceDetailView(mTrans.Find("Detail").gameObject);
        experienceDetailView.Show(false);
        experienceRewardlTipsView = new ExperienceRewardlTipsView(mTrans.Find("RewardTips").gameObject);
        experienceRewardlTipsView.Show(false);
		
		miwu = new List<GameObject>();
        // Fog overlays Miwu1 and Miwu2; setStage shows at most one of them.
        for (int i = 1; i < 3; i++){
            miwu.Add(clipViewTrans.Find("Miwu/Miwu" + i).gameObject);
        }
    }


    protected override void AddEvent() {
        MouseClickEvent.Get(this.closeBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(this.reStartbtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(this.ruleBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(this.ruleCloseBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(this.changeBtn, 1f).onClick = OnBtnClicked;

        foreach (var item in items)
        {
            MouseClickEvent.Get(item, 1.0f).onClick = OnItemClicked;
        }
    }

    /// <summary>
    /// Forwards only the button's GameObject name, so a listener switches on names such as
    /// Btn_Close; clicks are dropped when nobody has subscribed.
    /// </summary>
    private void OnBtnClicked(GameObject source) {
        if (null != onClickBtn) {
            onClickBtn(source.name);
        }
    }

    private void OnItemClicked(GameObject source)
    {
        // The item's position in items is the zero-based stage and indexes data directly; the
        // server call below uses index + 1.
        int index = items.IndexOf(source);
        if (data == null) {
            Log.Cly("历练当前的敌人为空", string.Empty);
            return;
        }
        // The enemy formation and experience battle mode are recorded on every click, even when
        // the detail view is already open and no request is sent.
        DataSource.CurrentEnemyZhen = data[index];
        GameManager.GAMEMODE = GameManager.GameMODE.EXPERIENCE;
        SceneControl.Instance.battleType = SceneControl.BattleType.Experience;


        // Card info is fetched only while the detail view is hidden; the callback clears the
        // loading overlay, stores the cards and fills in the view.
        if (!experienceDetailView.show) { 
            UITool.ShowLoading(true, true, string.Empty);
            Cmds1.GetLiLianCardsInfo(index + 1, (Dictionary<int, List<LiLianCardInfoConfig>> list) =>
            {
                UITool.ShowLoading(false, true, string.Empty);
                DataSource.LilianCardInfoConfig = list;
                experienceDetailView.setInfo(index + 1);
            }, null);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // The stage list is fetched only once; later Shows reuse data. Until the callback
            // assigns it, item clicks only log and box previews do nothing.
            if (data == null) {
                Cmds1.GetAllLiLianList((List<ZhenConfig> list) =>
                {
                    UITool.ShowLoading(false, true, string.Empty);
                    setData = list;
                }, null);
            }

            // A reward left pending from setTips is opened on showing, because its box matches
            // showTipsStage and so takes the opening branch of showRewad.
            if(showTipsStage != -1)
                showRewad(rewardBoxs[showTipsStage-1]);
        }
    }


    public List<ZhenConfig> setData {
        get {
            return data;
        }
        // Every entry's name and description are overwritten with fixed text; value must be
        // non-null because the loop walks it.
        set{
            data = value;
            //目前临时处理
            foreach (var z in data) {
                z.Name = "历练";
                z.Describest = "历练可以获取更多的历练币哦";
            }
        }
    }

    int curStage;

    public void setStage(int stage) {
        curStage = stage;
        setStageTips(stage);
        // Number of chapter maps to reveal. For example, stage 4 gives 5 / 10 + 1 = 1, so only
        // Chapter1 is active; with mapTotal at 1 the loop checks just that map.
        int r = (stage + 1) / onePage + 1;
        for (int i = 0; i < mapTotal; i++)
        {
            mapObjects[i].SetActive(i + 1 <= r);
        }
       for(int i=0;i<taotalStage;i++){
            // Stages up to and including the current one are clickable and white, and later ones
            // are grey with their colliders off; stage 3 unlocks items 0 to 3.
            if (i < stage + 1) {
                items[i].GetComponent<BoxCollider>().enabled = true;
                items[i].GetComponent<UISprite>().color = Color.white;
            }
            else { 
                items[i].GetComponent<BoxCollider>().enabled = false;
                items[i].GetComponent<UISprite>().color = Color.gray;
            }
        }
		
		foreach(var mi in miwu){
            mi.SetActive(false);
        }
		// Fog shows Miwu1 for stages 0 to 2 and Miwu2 for stages 3 to 5; from stage 6 on both stay
		// hidden.
		if(stage < 3){
        	miwu[0].SetActive(true);
		}
		else if(stage >= 3 && stage< 6){
			miwu[1].SetActive(true);
		}
        setBoxtakeStation(stage);
    }

    public void showRule(bool value)
    {
        NGUITools.SetActive(Rule, value);
    }

    public void setExperienceCoin(int value)
    {
        experienceMoneyLab.text = value.ToString();
    }
    public void setExperienceNum(int value)
    {
        experienceNumLab.text = value.ToString();
    }

    /// <summary>
    /// 设置及时奖励位置
    /// </summary>
    /// <param name="stage"></param>
    public void setTips(int stage)
    {
        // Setting this flag first makes later setStageTips calls, including the one in setStage,
        // skip moving the marker away from the reward box.
        showRewardtips = true;
        NGUITools.SetActive(tips, true);
        string[] postions = postionArr[stage - 1].Split(',');
        Vector3 tipsPos = new Vector3(float.Parse(postions[0]), float.Parse(postions[1]));
        tips.transform.localPosition = tipsPos;
        // The tween drops the marker from 30 units above the target onto it.
        tips.GetComponent<TweenPosition>().from = new Vector3(tipsPos.x, tipsPos.y + 30, 0);
        tips.GetComponent<TweenPosition>().to = new Vector3(tipsPos.x, tipsPos.y, 0);
        // Stage 3 is in numArr, so setTips(3) puts gold2 on the third box; stage 4 would get
        // silver2.
        rewardBoxs[stage - 1].GetComponent<UISprite>().spriteName =((IList<int>)numArr).Contains(stage) ? "1_0004_gold2" : "1_0005_silver2";
        showTipsStage = stage;
    }

    public void setStageTips(int stage) {
        if (showRewardtips) {
            return;
        }
        // A stage equal to the array length means all ten are cleared, so there is no next stage
        // to point at and the marker keeps its last state.
        if (stage == stagePostionArr.Length)
        {
            return;//不用进行显示
        }
        NGUITools.SetActive(tips, true);
        Log.Cly( "stage:" + stage, string.Empty);
        // Here stage must be between 0 and 9 to index stagePostionArr.
        string[] postions = stagePostionArr[stage].Split(',');
        Vector3 tipsPos = new Vector3(float.Parse(postions[0]), float.Parse(postions[1]));
        tips.transform.localPosition = tipsPos;
        tips.GetComponent<TweenPosition>().from = new Vector3(tipsPos.x, tipsPos.y + 30, 0);
        tips.GetComponent<TweenPosition>().to = new Vector3(tipsPos.x, tipsPos.y, 0);
    }
    
    public void ResetPanelPos()
    {
        drawPanel.cachedTransform.localPosition = targetPos;
        drawPanel.clipOffset = targetClipOffset;
    }


    /// <summary>
    /// 通过stage设置宝箱领取状态
    /// </summary>
    /// <param name="stage"></param>
    private void setBoxtakeStation(int stage)
    {
        Log.Cly(stage, string.Empty);
        int len = rewardBoxs.Count;
        for (int i = 0; i < len; i++)
        {
            // Boxes before the current stage count as taken. For example, stage 4 gives taken
            // sprites to boxes 1 to 4: gold3 for box 3 and silver3 for the rest.
            if (i < stage)
            {
                //领取了奖励
                rewardBoxs[i].GetComponent<UISprite>().spriteName = ((IList<int>)numArr).Contains(i + 1) ? "1_0002_gold3" : "1_0003_silver3";
            }
            else
            {
                rewardBoxs[i].GetComponent<UISprite>().spriteName = ((IList<int>)numArr).Contains(i + 1) ? "1_0001_gold1" : "1_0000_silver1";
            }
        }

        // A pending reward box keeps its ready sprite even if the loop above marked it taken.
        if (showTipsStage != -1)
        {
            rewardBoxs[showTipsStage - 1].GetComponent<UISprite>().spriteName = ((IList<int>)numArr).Contains(showTipsStage) ? "1_0004_gold2" : "1_0005_silver2";
        }
    }

    private void showRewad(GameObject source)
    {
        int index = rewardBoxs.IndexOf(source);
        // Clicking the pending box plays its opening animation and clears the reward tip. The flag
        // is reset before setStageTips so that call is not skipped and the marker returns to the
        // next stage.
        if (showTipsStage == index + 1)
        {
            source.GetComponent<BoxMoveAnimator>().startRatoion();
            showRewardtips = false;
            NGUITools.SetActive(tips, false);
            showTipsStage = -1;
            setStageTips(curStage);
        }
        else {
            // Boxes of stages already cleared only show a floating message. Other boxes preview
            // the stage's reward from data once it has loaded and covers that index.
            if (curStage > index)
            {
                UITool.ShowFloatMsg("已经领取", 2f);
            }
            else
            {
                if (null != setData)
                {
                    if (index < setData.Count)
                    {
                        experienceRewardlTipsView.showTips(setData[index]);
                    }
                }
            }
        }
    }


}

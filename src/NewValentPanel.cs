/*
 * Drives a talent upgrade panel. It finds its child nodes once, then shows the current, next and
 * following talent levels with their costs and stat bonuses, and lets the player pay for the next
 * level. A click on the animation node runs onClickShow, which takes a snapshot of the current
 * stat totals and, if the role can pay, requests the upgrade; the reply plays a Spine animation.
 * When the animation ends, xx starts ten light tweens. When the left light finishes, setOnfinish
 * turns on the effect nodes and calls showInfo, which counts each stat label up from the snapshot
 * to the new total. The sp and cion costs that onClickShow checks are written only by showInfo, so
 * showInfo must run before the first upgrade click.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewValentPanel : BasePanel {
	//按钮
	public GameObject closeBtn; 
	public GameObject getThePathLab;
	//委托
	public StringDelegate onClickBtn; 
    /// <summary>
    /// Config of the role's current talent level. showInfo sets it only when the level is above 0,
    /// and onClickShow takes its stat snapshot only while it is non-null.
    /// </summary>
    public TalentConfig talentConfig;
    /// <summary>
    /// Config for the level after the current one. Its SP and Coin are the cost shown in
    /// neededTalent and neededgold and copied into sp and cion.
    /// </summary>
    public TalentConfig onTalentConfig;
    /// <summary>
    /// Config two levels above the current one; only its Name is used, in labelNum3.
    /// </summary>
    public TalentConfig NextTalentConfig;
	/// <summary>
	/// labelNum1 to labelNum3 name the current, next and following levels. labelNum1 is blank at
	/// level 0.
	/// </summary>
	public UILabel labelNum1;
	public UILabel labelNum2;
	public UILabel labelNum3;
	/// <summary>
	/// Each H/C pair is switched by alpha. At level 0 spriteH1 shows; otherwise spriteC1 shows.
	/// showInfo always leaves spriteH3 shown and spriteC3 hidden.
	/// </summary>
	public UISprite spriteH1;
	public UISprite spriteC1;
	public GameObject spriteH2;
	public UISprite spriteC2;
	public UISprite spriteH3;
	public UISprite spriteC3;
	//label
	public UILabel currentTalent;
	public UILabel attack;
    public UILabel defense;
    public UILabel attackNum;
    public UILabel defenseNum;
	public UILabel neededTalent;
	public UILabel neededgold;
    /// <summary>
    /// Node holding the skeleton used by animation2. It is turned on when the upgrade reply arrives
    /// and off again by xx when the "go" animation ends.
    /// </summary>
    private GameObject animation1;
    private SkeletonAnimation animation2;

	private GameObject spriteAnimation;
    /// <summary>
    /// valentEffect is shown from the upgrade reply until the next click. valentEffect1 to
    /// valentEffect11 are turned on by setOnfinish, and within this class only InitStatic turns
    /// them off.
    /// </summary>
    private GameObject valentEffect;
    private GameObject valentEffect1;
    private GameObject valentEffect2;
    private GameObject valentEffect3;
    private GameObject valentEffect4;
    private GameObject valentEffect5;
    private GameObject valentEffect6;
    private GameObject valentEffect7;
    private GameObject valentEffect8;
    private GameObject valentEffect9;
    private GameObject valentEffect10;
    private GameObject valentEffect11;
    /// <summary>
    /// Ten light sprites. xx raises every one to full alpha and setOnfinish drops every one back to
    /// 0.
    /// </summary>
    UISprite lightRight;        
    UISprite lightLeft;          
    UISprite lightOne;          
    UISprite lightTwo;           
    UISprite lightFhree;         
    UISprite lightFour;          
    UISprite lightFive;          
    UISprite lightSix;           
    UISprite lightSeven;         
    UISprite lightEnght;
    /// <summary>
    /// Position tweens on the same ten nodes as the light sprites. xx enables and rewinds all of
    /// them.
    /// </summary>
    TweenPosition lightRight1;
    TweenPosition lightLeft1;
    TweenPosition lightOne1;
    TweenPosition lightTwo1;
    TweenPosition lightFhree1;
    TweenPosition lightFour1;
    TweenPosition lightFive1;
    TweenPosition lightSix1;
    TweenPosition lightSeven1;
    TweenPosition lightEnght1;
    /// <summary>
    /// When 1, the next showInfo writes the stat totals straight into the labels with no count-up.
    /// showInfo sets it back to 0 at its end, so only that one call skips the animation.
    /// </summary>
    public int Variable = 0;
    /// <summary>
    /// Shown only while the next level's _id parses to 1, and hidden otherwise.
    /// </summary>
    public GameObject xinshou;
    private bool isLoading = false;
    RoleInfo roleInfo;
    /// <summary>
    /// labList holds Label_1 to Label_8 at indexes 0 to 7, in this order: attack, life, crit,
    /// defense, dodge, hit, method, antiknock. labShowList holds the matching "+gain" labels in the
    /// same order.
    /// </summary>
    private List<UILabel> labList;
    private List<UILabel> labShowList;
    AddEffectConfig addEffectConfig;
    /// <summary>
    /// Stat totals in the same order as labList. onClickShow copies them before an upgrade;
    /// showInfo uses them as the count-up start and then stores the new totals in them.
    /// </summary>
    double setNum1,setNum2,setNum3,setNum4,setNum5,setNum6,setNum7,setNum8;
    /// <summary>
    /// sp and cion hold the SP and coin cost of the next level, copied from onTalentConfig at the
    /// end of showInfo.
    /// </summary>
    int sp;
    int cion;
    int cueTime;
    /// <summary>
    /// Last shown gain per stat, in the same order as labList, each taken from the integer parts of
    /// the new and old totals.
    /// </summary>
    public int vauleNum = 0;
    public int vauleNum1 = 0;
    public int vauleNum2 = 0;
    public int vauleNum3 = 0;
    public int vauleNum4 = 0;
    public int vauleNum5 = 0;
    public int vauleNum6 = 0;
    public int vauleNum7 = 0;

	//构造
	public NewValentPanel (GameObject go) : base (go) { 
    }

	//初始化，取得一些节点
	protected override void InitStatic () {
        //按钮
		closeBtn=mTrans.Find ("Sprite_Bg/Btn_Close").gameObject;
        getThePathLab = mTrans.Find("Sprite_Bg/getThePath").gameObject;
		//Tween
		lightRight = mTrans.Find("lightRight").GetComponent<UISprite>();
		lightLeft = mTrans.Find("lightLeft").GetComponent<UISprite>();
		lightOne = mTrans.Find("lightOne").GetComponent<UISprite>();
		lightTwo = mTrans.Find("lightTwo").GetComponent<UISprite>();
		lightFhree = mTrans.Find("lightFhree").GetComponent<UISprite>();
		lightFour = mTrans.Find("lightFour").GetComponent<UISprite>();
		lightFive = mTrans.Find("lightFive").GetComponent<UISprite>();
		lightSix = mTrans.Find("lightSix").GetComponent<UISprite>();
		lightSeven = mTrans.Find("lightSeven").GetComponent<UISprite>();
		lightEnght = mTrans.Find("lightEnght").GetComponent<UISprite>();
		lightRight1 = mTrans.Find("lightRight").GetComponent<TweenPosition>();
		lightLeft1 = mTrans.Find("lightLeft").GetComponent<TweenPosition>();
		lightOne1 = mTrans.Find("lightOne").GetComponent<TweenPosition>();
		lightTwo1 = mTrans.Find("lightTwo").GetComponent<TweenPosition>();
		lightFhree1 = mTrans.Find("lightFhree").GetComponent<TweenPosition>();
		lightFour1 = mTrans.Find("lightFour").GetComponent<TweenPosition>();
		lightFive1 = mTrans.Find("lightFive").GetComponent<TweenPosition>();
		lightSix1 = mTrans.Find("lightSix").GetComponent<TweenPosition>();
		lightSeven1 = mTrans.Find("lightSeven").GetComponent<TweenPosition>();
		lightEnght1 = mTrans.Find("lightEnght").GetComponent<TweenPosition>();
		// Only the left and right lights are hidden here; the other eight keep their authored
		// alpha until setOnfinish sets it to 0.
		lightRight.alpha=0;
		lightLeft.alpha=0;
		labelNum1 = mTrans.Find("Sprite_Bg/containerPoint/LabelNum1").GetComponent<UILabel>();
		labelNum2 = mTrans.Find("Sprite_Bg/containerPoint/LabelNum2").GetComponent<UILabel>();
		labelNum3 = mTrans.Find("Sprite_Bg/containerPoint/LabelNum3").GetComponent<UILabel>();
		spriteH1 = mTrans.Find("Sprite_Bg/containerPoint/SpriteH1").GetComponent<UISprite>();
		spriteC1 = mTrans.Find("Sprite_Bg/containerPoint/SpriteC1").GetComponent<UISprite>();
		// Starting layout matches the level-0 look that showInfo would set: first-slot placeholder
		// shown, third-slot placeholder hidden.
		spriteH1.alpha=1;
		spriteC1.alpha=0;
		spriteH2 = mTrans.Find("Sprite_Bg/containerPoint/SpriteH2").gameObject;
		spriteC2 = mTrans.Find("Sprite_Bg/containerPoint/SpriteC2").GetComponent<UISprite>();
		spriteC2.alpha=0;
		spriteH3 = mTrans.Find("Sprite_Bg/containerPoint/SpriteH3").GetComponent<UISprite>();
		spriteC3 = mTrans.Find("Sprite_Bg/containerPoint/SpriteC3").GetComponent<UISprite>();
		spriteH3.alpha=0;
		spriteC3.alpha=1;
		currentTalent = mTrans.Find("Sprite_Bg/currentTalent").GetComponent<UILabel>();
		attack = mTrans.Find("Sprite_Bg/container/attack").GetComponent<UILabel>();
		defense = mTrans.Find("Sprite_Bg/container/defense").GetComponent<UILabel>();
	    attackNum = mTrans.Find("Sprite_Bg/container/attack/attackNum").GetComponent<UILabel>();
	    defenseNum = mTrans.Find("Sprite_Bg/container/defense/defenseNum").GetComponent<UILabel>();
		neededTalent =	mTrans.Find("Sprite_Bg/containerNum/Sprite_valent/neededTalent").GetComponent<UILabel>();
		neededgold =	mTrans.Find("Sprite_Bg/containerNum/Sprite_gold/neededgold").GetComponent<UILabel>();
	    animation1 = mTrans.Find("New1SkeletonAnimation").gameObject;
        animation2 = mTrans.Find("New1SkeletonAnimation").GetComponent<SkeletonAnimation>();
		spriteAnimation = mTrans.Find ("SpriteAnimation").gameObject;
        valentEffect = mTrans.Find("ValentEffect").gameObject;
        // All twelve effect nodes start inactive; none is shown until an upgrade succeeds.
        NGUITools.SetActive(valentEffect,false);
        valentEffect1 = mTrans.Find("ValentEffect1").gameObject;
        NGUITools.SetActive(valentEffect1, false);
        valentEffect2 = mTrans.Find("ValentEffect2").gameObject;
        NGUITools.SetActive(valentEffect2, false);
        valentEffect3 = mTrans.Find("ValentEffect3").gameObject;
        NGUITools.SetActive(valentEffect3, false);
        valentEffect4 = mTrans.Find("ValentEffect4").gameObject;
        NGUITools.SetActive(valentEffect4, false);
        valentEffect5 = mTrans.Find("ValentEffect5").gameObject;
        NGUITools.SetActive(valentEffect5, false);
        valentEffect6 = mTrans.Find("ValentEffect6").gameObject;
        NGUITools.SetActive(valentEffect6, false);
        valentEffect7 = mTrans.Find("ValentEffect7").gameObject;
        NGUITools.SetActive(valentEffect7, false);
        valentEffect8 = mTrans.Find("ValentEffect8").gameObject;
        NGUITools.SetActive(valentEffect8, false);
        valentEffect9 = mTrans.Find("ValentEffect9").gameObject;
        NGUITools.SetActive(valentEffect9, false);
        valentEffect10 = mTrans.Find("ValentEffect10").gameObject;
        NGUITools.SetActive(valentEffect10, false);
        valentEffect11 = mTrans.Find("ValentEffect11").gameObject;
        NGUITools.SetActive(valentEffect11, false);
		neededgold = mTrans.Find("Sprite_Bg/containerNum/Sprite_gold/neededgold").GetComponent<UILabel>();
		labList = new List<UILabel>();
		// a runs 1 to 8, so Label_1 to Label_8 land at indexes 0 to 7. showInfo writes every index
		// up to 7, so all eight nodes must exist.
		for (int a=1; a<9; a++) {
			labList.Add(mTrans.Find("Sprite_Bg/Label_"+a).GetComponent<UILabel>());
		}
		labShowList = new List<UILabel>();
		// b-1 maps node number 1 to 8 onto list index 0 to 7. Every gain label starts blank.
		for (int b=1; b<9; b++) {
			labShowList.Add(mTrans.Find("Sprite_Bg/LabelShow_"+b).GetComponent<UILabel>());
			labShowList[b-1].text = string.Empty;
		}

        // Cached here, but onClickShow and showInfo both read it again, so they work from the
        // latest role data.
        roleInfo = UIDataManager.Instance.role.RoleInfo;
        xinshou = mTrans.Find("xinshou").gameObject;
        NGUITools.SetActive(xinshou,false);
	}

    /// <summary>
    /// Spine calls this on completion of the "go" animation; its parameters are not read. It hides
    /// the skeleton, shows all ten lights, and rewinds and enables their tweens. Only the left
    /// light's tween gets SetOnFinished, so setOnfinish runs once, when that tween ends.
    /// </summary>
    private void xx(Spine.AnimationState state, int trackIndex, int loopCount)//升级动画，调用动画结束执行的方法
    { 
        NGUITools.SetActive(animation1, false);
        lightRight.alpha = 1;        
        lightLeft.alpha = 1;          
        lightOne.alpha = 1;          
        lightTwo.alpha = 1;         
        lightFhree.alpha= 1;         
        lightFour.alpha = 1;          
        lightFive.alpha = 1;          
        lightSix.alpha = 1;           
        lightSeven.alpha = 1;         
        lightEnght.alpha = 1;
        lightRight1.enabled = true;        
        lightLeft1.enabled = true;          
        lightOne1.enabled = true;          
        lightTwo1.enabled = true;         
        lightFhree1.enabled= true;         
        lightFour1.enabled = true;          
        lightFive1.enabled = true;          
        lightSix1.enabled = true;           
        lightSeven1.enabled = true;         
        lightEnght1.enabled = true;
        lightRight1.ResetToBeginning();
        lightLeft1.ResetToBeginning();
        lightOne1.ResetToBeginning();
        lightTwo1.ResetToBeginning();
        lightFhree1.ResetToBeginning();
        lightFour1.ResetToBeginning();
        lightFive1.ResetToBeginning();
        lightSix1.ResetToBeginning();
        lightSeven1.ResetToBeginning();
        lightEnght1.ResetToBeginning();
        lightLeft1.SetOnFinished(this.setOnfinish);
    }

	//添加监听
	protected override void AddEvent () {
        // Both the close node and the path node go through OnBtnClicked, so the delegate tells
        // them apart only by node name.
        MouseClickEvent.Get(closeBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(getThePathLab, 1f).onClick = OnBtnClicked;
		MouseClickEvent.Get (spriteAnimation, 1f).onClick = this.OnClickBtn;		
		MouseClickEvent.Get (spriteAnimation, 1f).setTime = 4f;
	}

	/// <summary>
	/// Only the node's name leaves the panel; the owner of onClickBtn decides what each name does.
	/// </summary>
	private void OnBtnClicked (GameObject source) {
		if (null != onClickBtn) {
	        onClickBtn (source.name);
	    }
	}
 
	//传递点击事件
  	private void OnClickBtn (GameObject source) {
		// Only the node named "SpriteAnimation" triggers an action; any other name does nothing.
		switch (source.name) {
		case "SpriteAnimation":
			onClickShow();
			break;
		} 
	}

	public void onClickShow(){
        // Hides the last upgrade's flash so that a successful reply can turn it on again.
        NGUITools.SetActive(valentEffect, false);
        roleInfo = UIDataManager.Instance.role.RoleInfo;
        // Totals at the level held before this upgrade; they become the start of showInfo's
        // count-up.
        addEffectConfig = UIDataManager.Instance.GetTalentsAllAddEffect(UIDataManager.Instance.role.RoleInfo.TalentLevel);
        // With a current config, the snapshot is the present totals; for example, attack 120 gives
        // setNum1 = 120 and the later count starts at 120. Without one, every start is 0.
        if (talentConfig != null)
        {
            setNum1 = addEffectConfig.AddAttack;
            setNum2 = addEffectConfig.AddLife;
            setNum3 = addEffectConfig.AddCrit;
            setNum4 = addEffectConfig.AddDefense;
            setNum5 = addEffectConfig.AddDodge;
            setNum6 = addEffectConfig.AddHit;
            setNum7 = addEffectConfig.AddMethod;
            setNum8 = addEffectConfig.AddAntiknock;
        }
        else {
            setNum1 = 0;
            setNum2 = 0;
            setNum3 = 0;
            setNum4 = 0;
            setNum5 = 0;
            setNum6 = 0;
            setNum7 = 0;
            setNum8 = 0;
        }
        // Both SP and coin must cover the cost stored by the last showInfo. For example, SP 50
        // against sp 60 fails and shows the resources-lacking message, and no request is sent.
        if (roleInfo.SP >= sp && roleInfo.Coin >= cion)
        {
            // Requests the level one above the role's current TalentLevel. The lambda runs with
            // the returned reward, and null is passed as the third argument.
            Cmds1.TalentUpgrade(UIDataManager.Instance.role.RoleInfo.TalentLevel + 1
                , (RewardConfig data) =>
                {
                    UIDataManager.Instance.AddRewardData(data, false, true);
                    NGUITools.SetActive(this.valentEffect, true);
                    NGUITools.SetActive(this.animation1, true);
                    // xx is added to Complete before "go" starts on track 0 without looping, so
                    // the light step begins as soon as that single play ends.
                    animation2.state.Complete += xx;
                    animation2.state.SetAnimation(0, "go", false);
                    UITool.ShowFloatMsg("成功激活天赋",2);
                    // Replaces every bag entry, by index, with a hero rebuilt from HeroToSimlep
                    // through GetHeroConfigFromSimple(true, 0).
                    for (int i = 0; i < UIDataManager.Instance.Bag.Count; i++)
                    {
                        var configSimple = UIDataManager.Instance.Bag[i].HeroToSimlep();
                        UIDataManager.Instance.Bag[i] = configSimple.GetHeroConfigFromSimple(true, 0);
                    }
                }, null);
        }
        else{
            UITool.ShowFloatMsg("升级所需资源不足",2);
        }
	}

    /// <summary>
    /// Runs once the left light's tween ends. It hides all ten lights, turns on the eleven effect
    /// nodes, and then refreshes every label through showInfo.
    /// </summary>
    private void setOnfinish() { 
		lightRight.alpha = 0;        
        lightLeft.alpha = 0;          
        lightOne.alpha = 0;         
        lightTwo.alpha = 0;        
        lightFhree.alpha= 0;         
        lightFour.alpha = 0;          
        lightFive.alpha = 0;          
        lightSix.alpha = 0;           
        lightSeven.alpha = 0;         
        lightEnght.alpha = 0;
        NGUITools.SetActive(valentEffect1, true);
        NGUITools.SetActive(valentEffect2, true);
        NGUITools.SetActive(valentEffect3, true);
        NGUITools.SetActive(valentEffect4, true);
        NGUITools.SetActive(valentEffect5, true);
        NGUITools.SetActive(valentEffect6, true);
        NGUITools.SetActive(valentEffect7, true);
        NGUITools.SetActive(valentEffect8, true);
        NGUITools.SetActive(valentEffect9, true);
        NGUITools.SetActive(valentEffect10, true);
        NGUITools.SetActive(valentEffect11, true);
        this.showInfo();
    } 

	public void showInfo()
	{
        // Reloads the role and its stat totals at its present level, which after an upgrade is the
        // new level.
        roleInfo = UIDataManager.Instance.role.RoleInfo;
        addEffectConfig = UIDataManager.Instance.GetTalentsAllAddEffect(UIDataManager.Instance.role.RoleInfo.TalentLevel);
        // At level 0 no current-level config is looked up and talentConfig keeps its previous
        // value.
        if (UIDataManager.Instance.role.RoleInfo.TalentLevel != 0)
        {
            talentConfig = DataReader.talentConfigDic[UIDataManager.Instance.role.RoleInfo.TalentLevel.ToString()];
        }

        // Configs are keyed by level number as a string. Level+1 and level+2 are looked up on
        // every call, so the table needs entries two levels past the role's level.
        onTalentConfig = DataReader.talentConfigDic[(UIDataManager.Instance.role.RoleInfo.TalentLevel + 1).ToString()];
        if (int.Parse(onTalentConfig._id) == 1){
            NGUITools.SetActive(xinshou, true);
        }
        else{
            NGUITools.SetActive(xinshou, false);
        }
        NextTalentConfig = DataReader.talentConfigDic[(UIDataManager.Instance.role.RoleInfo.TalentLevel + 2).ToString()];
        currentTalent.text = roleInfo.SP.ToString();
        if (roleInfo.TalentLevel == 0)
        {
            labelNum1.text = string.Empty;
            spriteH1.alpha = 1;
            spriteC1.alpha = 0;
        }
        else
        {
            labelNum1.text = talentConfig.Name;
            spriteH1.alpha = 0;
            spriteC1.alpha = 1;
        }
        labelNum2.text = onTalentConfig.Name;

        // There are only two display slots. Index 0 fills attack and attackNum, and every later
        // index fills defense and defenseNum, so a third entry overwrites the second. With a
        // single entry, the second slot keeps its old text.
        for (int i = 0; i < onTalentConfig.EffectAddList.Count; i++)
        {
            var temp = onTalentConfig.EffectAddList[i].AddEffect;
            var temp1 = onTalentConfig.EffectAddList[i].Value;
            if (i == 0) {
                // Maps the AddEffect name to a caption. An unlisted name leaves the caption
                // unchanged, but the "+value" number is still written.
                if(temp.ToString() == "AddAttack"){attack.text = "攻击:";}
                else if (temp.ToString() == "AddLife"){attack.text = "生命:";}
                else if (temp.ToString() == "AddMethod"){attack.text = "法强:";}
                else if (temp.ToString() == "AddDefense"){attack.text = "防御:";}
                else if (temp.ToString() == "AddDodge"){attack.text = "闪避:";}
                else if (temp.ToString() == "AddCrit"){attack.text = "暴击:";}
                else if (temp.ToString() == "AddHit"){attack.text = "命中:";}
                else if (temp.ToString() == "AddAntiknock"){attack.text = "抗暴:";}
                attackNum.text = "+" + temp1.ToString();
            }
            else{
                if (temp.ToString() == "AddAttack") { defense.text = "攻击:"; }
                else if (temp.ToString() == "AddLife") { defense.text = "生命:"; }
                else if (temp.ToString() == "AddMethod") { defense.text = "法强:"; }
                else if (temp.ToString() == "AddDefense") { defense.text = "防御:"; }
                else if (temp.ToString() == "AddDodge") { defense.text = "闪避:"; }
                else if (temp.ToString() == "AddCrit") { defense.text = "暴击:"; }
                else if (temp.ToString() == "AddHit") { defense.text = "命中:"; }
                else if (temp.ToString() == "AddAntiknock") { defense.text = "抗暴:"; }
                defenseNum.text = "+" + temp1.ToString();
            }
        }

        // Cost of the next level, each written after a leading colon.
        neededTalent.text = ":"+ onTalentConfig.SP.ToString();
        neededgold.text = ":" + onTalentConfig.Coin.ToString();
        // Each of the eight stat blocks follows this pattern. At level 0, or with a zero total,
        // the label shows 0. With Variable 1 it shows the total directly. Otherwise it shows the
        // gain and counts the label up.
        if (UIDataManager.Instance.role.RoleInfo.TalentLevel != 0 && addEffectConfig.AddAttack != 0)
        {
            if (Variable == 1)
            {
                labList[0].text = "攻击:" + addEffectConfig.AddAttack;
            }
            else
            {
                // Gain uses integer parts: setNum1 120.7 and a total of 150.2 give 150 - 120 = 30,
                // shown as "+30".
                vauleNum = (int)(addEffectConfig.AddAttack) - (int)setNum1;
                labShowList[0].text = "+" + vauleNum.ToString();
                // Over 1 second LeanTween feeds the lambda floats from the old total to the new
                // one. Each value is truncated to an int, so 120 to 150 shows 120, 121, and so on,
                // ending at 150.
                LeanTween.value(cachedGO, (float x) =>
                {
                    int b = (int)x;
                    labList[0].text = "攻击:" + b;
                }, (float)((int)setNum1), (float)(addEffectConfig.AddAttack), 1f).onComplete = MoveComplete;
                // Stores the new total so that the next snapshot or count-up starts from it.
                setNum1 = (float)(addEffectConfig.AddAttack);
            }
        }
        else
        {
            labList[0].text = "攻击:0";
        }
        // Same pattern as attack, using the life total, setNum2, index 1 and vauleNum1.
        if (UIDataManager.Instance.role.RoleInfo.TalentLevel != 0 && addEffectConfig.AddLife != 0)
        {
            if (Variable == 1)
            {
                labList[1].text = "生命:" + addEffectConfig.AddLife;
            }
            else
            {
                vauleNum1 = (int)(addEffectConfig.AddLife) - (int)setNum2;
                labShowList[1].text = "+" + vauleNum1.ToString();
                LeanTween.value(cachedGO, (float x) =>
                {
                    int c = (int)x;
                    labList[1].text = "生命:" + c;
                }, (float)((int)setNum2), (float)(addEffectConfig.AddLife), 1f).onComplete = MoveComplete;
                setNum2 = (float)(addEffectConfig.AddLife);
            }
        }
        else
        {
            labList[1].text = "生命:0";
        }
        if (UIDataManager.Instance.role.RoleInfo.TalentLevel != 0 && addEffectConfig.AddCrit != 0)
        {
            if (Variable == 1)
            {
                labList[2].text = "暴击:" + addEffectConfig.AddCrit;
            }
            else
            {
                vauleNum2 = (int)(addEffectConfig.AddCrit) - (int)setNum3;
                labShowList[2].text = "+" + vauleNum2.ToString();
                LeanTween.value(cachedGO, (float x) =>
                {
                    int d = (int)x;
                    labList[2].text = "暴击:" + d;
                }, (float)((int)setNum3), (float)(addEffectConfig.AddCrit), 1f).onComplete = MoveComplete;
                setNum3 = (float)(addEffectConfig.AddCrit);
            }
        }
        else
        {
            labList[2].text = "暴击:0";
        }
        if (UIDataManager.Instance.role.RoleInfo.TalentLevel != 0 && addEffectConfig.AddDefense != 0)
        {
            if (Variable == 1)
            {
                labList[3].text = "防御:" + addEffectConfig.AddDefense;
            }
            else
            {
                vauleNum3 = (int)(addEffectConfig.AddDefense) - (int)setNum4;
                labShowList[3].text = "+" + vauleNum3.ToString();
                LeanTween.value(cachedGO, (float x) =>
                {
                    int e = (int)x;
                    labList[3].text = "防御:" + e;
                }, (float)((int)setNum4), (float)(addEffectConfig.AddDefense), 1f).onComplete = MoveComplete;
                setNum4 = (float)(addEffectConfig.AddDefense);
            }
        }
        else
        {
            labList[3].text = "防御:0";
        }
        if (UIDataManager.Instance.role.RoleInfo.TalentLevel != 0 && addEffectConfig.AddDodge != 0)
        {
            if (Variable == 1)
            {
                labList[4].text = "闪避:" + addEffectConfig.AddDodge;
            }
            else
            {
                vauleNum4 = (int)(addEffectConfig.AddDodge) - (int)setNum5;
                labShowList[4].text = "+" + vauleNum4.ToString();
                LeanTween.value(cachedGO, (float x) =>
                {
                    int f = (int)x;
                    labList[4].text = "闪避:" + f;
                }, (float)((int)setNum5), (float)(addEffectConfig.AddDodge), 1f).onComplete = MoveComplete;
                setNum5 = (float)(addEffectConfig.AddDodge);
            }
        }
        else
        {
            labList[4].text = "闪避:0";
        }
        if (UIDataManager.Instance.role.RoleInfo.TalentLevel != 0 && addEffectConfig.AddHit != 0)
        {
            if (Variable == 1)
            {
                labList[5].text = "命中:" + addEffectConfig.AddHit;
            }
            else
            {
                vauleNum5 = (int)(addEffectConfig.AddHit) - (int)setNum6;
                labShowList[5].text = "+" + vauleNum5.ToString();
                LeanTween.value(cachedGO, (float x) =>
                {
                    int g = (int)x;
                    labList[5].text = "命中:" + g;
                }, (float)((int)setNum6), (float)(addEffectConfig.AddHit), 1f).onComplete = MoveComplete;
                setNum6 = (float)(addEffectConfig.AddHit);
            }
        }
        else
        {
            labList[5].text = "命中:0";
        }
        if (UIDataManager.Instance.role.RoleInfo.TalentLevel != 0 && addEffectConfig.AddMethod != 0)
        {
            if (Variable == 1)
            {
                labList[6].text = "法强:" + addEffectConfig.AddMethod;
            }
            else
            {
                vauleNum6 = (int)(addEffectConfig.AddMethod) - (int)setNum7;
                labShowList[6].text = "+" + vauleNum6.ToString();
                LeanTween.value(cachedGO, (float x) =>
                {
                    int h = (int)x;
                    labList[6].text = "法强:" + h;
                }, (float)((int)setNum7), (float)(addEffectConfig.AddMethod), 1f).onComplete = MoveComplete;
                setNum7 = (float)(addEffectConfig.AddMethod);
            }
        }
        else
        {
            labList[6].text = "法强:0";
        }
        // Same pattern for the last stat, using setNum8, index 7 and vauleNum7.
        if (UIDataManager.Instance.role.RoleInfo.TalentLevel != 0 && addEffectConfig.AddAntiknock != 0)
        {
            if (Variable == 1)
            {
                labList[7].text = "抗暴:" + addEffectConfig.AddAntiknock;
            }
            else
            {
                vauleNum7 = (int)(addEffectConfig.AddAntiknock) - (int)setNum8;
                labShowList[7].text = "+" + vauleNum7.ToString();
                LeanTween.value(cachedGO, (float x) =>
                {
                    int c = (int)x;
                    labList[7].text = "抗暴:" + c;
                }, (float)((int)setNum8), (float)(addEffectConfig.AddAntiknock), 1f).onComplete = MoveComplete;
                setNum8 = (float)(addEffectConfig.AddAntiknock);
            }
        }
        else
        {
            labList[7].text = "抗暴:0";
        }


        // Cost that the next onClickShow compares against the role's SP and Coin.
        sp = onTalentConfig.SP;
        cion = onTalentConfig.Coin;
        // Third slot always names the level two above the current one, with its placeholder sprite
        // shown.
        labelNum3.text = NextTalentConfig.Name;
        spriteH3.alpha = 1;
        spriteC3.alpha = 0;
        // Resets Variable so that later refreshes animate their counts again.
        Variable = 0;
	}

    // 加载数据后的排序，升序
    public int SortCount(TalentConfig a, TalentConfig b) {
        if (a != null && b != null) {
            if (a.SP < b.SP) {
                return -1;
            }
            else if (a.SP > b.SP) {
                return 1;
            }
        } 
        return 0;
    }

    /// <summary>
    /// Every count-up tween in showInfo uses this as its completion handler. All of them run for
    /// the same 1 second, so the first one to end clears all eight gain labels just as the counts
    /// reach their totals.
    /// </summary>
    private void MoveComplete()
    {
        labShowList[0].text = string.Empty;
        labShowList[1].text = string.Empty;
        labShowList[2].text = string.Empty;
        labShowList[3].text = string.Empty;
        labShowList[4].text = string.Empty;
        labShowList[5].text = string.Empty;
        labShowList[6].text = string.Empty;
        labShowList[7].text = string.Empty;
    }
}

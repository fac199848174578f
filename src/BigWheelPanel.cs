/*
 * Drives the lucky-wheel screen: twelve prize slots are filled from the turntable configuration,
 * and one or five spins are paid from the player's luck value. The pointer is then spun to land on
 * the prize the server returns. A spin click checks the balance, asks the server for results,
 * deducts the cost locally, records the rewards, redraws the slots and starts the rotation.
 * showBool blocks further spins until the rotation's finish callback re-enables them. After each
 * spin, and when the panel is shown, the recent winners list is fetched and drawn as at most
 * maxCount color-marked lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// 大转盘
/// </summary>
public class BigWheelPanel : BasePanel
{
    
    /// <summary>
    /// Receives the name of the clicked close button; the two spin buttons are handled inside the
    /// panel.
    /// </summary>
    public StringDelegate onClickBtn;

    public GameObject closeBtn;
    GameObject oneBtn;
    GameObject fiveBtn;
    /// <summary>
    /// 指针
    /// </summary>
    GameObject pointer;
    /// <summary>
    /// 中奖者
    /// </summary>
    UILabel winersLab;
    /// <summary>
    /// 活动时间
    /// </summary>
    UILabel labelTime;
    UILabel oneLab;
    UILabel fiveLab;
    UIScrollBar scrollBar;
    /// <summary>
    /// 幸运值
    /// </summary>
    UILabel luckyNum;

    /// <summary>
    /// prizes, biaoZhis, labNum, spriteBg and tip are parallel lists of twelve slot widgets filled
    /// by InitStatic, where index i matches entry i of the turntable list.
    /// </summary>
    List<UISprite> prizes;
    /// <summary>
    /// 小标志
    /// </summary>
    List<UISprite> biaoZhis;
    /// <summary>
    /// 标志数字
    /// </summary>
    List<UILabel> labNum;
    /// <summary>
    /// 背景框
    /// </summary>
    List<UISprite> spriteBg;
    /// <summary>
    /// 添加TIP的
    /// </summary>
    List<GameObject> tip;
    /// <summary>
    /// 记录接收到的数据
    /// </summary>
    private List<RewardConfig> dateSo;
    /// <summary>
    /// 记录最近的中奖记录
    /// </summary>
    private List<string> winsStrArr = new List<string>();
    /// <summary>
    /// 限制中奖者数量
    /// </summary>
    private int maxCount = 10;

    MyRotation myRotation;
    FragmentConfig fragmentConfig;
    RewardForShow reward;
    public HeroConfig heroConfig;

    public string showTips;

    private bool showBool = true;

    #region 移动脚本
    /// <summary>
    /// 当前角度
    /// </summary>
    private float curAngel;
    /// <summary>
    /// 目标角度
    /// </summary>
    private float aimAngle;
    /// <summary>
    /// 标记移动结束
    /// </summary>
    private bool isEndMove;
    /// <summary>
    /// 移动的速度
    /// </summary>
    private float Speed = 0.1f;
    #endregion

    public BigWheelPanel(GameObject go) : base(go)
    {
        
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        oneBtn=mTrans.Find("Sprite_Bg/Button_One").gameObject;
        fiveBtn = mTrans.Find("Sprite_Bg/Button_Five").gameObject;
        pointer = mTrans.Find("Sprite_Bg/Pointer").gameObject;
        myRotation = pointer.GetComponent<MyRotation>();
        // Ties the end of every pointer tween to refreshing the winners list and re-enabling the
        // spin buttons.
        myRotation.onFinished = RotaionEnd;
        winersLab = mTrans.Find("Sprite_Bg/panel/Label").GetComponent<UILabel>();
        oneLab = mTrans.Find("Sprite_Bg/Sprite1/SpriteOne/Label").GetComponent<UILabel>();
        fiveLab = mTrans.Find("Sprite_Bg/Sprite1/SpriteFive/Label").GetComponent<UILabel>();
        luckyNum = mTrans.Find("Sprite_Bg/LuckyNum").GetComponent<UILabel>();
        labelTime = mTrans.Find("Sprite_Bg/LabelTime").GetComponent<UILabel>();
        scrollBar = mTrans.Find("Sprite_Bg/ScrollBar").GetComponent<UIScrollBar>();

        prizes = new List<UISprite>();
        biaoZhis = new List<UISprite>();
        labNum = new List<UILabel>();
        spriteBg = new List<UISprite>();
        tip = new List<GameObject>();
        // Runs i from 1 to 12 because the child objects are numbered from 1, so list index is i -
        // 1.
        for (int i = 1; i < 13; i++)
        {
            prizes.Add(mTrans.Find("Sprite_Bg/Item/Icon" + i).GetComponent<UISprite>());
            biaoZhis.Add(mTrans.Find("Sprite_Bg/Item/Sprite" + i).GetComponent<UISprite>());
            labNum.Add(mTrans.Find("Sprite_Bg/Item/Label" + i).GetComponent<UILabel>());
            spriteBg.Add(mTrans.Find("Sprite_Bg/Item/sprriteBg" + i).GetComponent<UISprite>());
            tip.Add(mTrans.Find("Sprite_Bg/Item/Icon" + i).gameObject);
        }
        
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(oneBtn).onClick = OnClicked;
        MouseClickEvent.Get(fiveBtn).onClick = OnClicked;
        
    }

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    void OnClicked(GameObject source)
    {

        switch (source.name)
        {
            case "Button_One":
                // While the pointer is still turning, a click only shows a wait message.
                if (showBool)
                {
                    setBtnOnClocked(1);
                    
                }
                else
                {
                    UITool.ShowFloatMsg("转盘正在运转,请稍后....");
                }
                break;
            case "Button_Five":
                if (showBool)
                {
                    setBtnOnClocked(5);
                    
                }
                else
                {
                    UITool.ShowFloatMsg("转盘正在运转,请稍后....");
                }
                break;
        }
    }

    private void setBtnOnClocked(int num)
    {
        // The luck value (ConsumeDiamond) must cover Price times the spin count; with Price 20,
        // five spins need at least 100.
        if (UIDataManager.Instance.role.RoleInfo.ConsumeDiamond < DataReader.tTurntableBacks.Price * num)
        {
            UITool.ShowFloatMsg("幸运值不足\n消费元宝可获得更多幸运值");
            return;
        }
        UITool.ShowLoading(true, true);
        Cmds1.HandleGetTurntableResult(num, handleResult => 
        {
            
            UITool.ShowLoading(false, true);
            int oldNum = UIDataManager.Instance.role.RoleInfo.ConsumeDiamond;
            // The cost is subtracted from the client's stored value, so the shown luck value
            // becomes the old value minus Price * num, e.g. 300 - 20 * 5 = 200.
            UIDataManager.Instance.role.RoleInfo.ConsumeDiamond = oldNum - DataReader.tTurntableBacks.Price * num;
            int consume = UIDataManager.Instance.role.RoleInfo.ConsumeDiamond;
            luckyNum.text = "幸运值:" + consume;
            foreach (RewardConfig rc in handleResult)
            {
                // Each returned reward is added to the player's stored reward data before the
                // wheel is redrawn.
                UIDataManager.Instance.AddRewardData(rc);
            }
            dateSo = new List<RewardConfig>();
            // Results are sorted by Time ascending, so dateSo[0], the earliest result, decides
            // where the pointer stops.
            dateSo = handleResult.OrderBy(s => s.Time).ToList();
            initView();
            // Finds the slot whose configured Name equals that result's Win5Str; FindIndex gives
            // -1 when no slot matches.
            int num1 = DataReader.tTurntableBacks.TurntableList.FindIndex(a => a.Name == dateSo[0].Win5Str);
            // Each of the 12 slots spans 30 degrees, and 10 degrees plus 3 per step of num1 % 4
            // are taken off inside the slot. For num1 = 5: -150 - 10 - 3 = -163. For no match
            // (-1), C#'s -1 % 4 = -1 gives 30 - 10 + 3 = 23.
            float angles = -num1 * 30 - 10 - num1 % 4 * 3;
            playRotaion(angles);
            showBool = false;
            
        },null);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // Each time the panel appears, the slots are redrawn, the call counter advances and
            // the winners list is requested.
            initView();
            checkedGet();
            showGainRewadMenbers();
        }
    }

    /// <summary>
    /// 添加获奖者
    /// </summary>
    /// <param name="roleName">中奖的姓名</param>
    /// <param name="value">中奖的值</param>
    private void addTxt(string roleName, string value)
    {
        string str;
        // The local player's own name gets its own tint; the bracketed hex codes and [-] are NGUI
        // label color markup.
        if (UIDataManager.Instance.role.Nick == roleName)
        {
            str = "[3399ff]" + roleName + "[-][fff3b5]抽奖得到[-][64ff00]" + value + "[-]";
        }
        else
        {
            str = roleName + "[fff3b5]抽奖得到[-][64ff00]" + value + "[-]";
        }
        
        winsStrArr.Add(str);
        // Keeps a sliding window of the latest maxCount (10) lines: adding an 11th drops the
        // oldest.
        if (winsStrArr.Count > maxCount)
        {
            winsStrArr.RemoveAt(0);
        }
        string roleTxt = string.Empty;
        foreach (var i in winsStrArr)
        {
            roleTxt = roleTxt + i +"\n";
        }
        scrollBar.value = 1.0f;
        winersLab.text = roleTxt;
    }
    /// <summary>
    /// 初始化基本数据
    /// </summary>
    private void initView()
    {
        luckyNum.text = "幸运值:" + UIDataManager.Instance.role.RoleInfo.ConsumeDiamond.ToString();
        // Price labels show the cost of one spin and of five spins, e.g. Price 20 shows 20 and
        // 100.
        if (DataReader.tTurntableBacks != null)
        {
            oneLab.text = DataReader.tTurntableBacks.Price.ToString();
            fiveLab.text = (DataReader.tTurntableBacks.Price * 5).ToString();
        }
        if (DataReader.tTurntableBacks != null && DataReader.tTurntableBacks.TurntableList!=null)
        {
            // Config entry i is drawn into slot i, so the slot lists hold widgets for at most
            // twelve entries.
            for (int i = 0,num = DataReader.tTurntableBacks.TurntableList.Count; i < num; i++)
            {
                TurntableConfig config = DataReader.tTurntableBacks.TurntableList[i];
                // The time label is rewritten on every pass, so the last entry's OpenTime and
                // EndTime are the ones left showing.
                labelTime.text = "剩余时间:[ff00ff]" + config.OpenTime + "[-]-[ff00ff]" + config.EndTime + "[-]";
                // IsShow picks the frame sprite: 0 gives kuang1, 1 gives kuang2.
                int num1 = config.IsShow + 1;
                spriteBg[i].spriteName = "kuang" + num1;
                UISprite sprit = prizes[i];
                // The reward string is parsed into per-kind collections; each case reads the first
                // key and value of the one matching its style.
                reward = UIDataManager.Instance.GetRewardFromString(config.ItemDesc);
                switch (config.style)
                {
                    case 1://卡牌
                        string name;
                        int num2;
                        // A card key holds the card name and quality split by an ASCII or
                        // full-width comma; empty parts are dropped, so namesq[0] is the name and
                        // namesq[1] the quality.
                        string[] namesq = reward.CardDic.Keys.ToList()[0].Split(new string[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries);
                        biaoZhis[i].alpha = 0;
                        name = namesq[0];
                        int quality = Convert.ToInt32(namesq[1]);
                        num2 = reward.CardDic.Values.ToList()[0];
                        heroConfig = UIDataManager.Instance.GetHeroBaseConfigByName(name, quality);
                        if (heroConfig != null)
                        {
                            // Tip and icon are set only when a hero config is found; the count
                            // label is written either way.
                            TipsManger.Instance.RegisterTips(tip[i], heroConfig, new Vector3(0, 0), TipsManger.Layer.NORMAL);
                            UITool.SetCardIcon(prizes[i], null, heroConfig.Name, quality);
                        }
                        labNum[i].text = "x" + num2;
                        break;
                    case 2://碎片
                        // biaoZhis is the small corner mark: hidden for most kinds and shown with
                        // the fragment icon for card and equipment fragments.
                        biaoZhis[i].alpha = 1;
                        biaoZhis[i].spriteName = "suipian_icon";
                        name = reward.FragDic.Keys.ToList()[0];
                        num2 = reward.FragDic.Values.ToList()[0];
                        fragmentConfig = UIDataManager.Instance.GetFragmentConfigByName(name);
                        // A fragment's icon comes from the card it belongs to, looked up through
                        // the fragment's CardsName.
                        CardsConfig card = fragmentConfig != null ? UIDataManager.Instance.GetHeroBaseConfigByName(fragmentConfig.CardsName) : null;
                        if (fragmentConfig != null)
                        {
                            TipsManger.Instance.RegisterTips(tip[i], fragmentConfig, new Vector3(0, 0), TipsManger.Layer.NORMAL);
                            HeroConfig heroBaseConfig = card.CardsToSimple().GetHeroConfigFromSimple();
                            // Icon quality comes from the card's level data at the fragment's
                            // quality, not from the reward string.
                            heroBaseConfig.LvData = card.GetLvDataByQuality(fragmentConfig.Quality);
                            UITool.SetCardIcon(prizes[i], null, card, heroBaseConfig.LvData.Quality);
                        }
                        labNum[i].text = "x" + num2.ToString();
                        break;
                    case 3://灵石
                        biaoZhis[i].alpha = 0;
                        name = reward.ZhuLingStoneList.Keys.ToList()[0];
                        num2 = reward.ZhuLingStoneList.Values.ToList()[0];
                        ZhuLingStoneConfig zhuLing = UIDataManager.Instance.GetZhuLingConfig(name);
                        if (zhuLing != null)
                        {
                            TipsManger.Instance.RegisterTips(tip[i], zhuLing, new Vector3(0, 0), TipsManger.Layer.NORMAL);
                            UITool.SetZhuLingStoneIcon(prizes[i], null, zhuLing._id);
                        }
                        labNum[i].text = "x" + num2.ToString();
                        break;
                    case 4://装备碎片
                        biaoZhis[i].alpha = 1;
                        biaoZhis[i].spriteName = "suipian_icon";
                        name = reward.EquipFragDic.Keys.ToList()[0];
                        num2 = reward.EquipFragDic.Values.ToList()[0];
                        EquipmentConfig equipConfig = DataReader.GetEquipByName(name);
                        if (equipConfig != null)
                        {
                            TipsManger.Instance.RegisterTips(tip[i], equipConfig, new Vector3(0, 0), TipsManger.Layer.NORMAL);
                            UITool.SetCardIcon(prizes[i],equipConfig.Name);
                        }
                        labNum[i].text = "x" + num2.ToString();
                        break;
                    //体力
                    case 5:
                        biaoZhis[i].alpha = 0;
                        // Resource kinds use a fixed item icon and take their amount from the
                        // matching reward field instead of a keyed collection.
                        UITool.SetItemIcon(sprit,"tili");
                        labNum[i].text = "x" + reward.Fatigue.ToString();
                        break;
                    //声名
                    case 6:
                        biaoZhis[i].alpha = 0;
                        UITool.SetItemIcon(sprit, "shengdian");
                        labNum[i].text = "x" + reward.WinCount.ToString();
                        break;
                    //历练币
                    case 7:
                        biaoZhis[i].alpha = 0;
                        UITool.SetItemIcon(sprit, "lilianbi");
                        labNum[i].text = "x" + reward.LiLian.ToString();
                        break;
                    //元宝
                    case 8:
                        biaoZhis[i].alpha = 0;
                        UITool.SetItemIcon(sprit, "gold");
                        labNum[i].text = "x" + reward.Diamond.ToString();
                        break;
                    //铜钱
                    case 9:
                        biaoZhis[i].alpha = 0;
                        UITool.SetItemIcon(sprit, "coin1");
                        labNum[i].text = "x" + reward.Coin.ToString();                     
                        break;
                    case 11:
                        biaoZhis[i].alpha = 0;
                        UITool.SetItemIcon(sprit, "C401444");
                        labNum[i].text = "x1";
                        break;
                    case 10:
                        biaoZhis[i].alpha = 0;
                        name = reward.EquipDic.Keys.ToList()[0];
                        num2 = reward.EquipDic.Values.ToList()[0];

                        EquipmentConfig equip = DataReader.GetEquipByName(name);
                        if (equip != null )
                        {
                            TipsManger.Instance.RegisterTips(tip[i], equip, new Vector3(0, 0), TipsManger.Layer.NORMAL);
                            UITool.SetCardIcon(prizes[i], equip.Name);
                        }
                        labNum[i].text = "x" + num2;
                        break;
                    case 12:
                        biaoZhis[i].alpha = 0;
                        UITool.SetItemIcon(sprit, "frdpoint");
                        labNum[i].text = "x" + reward.Point.ToString();
                        break;
                }
                
            }
        }
    }

    private void playRotaion(float angle)
    {
        // The target is the slot angle minus seven full turns. Because z is interpolated linearly,
        // the pointer makes seven extra revolutions over 6 seconds; -163 becomes -2683.
        myRotation.to = new Vector3(0, 0, angle - 360 * 7);
        myRotation.duration = 6f;
        myRotation.ResetAddPlay();
    }

    private void RotaionEnd()
    {
        // Runs when the pointer tween finishes: refreshes the winners list and allows spinning
        // again.
        showGainRewadMenbers();
        showBool = true;
    }

    /// <summary>
    /// Steps a LeanTween rotation of the pointer in 180-degree chunks, with aimAngle as the degrees
    /// still to go. Larger remainders get shorter durations, e.g. 0.2 s for 900 and 1.2 s for 200,
    /// so the pointer slows near the end.
    /// </summary>
    private void moveOnComplete()
    {
        if (isEndMove)
        {
            showGainRewadMenbers();
            showBool = true;
            return;
        }
        // With under 180 degrees left, the last tween subtracts the remainder from curAngel and
        // sets the end flag. The completion after that refreshes winners and unlocks spinning.
        if (aimAngle < 180)
        {
            isEndMove = true;
            curAngel -= aimAngle;
            Speed = 1.5f;
        }
        else if (180 <= aimAngle && aimAngle < 270)
        {
            curAngel += 180;
            aimAngle -= 180;
            Speed = 1.2f;
        }
        else if (270 <= aimAngle && aimAngle < 360 * 1.5f)
        {
            curAngel += 180;
            aimAngle -= 180;
            Speed = 0.8f;
        }
        else if (360 * 1.5f <= aimAngle && aimAngle < 360 * 2)
        {
            curAngel += 180;
            aimAngle -= 180;
            Speed = 0.6f;
        }
        else
        {
            curAngel += 180;
            aimAngle -= 180;
            Speed = 0.2f;
        }
        LeanTween.rotateZ(pointer, curAngel, Speed).onComplete = moveOnComplete;
        //如果是360度 转回0度
        if (curAngel == 360)
        {
            curAngel = 0;
        }
    }

    /// <summary>
    /// 获得幸运转盘获奖的用户列表
    /// </summary>
    private void showGainRewadMenbers()
    {
        Cmds1.HandleGetTurntableUserList(turntableUserList => 
        {

            // A null list clears the label. Otherwise the window is emptied and refilled from the
            // server's list in order, keeping its last ten entries.
            if (turntableUserList == null)
            {
                winersLab.text = string.Empty;
                return;
            }
            winsStrArr.Clear();
            foreach (var u in turntableUserList)
            {
                addTxt(u.RoleName, u.TurntableName);
            }
            
           
        },null);
    }
    
    /// <summary>
    /// 调用次数计数
    /// </summary>
    private int cueTime = 0;
    /// <summary>
    /// 计数满10次后请求一次获奖列表
    /// </summary>
    private void checkedGet()
    {
        // Counts calls: the request is made on every eleventh call, after cueTime has climbed from
        // 0 to 10, and then the count restarts.
        if (cueTime != 10)
        {
            cueTime++;
            return;
        }
        cueTime = 0;
        showGainRewadMenbers();
    }
}

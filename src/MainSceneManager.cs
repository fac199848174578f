/*
 * Drives the main scene's building buttons, their news badges and the unlock guide markers. A
 * static HasNews table keyed by badge index outlives scene instances. SetHasNews writes it and, by
 * index range, pushes the badge to this scene's Sprites, the main menu or the main UI. Awake reads
 * it back to restore badges when a new instance starts, and fills Btns in the same order as
 * Sprites, so a click's list position is the badge index OnClickBtn switches on. InitStart and
 * SetNewGuide show guide markers for features whose LimitDic value is 1, and CloseAllTips turns
 * every such value into 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using AssemblyCSharp;

public class MainSceneManager : MonoBehaviour {
    /// <summary>
    /// Badge state keyed by badge index. It is static so it can be set before an instance exists
    /// and survive scene reloads; Awake copies it onto the sprites.
    /// </summary>
    public static Dictionary<int, bool> HasNews = new Dictionary<int, bool>();

    /// <summary>
    /// Camera moved by MoveCamera and ReplaceCamera; InitStart records its starting local position
    /// in posBegin.
    /// </summary>
    public GameObject MainSenceCamera;

    public DragRotationObject Map;
    /// <summary>
    /// Entries 0 and 1 are hidden when buttons 0 and 1 are clicked.
    /// </summary>
    public GameObject[] GuideList;
    public UILabel[] GuidelistLabels;
    /// <summary>
    /// One badge sprite per button; index i is also the button index, because Awake builds Btns[i]
    /// from Sprites[i]'s parent.
    /// </summary>
    public UISprite[] Sprites;
    /// <summary>
    /// Marker slots used here: 0 Jjc, 1 Floor, 2 LimitStage, 3 Talent, 4 Sociaty, 5 LiLian.
    /// </summary>
    public GameObject[] newGuideList;
    public LimitIdEum LimitIdEum;
    /// <summary>
    /// Position ReplaceCamera glides back to.
    /// </summary>
    public Vector3 posBegin;
    public Vector3 posEnd;
    public static MainSceneManager Instance;
    /// <summary>
    /// Clickable objects in Sprites order; OnClickBtn relies on IndexOf into this list.
    /// </summary>
    private List<GameObject> Btns;
    private string tips;
    private int limitConfig;
    public GameObject Effect;

    public static Dictionary<LimitIdEum,int> GuideDictionary = new Dictionary<LimitIdEum, int>();

    /// <summary>
    /// Stores the badge, then routes it by index range: 1–10 go to this scene's Sprites (3 also
    /// sets the challenge view's record tip), 11–15 go to MainMenuMediator at index - 11, 16–19 go
    /// to MainUIMediator at index - 16, and 20 goes to Sprites[12]. Index 0 and values above 20 are
    /// only stored. Example: SetHasNews(13) calls MainMenuMediator.ShowNewsTips(2, true).
    /// </summary>
    public static void SetHasNews(int index, bool isHas = true) {
        if (HasNews.ContainsKey(index) == false) {
            HasNews.Add(index, false);
        }
        HasNews[index] = isHas;
        if (index > 0 && index <= 10) {
            // With no main scene loaded the badge is only stored, and Awake applies it later.
            if (Instance != null) {
                Instance.Sprites[index].alpha = isHas ? 1 : 0;
            }
            if (index == 3 && ChallengeMediator.Instance != null && ChallengeMediator.Instance.view != null) {
                ChallengeMediator.Instance.view.setRecordTips = isHas ? 1 : 0;
            }
        } else if (index >= 11 && index <= 15) {
            if (MainMenuMediator.Instance != null) {
                MainMenuMediator.Instance.ShowNewsTips(index - 11, isHas);
            }
        } else if (index >= 16 && index <= 19) {
            if (MainUIMediator.Instance != null) {
                // Nothing is shown without a role. Index 19 also needs GoToEnemy to be present in
                // LimitDic. HasNews has already been updated in either case.
                if (UIDataManager.Instance.role==null || (index==19 && UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.GoToEnemy)==false)) {
                    return;
                }
                MainUIMediator.Instance.ShowNewsTips(index - 16, isHas);
            }
        } else if (index == 20) {
            if (Instance != null) {
                // Badge 20 uses the sprite at 20 - 8 = 12, so Sprites must hold at least 13
                // entries.
                Instance.Sprites[index - 8].alpha = isHas ? 1 : 0;
            }
        }
    }
    /// <summary>
    /// Shows a feature's marker only when its LimitDic value is exactly 1. Values such as 2,
    /// written by CloseAllTips, do nothing. StrongeEnemy forwards the stored value to the main UI
    /// instead of using a marker slot.
    /// </summary>
    public static void SetNewGuide(LimitIdEum type, int isOpen) {
        // Dereferences UIDataManager.Instance.role directly, so a role must already be loaded.
        if (Instance != null&& UIDataManager.Instance.role.LimitDic.ContainsKey(type) && UIDataManager.Instance.role.LimitDic[type] == 1) {
            switch (type) {
                case LimitIdEum.Jjc:
                    Instance.newGuideList[0].SetActive(true);
                    break;
                case LimitIdEum.Floor:
                    Instance.newGuideList[1].SetActive(true);
                    break;
                case LimitIdEum.LimitStage:
                    Instance.newGuideList[2].SetActive(true);
                    break;
                case LimitIdEum.StrongeEnemy:
                        MainUIMediator.Instance.ShowNewGuide(type, UIDataManager.Instance.role.LimitDic[type]);
                    break;
                case LimitIdEum.Helper:
                    break;
                case LimitIdEum.DailyTask:
                    break;
                case LimitIdEum.Friend:
                    break;
                case LimitIdEum.GoToEnemy:
                    break;
                case LimitIdEum.Talent:
                    Instance.newGuideList[3].SetActive(true);
                    break;

                case LimitIdEum.Sociaty:
                    break;
                case LimitIdEum.LiLian:
                    Instance.newGuideList[5].SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Waits 1 s, glides the camera to pos1 over 1.5 s, then ReplaceCamera glides it back to
    /// posBegin over another 1.5 s, about 4 s in all.
    /// </summary>
    public void MoveCamera(Vector3 pos1) {
        Debug.Log("原来的镜头位置是" + MainSenceCamera.transform.localPosition);
        LeanTween.moveLocal(MainSenceCamera, pos1, 1.5f).setOnComplete(this.ReplaceCamera).setDelay(1f);
    }

    public void ReplaceCamera() {

        Debug.Log("原来的镜头位置是" + MainSenceCamera.transform.localPosition);
        LeanTween.moveLocal(MainSenceCamera, posBegin, 1.5f);
    }

    /// <summary>
    /// Rotates about Z only. Callers pass fixed angles per feature, for example -58 for Jjc and -60
    /// for Floor.
    /// </summary>
    public void RotateMap(float rotationZ) {
        Map.RotationTo(new Vector3(0,0,rotationZ), null);
    }

    /// <summary>
    /// Registers this object as Instance and builds Btns so that Btns[i] is the clickable object
    /// for Sprites[i]. Buttons 1, 3, 5 and 6 use the child named Icon under the badge's parent; the
    /// others use the parent itself. Every button gets OnClickBtn.
    /// </summary>
    void Awake() {
        tips = "Tips:完成任务能获得大量经验";
        Instance = this;
        Btns = new List<GameObject>();
        for (int i = 0; i < Sprites.Length; i++) {
            // Restores badges that SetHasNews recorded while no instance existed.
            Sprites[i].alpha = HasNews.ContainsKey(i) && HasNews[i] ? 1 : 0;
            if (i == 3 || i == 6 || i == 1 || i == 5) {
                Btns.Add((Sprites[i].transform.parent.Find("Icon")).gameObject);
            } else {
                Btns.Add((Sprites[i].transform.parent).gameObject);
            }
            MouseClickEvent.Get(Btns[i]).onClick = OnClickBtn;
        }
    }


    /// <summary>
    /// Saves the camera start position first, even when there is no role. Then, for each LimitDic
    /// entry at 1, it hides an open level view, clears registered displays, shows the feature's
    /// marker, rotates the map and stops SceneControl from reopening the last view. When several
    /// features are at 1, the last one in dictionary order sets the final map angle.
    /// </summary>
    public void InitStart() {
        posBegin = MainSenceCamera.transform.localPosition;
        if (UIDataManager.Instance.role==null) {
            return;
        }
        foreach (var item in UIDataManager.Instance.role.LimitDic.Keys) {
            switch (item) {
                case LimitIdEum.Jjc:
                    if (UIDataManager.Instance.role.LimitDic[LimitIdEum.Jjc] == 1) {
                        if (BattleMediator.Instance.isOpen) {
                            BattleMediator.Instance.view.levelView.Show(false);
                        }
                        Log.Cly("LimitIdEum.Jjc..........","");
                        Instance.newGuideList[0].SetActive(true);
                        UIManager.Instance.UnRegisterAllDisplay(false);
                        Instance.RotateMap(-58f);
                        SceneControl.Instance.openLastView = false;
                    }
                    
                    break;
                case LimitIdEum.Floor:
                    if (UIDataManager.Instance.role.LimitDic[LimitIdEum.Floor] == 1) {
                        if (BattleMediator.Instance.isOpen) {
                            BattleMediator.Instance.view.levelView.Show(false);
                        }
                        UIManager.Instance.UnRegisterAllDisplay(false);
                        Instance.newGuideList[1].SetActive(true);
                        Instance.RotateMap(-60);
                        SceneControl.Instance.openLastView = false;
                    }
                    break;
                case LimitIdEum.LiLian:
                    if (UIDataManager.Instance.role.LimitDic[LimitIdEum.LiLian] == 1) {
                        if (BattleMediator.Instance.isOpen) {
                            BattleMediator.Instance.view.levelView.Show(false);
                        }
                        UIManager.Instance.UnRegisterAllDisplay(false);
                        Instance.newGuideList[5].SetActive(true);
                        Instance.RotateMap(-20);
                        SceneControl.Instance.openLastView = false;
                    }
                    break;
                case LimitIdEum.LimitStage:
                    if (UIDataManager.Instance.role.LimitDic[LimitIdEum.LimitStage] == 1) {
                        if (BattleMediator.Instance.isOpen) {
                            BattleMediator.Instance.view.levelView.Show(false);
                        }
                        UIManager.Instance.UnRegisterAllDisplay(false);
                        Instance.newGuideList[2].SetActive(true);
                        Instance.RotateMap(-32);
                        SceneControl.Instance.openLastView = false;
                    }
                    break;
                case LimitIdEum.StrongeEnemy:
                    // StrongeEnemy is not gated on 1; its value is passed on, and the main UI
                    // shows or hides its badge from that value.
                    MainUIMediator.Instance.ShowNewGuide(LimitIdEum.StrongeEnemy,UIDataManager.Instance.role.LimitDic[LimitIdEum.StrongeEnemy]);
                    break;
                case LimitIdEum.Helper:
                    break;
                case LimitIdEum.DailyTask:
                    break;
                case LimitIdEum.Friend:
                    break;
                case LimitIdEum.GoToEnemy:
                    break;
                case LimitIdEum.Talent:
                    if (UIDataManager.Instance.role.LimitDic[LimitIdEum.Talent] == 1) {
                        if (BattleMediator.Instance.isOpen) {
                            BattleMediator.Instance.view.levelView.Show(false);
                        }
                        Instance.newGuideList[3].SetActive(true);
                        UIManager.Instance.UnRegisterAllDisplay(false);
                        Instance.RotateMap(-62);
                        SceneControl.Instance.openLastView = false;
                    }
                    break;

                case LimitIdEum.Sociaty:
                    if (UIDataManager.Instance.role.LimitDic[LimitIdEum.Sociaty] == 1) {
                        if (BattleMediator.Instance.isOpen) {
                            BattleMediator.Instance.view.levelView.Show(false);
                        }
                        Instance.newGuideList[4].SetActive(true);
                        UIManager.Instance.UnRegisterAllDisplay(false);
                        Instance.RotateMap(-3);
                        SceneControl.Instance.openLastView = false;
                    }
                    break;
                default:
                    break;
            }
        }
        // Runs OpenEffect at once and then every 15 s. This only happens when a role exists, and
        // InvokeRepeating finds the method by its exact name.
        InvokeRepeating("OpenEffect", 0, 15);

    }

    /// <summary>
    /// Clears only indexes currently marked true. It writes Sprites directly, so it only suits
    /// button badges 0 to Sprites.Length - 1.
    /// </summary>
    public void RemoveNewsTips(int index) {
        if (HasNews.ContainsKey(index) && HasNews[index]) {
            HasNews[index] = false;
            Sprites[index].alpha = 0;
        }
    }
   
    /// <summary>
    /// Maps the clicked object back to its Btns index, which is also its badge index, and sends the
    /// PureMVC notification that opens that feature. Most cases also clear the badge and call
    /// CloseAllTips, which marks newly unlocked features as seen. IndexOf gives -1 for an unknown
    /// object, and -1 matches no case.
    /// </summary>
    void OnClickBtn(GameObject source) {
        DataSource.Map_isShowCenter = true;
        int index = Btns.IndexOf(source);
        switch (index) {
            case 0:
                GuideList[0].SetActive(false);
                Facade.Instance.SendNotification(CommandConst.OPEN_BATTLE);
                SceneControl.Instance.battleType = SceneControl.BattleType.Level;
                DataSource.Map_isShowCenter = true;
                RemoveNewsTips(index);
                // Removes the tutorial pointer that addNewGuild attaches to Btns[0].
                NewGuildManager.Instance.removeGuild(Btns[0],true);
                CloseAllTips();
                break;
            case 1:
                GuideList[1].SetActive(false);
                Facade.Instance.SendNotification(CommandConst.OPEN_STORE, StoreView.Tab.GetCard);
                NewGuildManager.Instance.removeGuild(Btns[1],true);
                RemoveNewsTips(index);
                CloseAllTips();
                break;
            case 2:
                Facade.Instance.SendNotification(CommandConst.OPEN_MAIL);
                RemoveNewsTips(index);
                CloseAllTips();
                break;
            case 3:
                Facade.Instance.SendNotification(CommandConst.OPEN_CHALLENGE);
                CloseAllTips();
                break;
            case 4:
                Facade.Instance.SendNotification(CommandConst.OPEN_NEWSHOP);
                RemoveNewsTips(index);
                break;
            case 5:
                CloseAllTips();
                Facade.Instance.SendNotification(CommandConst.OPEN_NEWVALENT);
                RemoveNewsTips(index);
                break;
            case 6:
                Instance.newGuideList[1].SetActive(true);
                Facade.Instance.SendNotification(CommandConst.OPEN_DUP, DupView.Tab.PataDup);
                CloseAllTips();
                break;
            case 7:
                Facade.Instance.SendNotification(CommandConst.OPEN_GUID);
                RemoveNewsTips(index);
                break;
            case 8:
                // Button 8 only shows a not-yet-open message.
                UITool.ShowMsgBox("该系统暂未开放");
                break;
            case 9:
                Facade.Instance.SendNotification(CommandConst.OPEN_NATIONAL_VIEW);
                break;
            case 10:
                Facade.Instance.SendNotification(CommandConst.OPEN_DUP, DupView.Tab.TimeLimitDup);
                RemoveNewsTips(index);
                CloseAllTips();
                break;
            case 11:
                CloseAllTips();
                Facade.Instance.SendNotification(CommandConst.OPEN_EXPERICENCE_VIEW);
                RemoveNewsTips(index);
                break;
            case 12:
                Facade.Instance.SendNotification(CommandConst.OPEN_NOTELING_VIEW);
                break;
        }
    }
        
    /// <summary>
    /// For the four guide steps listed, it shows the main UI, turns the map to -40, points at the
    /// battle button Btns[0] and preloads stage info. For ZHAOMU_Step1 it turns the map to -30 and
    /// points at the store button Btns[1]. Other steps do nothing.
    /// </summary>
    public void addNewGuild() {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step8 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step1 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step7 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP6) {
            UIManager.Instance.ShowMainUI(true);
            Instance.RotateMap(-40);
            NewGuildManager.Instance.addGuild(Btns[0],new Vector3(194, -91), 3, 0.8f,0);
            PreLoadData.Instance.GetStageInfo();
        } else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step1) {
            Instance.RotateMap(-30);
            NewGuildManager.Instance.addGuild(Btns[1],new Vector3(211, -63), 3, 0.8f);
        }
    }
    /// <summary>
    /// Switching the effect off and on again restarts it each time. The two flame renderers under
    /// button 7 get render queue 3050, above Unity's transparent queue of 3000, so they draw after
    /// standard transparent materials.
    /// </summary>
    void OpenEffect() {
        Effect.SetActive(false);
        Effect.SetActive(true);
        (Btns[7].transform.Find("fire_r_003").renderer).material.renderQueue = 3050;
        (Btns[7].transform.Find("fire_r_004").renderer).material.renderQueue = 3050;
    }

    /// <summary>
    /// Hides every marker, then reports each feature at 1 through Cmds1.SetLimitOpen and sets it to
    /// 2. Keys are collected first and written afterwards, because changing a Dictionary value
    /// while enumerating its Keys can throw InvalidOperationException on Unity's Mono runtime.
    /// </summary>
    public void CloseAllTips() {
        foreach (var item in newGuideList) {
            item.SetActive(false);
        }
        List<LimitIdEum> listkey = new List<LimitIdEum>();
        foreach (var item in UIDataManager.Instance.role.LimitDic.Keys) {
            if (UIDataManager.Instance.role.LimitDic[item]==1) {
                listkey.Add(item);
                Cmds1.SetLimitOpen(item, null);
            }
        }
        foreach (var item in listkey) {
            UIDataManager.Instance.role.LimitDic[item] = 2;
        }
    }

    /// <summary>
    /// News badge indexes of the main UI's right-hand buttons (16 + their order).
    /// </summary>
    public enum System
    {
        /// <summary>
        /// SetHasNews(17) reaches MainUIMediator.ShowNewsTips as 17 - 16 = 1.
        /// </summary>
        RightLine02 = 17
    }
}

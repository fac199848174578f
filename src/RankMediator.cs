/*
 * Opens and closes the leaderboard panel in response to notifications. "OPEN_Rank" is gated by the
 * FightRanking unlock value from the role's limit table, while "OPEN_ArenaRank" opens without a
 * check. Init builds the RankView, and AddEvent sends its button names back here, where only the
 * close button is acted on.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections;

 public class RankMediator : BaseMediator
    {
        public new const string MEDIATOR_NAME = "RankMediator";
        public static RankMediator Instance;
        private RankView view;
        private int limitConfig;
        private bool isLoading;
        public RankMediator() 
            : base(MEDIATOR_NAME)
        {
            Instance = this;
            // The panel is placed on the First UI layer.
            this._uiLayer = UIManager.Layer.First; 
        }

        public override IList<string> ListNotificationInterests()
        {
            return new List<string>()
            {
                "OPEN_Rank",
                "OPEN_ArenaRank",
                "UPDATE_Rank",
            };
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "OPEN_Rank":
                    // A missing FightRanking entry becomes -1 and takes the locked path.
                    limitConfig = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.FightRanking) ? UIDataManager.Instance.role.LimitDic[LimitIdEum.FightRanking] : -1;

                    // Any positive value opens the panel; exactly 1 also reports the unlock to the
                    // server first.
                    if (limitConfig > 0)
                    {
                        if (limitConfig == 1) 
                        {
                            Cmds1.SetLimitOpen(LimitIdEum.FightRanking);
                        }
                        OpenView();
                    }
                    else
                    {   
                        // The locked path shows the configured description plus a fixed hint line
                        // instead of opening.
                        UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.FightRanking).Discribe + "\nTips:完成任务能获得大量经验");
                    }
                    break;
                case "OPEN_ArenaRank":
                    OpenView();
                    break;
                case "UPDATE_Rank":
                    if (view != null)
                    {
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void Init()
        {
            go = UITool.FindUIGameObject("Rank", UITool.PanelType.Center);
            // Keeps the panel in both the base field and the typed field, which AddEvent uses.
            baseView = view = new RankView(go);
            // Runs after the view exists, so base initialisation sees the assigned panel.
            base.Init();
        }

        private void GetRankList(ObjectDelegate callback = null, object param = null)
        {
        }

        protected override void AddEvent()
        {
            view.onClickBtn = OnCilckBtn;
        }

        void OnCilckBtn(string btnName)
        {
            switch (btnName)
            {
                // Only the button named Btn_Close has an effect; any other name is ignored.
                case "Btn_Close":
                    this.Close();
                    break;
                default:
                    break;
            }
        }

    }

/*
 * PureMVC mediator for the daily sign-in panel. It opens the view on the "OPEN_LOGINAWARD"
 * notification, builds the view in Init from the "LoginAward" UI object, and closes the panel when
 * the view reports a "Btn_Close" click.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
    
    public class LoginAwardMediator : BaseMediator
    {
        public new const string MEDIATOR_NAME = "LoginAwardMediator";

        /// <summary>
        /// Overwritten by each constructor call, so it points to the most recently created
        /// mediator.
        /// </summary>
        public static LoginAwardMediator Instance;

        private LoginAwardView view;

        public LoginAwardMediator() : base(MEDIATOR_NAME)
        {
            Instance = this;
            this._uiLayer = global::UIManager.Layer.First;
        }

        public override IList<string> ListNotificationInterests()
        {
            return new List<string>() { "OPEN_LOGINAWARD" };
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "OPEN_LOGINAWARD":
                    OpenView();
                    break;
            }
        }

        protected override void Init()
        {
            go = UITool.FindUIGameObject("LoginAward", UITool.PanelType.Center);
            baseView = view = new LoginAwardView(go);
            base.Init();
        }

        protected override void AddEvent()
        {
            // The view reports clicks as object names, which OnBtnClicked matches against scene
            // names.
            view.onClickBtn = OnBtnClicked;
        }

        private void OnBtnClicked(string btnName)
        {
            // Button names other than "Btn_Close" are ignored.
            switch (btnName)
            {
                case "Btn_Close":
                    Close();
                    break;
            }
        }
    }

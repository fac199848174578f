/*
 * Daily sign-in panel. It holds a ClipView grid of LoginAwardItem entries, eight per line, and one
 * shared LoginAwardDetialView popup that opens on item click. On the first show it fetches the
 * role's reward record from the server if UIDataManager has none, then fills the grid from
 * DataReader.DaiyLoginRewardList. hasInit stops later shows from rebuilding the grid.
 */
using UnityEngine;


	
	public class LoginAwardView : BasePanel
	{
        public StringDelegate onClickBtn;
        public ClipView clipView;

        private GameObject closeBtn;

        private LoginAwardDetialView tipsView;

        private bool hasInit;

        private bool isLoading;//防止多次点击请求服务器

        private int btnNum = 31;

        public LoginAwardView ( GameObject go ) : base (go) {}

        protected override void InitStatic ()
        {
            closeBtn = mTrans.Find("Btn_Close").gameObject;
            tipsView = new LoginAwardDetialView(mTrans.Find("SignInTips").gameObject);

			clipView = new ClipView(mTrans.Find("ClipView").gameObject);
            // CreateItem wraps each GameObject and value object it is given in a LoginAwardItem.
            clipView.createItem = CreateItem;                      
            clipView.onClickItem = OnClickItem;                   
            clipView.Padding = new Vector2(0, 0);
            clipView.MaxPerLine = 8;
        }

        private void OnClickItem(BaseItem source)
        {
           
            tipsView.Show(source as LoginAwardItem);
        }

        private BaseItem CreateItem(GameObject itemGO, object itemVO)
        {
            LoginAwardItem item = new LoginAwardItem(itemGO, itemVO);
            return item;
        }

        protected override void AddEvent ()
        {
			MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        }

        private void OnBtnClicked(GameObject source)
        {
            if (onClickBtn != null)
            {
                onClickBtn(source.name);
            }
        }
    public override void Show (bool isShow)
		{
			base.Show(isShow);
            if (isShow)
            {
                // There are three paths. With no record and no request pending, the grid is hidden
                // and the record is requested. With a record but no grid built yet, the grid is
                // built now. Otherwise nothing changes. A failed request only clears isLoading, so
                // the next Show tries again.
                if (UIDataManager.Instance.roleDailyLoginRewRecordConfig == null && !isLoading)
                {
					clipView.Show(false);
                    isLoading = true;
                    Cmds1.GetRoleDailyRewRec(data =>
                    {
                        UIDataManager.Instance.roleDailyLoginRewRecordConfig = data;
						isLoading = false;                        
						clipView.ResetAllItem(DataReader.DaiyLoginRewardList);
						clipView.Show(true);
                        hasInit = true;

                    }, error =>
                    {
                        isLoading = false;
                    });
                }
                else if (UIDataManager.Instance.roleDailyLoginRewRecordConfig != null && !hasInit)
                {
					clipView.ResetAllItem(DataReader.DaiyLoginRewardList);
					clipView.Show(true);
                    hasInit = true;
                }
            }
		}
	}

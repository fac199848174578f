/*
 * Panel that plays a stage's story lines before or after a fight, then hands control back to
 * GameManager. GetLines builds the key from the current enemy lineup's chapter and stage and
 * returns the list only when it exists and is non-empty; the TryRun methods use it as a test, the
 * Run methods to start. Run resets lineIndex and shows the first line, each click advances one
 * line, and after the last one Finish picks the GameManager call by whether these were the win
 * lines and by the game mode.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Story lines spoken in a fight, one per click, from DataSource.DiaList. A stage's lines before
/// the fight are keyed chapter*1000+stage*10 and those after the win one higher; the tutorial
/// fight (chapter 1, stage 0) uses 1000 and 1001. When the last line is clicked away the fight
/// goes on where it paused.
/// </summary>
public class DialogView : BasePanel
{
    private static DialogView instance;

    public static DialogView Instance
    {
        get
        {
            // Created on first use from the Dialog object and hidden at once, so only Run makes it
            // visible.
            if (instance == null)
            {
                instance = new DialogView(UITool.FindUIGameObject("Dialog", UITool.PanelType.Center));
                instance.Show(false);
            }
            return instance;
        }
    }

    private UILabel nameLabel;
    private UILabel messageLabel;
    private UISprite iconSprite;
    private List<DialogConfig> lines;
    private int lineIndex;
    private bool isWinDialog;

    public DialogView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        nameLabel = mTrans.Find("Name").GetComponent<UILabel>();
        messageLabel = mTrans.Find("Message").GetComponent<UILabel>();
        iconSprite = mTrans.Find("Icon").GetComponent<UISprite>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(mGO, 0.3f).onClick = OnClickNext;
    }

    public bool TryRunDialog()
    {
        return GetLines(false) != null;
    }

    public bool TryRunWinDialog()
    {
        return GetLines(true) != null;
    }

    public void RunDialog()
    {
        Run(false);
    }

    public void RunWinDialog()
    {
        Run(true);
    }

    private List<DialogConfig> GetLines(bool win)
    {
        if (DataSource.CurrentEnemyZhen == null || DataSource.DiaList == null)
        {
            return null;
        }
        // Example: chapter 3, stage 2 gives key 3020 before the fight and 3021 after the win.
        int key = DataSource.CurrentEnemyZhen.Chapter * 1000 + DataSource.CurrentEnemyZhen.Stage * 10 + (win ? 1 : 0);
        NpcDialogConfig config;
        if (!DataSource.DiaList.TryGetValue(key.ToString(), out config) || config.DialogList == null || config.DialogList.Count == 0)
        {
            return null;
        }
        return config.DialogList;
    }

    private void Run(bool win)
    {
        lines = GetLines(win);
        isWinDialog = win;
        lineIndex = 0;
        // With no lines the fight still goes on: Finish runs at once and the panel is never shown.
        if (lines == null)
        {
            Finish();
            return;
        }
        Show(true);
        ShowLine();
    }

    private void ShowLine()
    {
        DialogConfig line = lines[lineIndex];
        nameLabel.text = line.Name;
        messageLabel.text = line.Message;
        // Without a Cardid, or when no hero config matches it, the icon is hidden by setting its
        // alpha to zero.
        CardsConfig card = string.IsNullOrEmpty(line.Cardid) ? null : UIDataManager.Instance.GetHeroBaseConfigByID(line.Cardid);
        if (card != null)
        {
            UITool.SetCardIcon(iconSprite, null, card, 1);
        }
        else
        {
            iconSprite.alpha = 0;
        }
    }

    private void OnClickNext(GameObject source)
    {
        // Clicks that arrive after the dialog has ended do nothing, since lines is null then.
        if (lines == null)
        {
            return;
        }
        lineIndex++;
        if (lineIndex < lines.Count)
        {
            ShowLine();
            return;
        }
        // lines is cleared before Finish, so a further click cannot run Finish a second time.
        lines = null;
        Show(false);
        Finish();
    }

    private void Finish()
    {
        GameManager game = GameManager.Instace;
        // After the win lines, SHOWGAME ends the game and every other mode continues the win;
        // before a fight, SHOWGAME also turns skills back on.
        if (isWinDialog)
        {
            if (GameManager.GAMEMODE == GameManager.GameMODE.SHOWGAME)
                game.ShowGameOver();
            else
                game.GameWinNormalContinue();
        }
        else if (GameManager.GAMEMODE == GameManager.GameMODE.SHOWGAME)
        {
            game.SetupShowGame();
            game.SkillCanUse = true;
        }
        else if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS)
        {
            game.SetupBossContinue();
        }
        else
        {
            game.SetupNormalContinue();
        }
    }
}

using System.Collections.Generic;

/// <summary>
/// Keeps the open screens. Main-UI screens (menu, top bar, chat) are shown and hidden together;
/// every other screen is a display: opening one drops the displays of its own or a higher layer,
/// and the back key closes the last one opened.
/// </summary>
public class UIManager
{
    public enum Layer
    {
        MainUI,
        First,
        Second,
        Third,
        Fourth,
    }

    private static UIManager instance;

    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    private List<BaseMediator> mainUIList = new List<BaseMediator>();
    private List<BaseMediator> displayList = new List<BaseMediator>();

    public void RegisterMainUI(BaseMediator mediator)
    {
        if (!mainUIList.Contains(mediator))
        {
            mainUIList.Add(mediator);
        }
    }

    public void ShowMainUI(bool isShow)
    {
        BaseMediator[] list = mainUIList.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            if (isShow)
            {
                list[i].OpenView();
            }
            else
            {
                list[i].HideView();
            }
        }
    }

    /// <summary>
    /// A screen that is already open only moves to the top. A newly opened one remembers the top
    /// screen as its lastMediator when recordLast is set, then drops the displays of its own or a
    /// higher layer.
    /// </summary>
    public void RegisterDisplay(BaseMediator mediator, bool recordLast)
    {
        if (mainUIList.Contains(mediator))
        {
            return;
        }
        if (displayList.Remove(mediator))
        {
            displayList.Add(mediator);
            return;
        }
        if (displayList.Count > 0)
        {
            BaseMediator top = displayList[displayList.Count - 1];
            if (recordLast)
            {
                mediator.lastMediator = top;
            }
        }
        for (int i = displayList.Count - 1; i >= 0; i--)
        {
            BaseMediator other = displayList[i];
            if (other._uiLayer >= mediator._uiLayer)
            {
                displayList.RemoveAt(i);
                other.HideView();
            }
        }
        displayList.Add(mediator);
    }

    /// <summary>
    /// Forgets a closed screen; a main-UI screen is dropped from the main UI only when it is
    /// destroyed (removeMainUI).
    /// </summary>
    public void UnRegisterDisplay(BaseMediator mediator, bool removeMainUI = false)
    {
        displayList.Remove(mediator);
        if (removeMainUI)
        {
            mainUIList.Remove(mediator);
        }
    }

    /// <summary>
    /// Closes the last opened screen as its close button would; false when none is open.
    /// </summary>
    public bool UnRegisterLastDisplay()
    {
        if (displayList.Count == 0)
        {
            return false;
        }
        displayList[displayList.Count - 1].CloseView();
        return true;
    }

    /// <summary>
    /// Hides every display without reopening any; each keeps its lastMediator, which is how
    /// SceneControl finds the screen to return to after a fight. With hideMainUI the main-UI
    /// screens go too (leaving the main scene).
    /// </summary>
    public void UnRegisterAllDisplay(bool hideMainUI)
    {
        for (int i = displayList.Count - 1; i >= 0; i--)
        {
            displayList[i].HideView();
        }
        displayList.Clear();
        if (hideMainUI)
        {
            ShowMainUI(false);
        }
    }

    /// <summary>
    /// Panel depth for a screen of the layer: each layer above the main UI takes a band of ten.
    /// </summary>
    public int GetDepth(Layer layer)
    {
        return (int)layer * 10;
    }
}

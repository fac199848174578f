using UnityEngine;
using PureMVC.Patterns;

/// <summary>
/// Mediator of one screen. The screen is built on its first open (Init: the subclass finds go and
/// builds baseView, then base.Init hooks the events) and is registered with UIManager while open.
/// With recordLast, the screen remembers the one that was on top when it opened (lastMediator)
/// and reopens it when closed.
/// </summary>
public class BaseMediator : Mediator
{
    public GameObject go;
    public BaseView baseView;
    public BaseMediator lastMediator;
    public bool recordLast = true;
    /// <summary>
    /// Main-UI screens turn off the open animation; no animation is played here either way.
    /// </summary>
    public bool playUIAnimation = true;
    protected internal UIManager.Layer _uiLayer = UIManager.Layer.First;
    protected bool _isOpen;
    bool isInit;

    public BaseMediator(string name)
        : base(name)
    {
    }

    /// <summary>
    /// Setting true opens the screen (building it first if needed), setting false closes it.
    /// </summary>
    public bool isOpen
    {
        get { return _isOpen; }
        set
        {
            if (value) OpenView();
            else CloseView();
        }
    }

    protected virtual void Init()
    {
        isInit = true;
        AddEvent();
    }

    protected virtual void AddEvent()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void Open()
    {
        _isOpen = true;
        baseView.Show(true);
        UpdateView();
        UIManager.Instance.RegisterDisplay(this, recordLast);
        SetToTop();
    }

    /// <summary>
    /// Hides the screen and reopens lastMediator, if any.
    /// </summary>
    protected virtual void Close()
    {
        HideView();
        UIManager.Instance.UnRegisterDisplay(this);
        BaseMediator last = lastMediator;
        lastMediator = null;
        if (last != null && last != this)
        {
            last.isOpen = true;
        }
    }

    public void OpenView()
    {
        if (!isInit)
        {
            Init();
        }
        Open();
    }

    public void CloseView()
    {
        if (_isOpen)
        {
            Close();
        }
    }

    public void UpdateView()
    {
        Update();
    }

    /// <summary>
    /// Raises the screen's panel to the depth band of its layer.
    /// </summary>
    protected void SetToTop()
    {
        if (_uiLayer == UIManager.Layer.MainUI || go == null)
        {
            return;
        }
        UIPanel panel = go.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = UIManager.Instance.GetDepth(_uiLayer);
        }
    }

    /// <summary>
    /// Hides the screen without the closing steps; UIManager uses it when it drops screens.
    /// </summary>
    public void HideView()
    {
        _isOpen = false;
        if (baseView != null)
        {
            baseView.Show(false);
        }
    }

    /// <summary>
    /// Drops the built screen, so the next open builds it again from a fresh object.
    /// </summary>
    public void Destory()
    {
        HideView();
        UIManager.Instance.UnRegisterDisplay(this, true);
        lastMediator = null;
        if (go != null)
        {
            Object.Destroy(go);
        }
        go = null;
        baseView = null;
        isInit = false;
    }
}

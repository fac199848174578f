using UnityEngine;

/// <summary>
/// A whole panel (screen or tab page); the same contract as BaseView.
/// </summary>
public class BasePanel : BaseView
{
    public BasePanel(GameObject go)
        : base(go)
    {
    }
}

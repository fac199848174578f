using UnityEngine;
using PureMVC.Patterns;

/// <summary>
/// Plain wrapper around a UI object. The constructor keeps the object and its transform, then runs
/// InitStatic (find children) and AddEvent (hook clicks), so subclasses finish their own
/// constructors with both done.
/// </summary>
public class BaseView : Notifier
{
    protected GameObject mGO;
    protected Transform mTrans;

    public BaseView(GameObject go)
    {
        mGO = go;
        mTrans = go.transform;
        InitStatic();
        AddEvent();
    }

    public GameObject cachedGO
    {
        get { return mGO; }
    }

    public Transform cachedTrans
    {
        get { return mTrans; }
    }

    /// <summary>
    /// Whether the object is active itself; it follows direct SetActive calls as well as Show.
    /// </summary>
    public bool show
    {
        get { return mGO != null && mGO.activeSelf; }
    }

    protected virtual void InitStatic()
    {
    }

    protected virtual void AddEvent()
    {
    }

    public virtual void Show(bool isShow = true)
    {
        NGUITools.SetActive(mGO, isShow);
    }
}

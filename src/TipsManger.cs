/*
 * Keeps one lazily created manager that maps GameObjects to tip data and positions, and shows a
 * shared TipsView while the pointer is held down on one of them. RegisterTips either stores a new
 * entry and hooks press and release, or updates an existing entry and the view at once. Press
 * shows the tip with the stored data and position, release closes it, and RemoveTips drops the
 * entry and clears the handlers.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;
using UnityEngine;
public class TipsManger
{
    public TipsView tipsView;
    public enum Layer
    {
        NORMAL = 0,		// 默认Layer
        BATTLE,			// 战斗中
        Titem,
        ACTIVITY,		// 活动
        MAIL		    // 邮箱
    }
    private Dictionary<GameObject, object> tipsPool;//存放注册类

    private Dictionary<GameObject, Layer> tipslayerPool; // 存放层级

    private Dictionary<GameObject, Vector3> tipsPositionPool;
    private static TipsManger instance;

    public TipsManger()
    {
        tipsPool = new Dictionary<GameObject, object>();
        tipslayerPool = new Dictionary<GameObject, Layer>();
        tipsPositionPool = new Dictionary<GameObject, Vector3>();
        tipsView = new TipsView();
        tipsView.initView();
    }
    public static TipsManger Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TipsManger();
            }
            return instance;
        }
    }
    public void RegisterTips(GameObject go, object vo, Vector3 postion = default(Vector3), Layer layer = Layer.NORMAL)
    {
        // Both dictionaries are filled together, so a GameObject is in both or in neither. A
        // repeat call replaces the data and position and refreshes the view without hooking the
        // events again.
        if (!tipsPool.ContainsKey(go) && !tipsPositionPool.ContainsKey(go))
        {
            tipsPool.Add(go, vo);
            tipsPositionPool.Add(go, postion);
            MouseDownEvent.Get(go).onDown = OnDownClick;
            MouseDownEvent.Get(go).onUP= OnUpClick;
        }
        else
        {
            tipsPool[go] = vo;
            tipsPositionPool[go] = postion;
            tipsView.updateTips(vo,go, postion);
        }
    }
    public void RemoveTips(GameObject go)
    {
        if (tipsPool.ContainsKey(go))
        {
            tipsPool.Remove(go);
        }
        tipsPositionPool.Remove(go);
        // The handlers are cleared rather than the listener destroyed: Destroy waits for the frame's
        // end, so a RegisterTips right after would hook the doomed listener.
        MouseDownEvent downEvent = go.GetComponent<MouseDownEvent>();
        if (downEvent != null)
        {
            downEvent.onDown = downEvent.onUP = null;
        }
    }

    public void closeTips()
    {
        tipsView.CloseTips();
    }

    private void OnDownClick(GameObject source)
    {
        // Indexes tipsPool directly, so it relies on source being registered. A missing position
        // falls back to the origin.
        object vo = tipsPool[source];
        Vector3 postion = new Vector3(0, 0, 0);
        if (tipsPositionPool.ContainsKey(source))
        {
             postion = tipsPositionPool[source];
        }
        tipsView.showTips(vo,source, postion);
    }
    private void OnUpClick(GameObject source)
    {
        tipsView.CloseTips();
    }
}

using UnityEngine;

/// <summary>
/// Click listener added to a UI object; NGUI sends OnClick to the object's components. A click
/// within setTime seconds of the last accepted one is dropped unless needCheckTime is off.
/// </summary>
public class MouseClickEvent : MonoBehaviour
{
    public delegate void MouseClick(GameObject source);

    public MouseClick onClick;
    public bool needCheckTime = true;
    public float setTime = 0.5f;

    float lastClickTime = -1f;

    public static MouseClickEvent Get(GameObject go)
    {
        MouseClickEvent listener = go.GetComponent<MouseClickEvent>();
        if (listener == null) listener = go.AddComponent<MouseClickEvent>();
        return listener;
    }

    public static MouseClickEvent Get(GameObject go, float time)
    {
        MouseClickEvent listener = Get(go);
        listener.setTime = time;
        return listener;
    }

    void OnClick()
    {
        if (needCheckTime)
        {
            float now = RealTime.time;
            if (lastClickTime >= 0f && now - lastClickTime < setTime)
            {
                return;
            }
            lastClickTime = now;
        }
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}

using UnityEngine;

/// <summary>
/// Press listener added to a UI object; NGUI sends OnPress(true) on touch down and OnPress(false)
/// on release.
/// </summary>
public class MouseDownEvent : MonoBehaviour
{
    public delegate void MouseDown(GameObject source);

    public MouseDown onDown;
    public MouseDown onUP;

    public static MouseDownEvent Get(GameObject go)
    {
        MouseDownEvent listener = go.GetComponent<MouseDownEvent>();
        if (listener == null) listener = go.AddComponent<MouseDownEvent>();
        return listener;
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (onDown != null) onDown(gameObject);
        }
        else
        {
            if (onUP != null) onUP(gameObject);
        }
    }
}

/*
 * Extends the NGUI rotation tween so a rotation can start from the object's current angle and
 * report to a single onFinished delegate when it ends. With quaternionLerp off, each Euler
 * component is interpolated separately. A target many full turns away therefore spins through all
 * of them instead of taking the shortest path. Start hooks End into the tween's finish event.
 */
using UnityEngine;

public class MyRotation : TweenRotation
{
    static public MyRotation current;

    public bool quaternionLerp = false;

    public delegate void OnFinished();

    public OnFinished onFinished;

    public delegate void OnMove(Vector3 delta);

    public OnMove onMove;

    [ContextMenu("ResetAddExecute")]
    public void ResetAddExecute()
    {
        from = NormalizeEulerAngles(value.eulerAngles);
        ResetToBeginning();
        PlayForward();
    }

    public void ResetAddPlay()
    {
        // Starts from the current rotation with negative angles shifted positive, so a new spin
        // continues from where the last one stopped.
        from = NormalizeEulerAngles(value.eulerAngles);
        ResetToBeginning();
        PlayForward();
    }

    void Start()
    {
        AddOnFinished(End);
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = quaternionLerp ?
            Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor) :
            Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
    }

    /// <summary>
    /// 旋转结束时回调
    /// </summary>
    void End()
    {
        if (onFinished != null)
        {
            onFinished();
        }
    }

    static public MyRotation Get(GameObject go)
    {
        MyRotation com = go.GetComponent<MyRotation>();
        if (com == null) com = go.AddComponent<MyRotation>();
        return com;
    }

    static public MyRotation Begin(GameObject go, Vector3 target, OnFinished onFinished = null)
    {
        MyRotation comp = Get(go);
        Begin(comp, target, onFinished);
        return comp;
    }

    static public void Begin(MyRotation sp, Vector3 target, OnFinished onFinished = null)
    {
        // Unlike ResetAddPlay, this start angle is not normalized.
        sp.from = sp.value.eulerAngles;
        sp.to = target;
        sp.onFinished = onFinished;
        sp.ResetToBeginning();
        sp.PlayForward();
    }

    /// <summary>
    /// 规范角度，使之都是正值
    /// </summary>
    /// <param name="param">欧拉</param>
    /// <returns>
    /// 返回正值角度
    /// </returns>
    public static Vector3 NormalizeEulerAngles(Vector3 param)
    {
        float x = param.x;
        // Adds 360 only once per component: -30 becomes 330, but -400 becomes -40.
        x = x < 0 ? x + 360 : x;
        float y = param.y;
        y = y < 0 ? y + 360 : y;
        float z = param.z;
        z = z < 0 ? z + 360 : z;
        return new Vector3(x, y, z);
    }

}

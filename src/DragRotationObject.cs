using UnityEngine;

/// <summary>
/// Turns its object about z as it is dragged (DragRotation forwards the touches), keeps turning
/// with the drag's momentum after release and reports when it comes to rest.
/// </summary>
public class DragRotationObject : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
    }

    public Movement movement = Movement.Horizontal;
    /// <summary>
    /// Degrees turned per pixel dragged.
    /// </summary>
    public float scale = 0.2f;
    public float momentumAmount = 35f;
    /// <summary>
    /// The turn still to come: it carries the rotation on by currentMomentum * momentumAmount * 0.1.
    /// </summary>
    public Vector3 currentMomentum = Vector3.zero;

    public delegate void OnDragFinished();
    public OnDragFinished onDragFinished;

    GameObject mGO;
    Transform mTrans;
    bool mPressed;
    bool mMoving;
    Vector2 mLastTotal;

    public GameObject cachedGO
    {
        get
        {
            if (mGO == null) mGO = gameObject;
            return mGO;
        }
    }

    public Transform cachedTrans
    {
        get
        {
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    public void Press(bool pressed)
    {
        mPressed = pressed;
        if (pressed)
        {
            SpringRotation sp = cachedGO.GetComponent<SpringRotation>();
            if (sp != null) sp.enabled = false;
            currentMomentum = Vector3.zero;
            mLastTotal = Vector2.zero;
        }
        mMoving = true;
    }

    public void Drag()
    {
        if (UICamera.currentTouch == null) return;
        Vector2 total = UICamera.currentTouch.totalDelta;
        Vector2 delta = total - mLastTotal;
        mLastTotal = total;
        float turn = (movement == Movement.Horizontal ? delta.x : delta.y) * scale;
        Turn(turn);
        Vector3 axis = movement == Movement.Horizontal ? Vector3.right : Vector3.up;
        float rate = Mathf.Max(0.01f, momentumAmount * 0.1f);
        currentMomentum = Vector3.Lerp(currentMomentum, axis * (turn / rate), 0.5f);
    }

    /// <summary>
    /// Springs the object round to the given angles.
    /// </summary>
    public void RotationTo(Vector3 targetEulerAngles, SpringRotation.OnFinished onFinished)
    {
        currentMomentum = Vector3.zero;
        SpringRotation sp = SpringRotation.Begin(cachedGO, targetEulerAngles, 13f, null);
        sp.ignoreTimeScale = true;
        sp.onFinished = onFinished;
    }

    void Turn(float degrees)
    {
        Vector3 angles = cachedTrans.localEulerAngles;
        angles.z -= degrees;
        cachedTrans.localEulerAngles = angles;
    }

    void Update()
    {
        if (mPressed || !mMoving)
        {
            return;
        }
        if (currentMomentum.sqrMagnitude < 0.0001f)
        {
            mMoving = false;
            currentMomentum = Vector3.zero;
            if (onDragFinished != null) onDragFinished();
            return;
        }
        // The momentum runs out exponentially; what it turns adds up to momentum * rate.
        float keep = Mathf.Exp(-9f * RealTime.deltaTime);
        Vector3 used = currentMomentum * (1f - keep);
        currentMomentum *= keep;
        Turn((movement == Movement.Horizontal ? used.x : used.y) * momentumAmount * 0.1f);
    }
}

/*
 * Runs a per-frame transform action that is chosen once in Awake.
 */
using UnityEngine;

public class EffectAction : MonoBehaviour
{
    public enum ActionType
    {
        Rotation,
        RotationAround,
        EulerAngles,
        Position
    }

    public GameObject GameObject;
    public Transform Transform;
    public Vector3 Position;
    public ActionType MyActionType;
    public float Speed;
    private Transform _myTransform;
    private delegate void ActionFun();
    private ActionFun _actionFun;
    private void Awake()
    {
        _myTransform=transform;
        // Only RotationAround assigns an action. Any other type leaves _actionFun null so Update
        // does nothing, and changing MyActionType after Awake has no effect.
        switch (MyActionType)
        {
            case ActionType.RotationAround:
                _actionFun = RotationAroundThis;
                break;
        }
    }

    private void RotationAroundThis()
    {
        // Orbits the Transform's position around world up at Speed degrees per second.
        _myTransform.RotateAround(Transform.position,Vector3.up,Speed*Time.deltaTime);
    }

    private void Update()
    {
        if(_actionFun!=null)
            _actionFun();
    }
}

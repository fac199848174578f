/*
 * Pans a separate camera sideways while this object is dragged, keeping X inside a clamp range and
 * holding Y and Z at the camera's starting values.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour
{

    public GameObject Camera;

    public bool Close;
    public float ClampMinX;
    public float ClampMaxX;

    public float DragSpeed;


    public Vector2 Delta;
    Vector3 _sPosition;

    void Start()
    {
        _sPosition = Camera.transform.position;
    }

    void OnDrag(Vector2 delta)
    {

        if (Close) return;

        Delta = delta;
        // Only horizontal drag counts, scaled by DragSpeed / 100; with DragSpeed 50, a drag of 10
        // moves the camera 5 units the opposite way.
        var newDelta = new Vector3(delta.x, 0, 0)*(DragSpeed*0.01f);

        Camera.transform.position -= newDelta;

        var newX = Camera.transform.position.x;

        // Y and Z are reset from the position stored in Start, so vertical drift never builds up.
        Camera.transform.position = new Vector3(Mathf.Clamp(newX, ClampMinX, ClampMaxX),_sPosition.y,_sPosition.z);

       
    }
}

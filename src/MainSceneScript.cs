/*
 * Rotates its object about Z in response to EasyTouch swipes, in two modes. An ordinary swipe
 * rotates directly, by a step that grows with swipe distance. A long, quick swipe instead moves
 * moveIndex one slot along angleArr (-80, -40, 10). On release, checkMove eases toward that angle
 * in Update if the swipe lasted no more than 0.25 s, or undoes the index step if it lasted longer.
 * dragTime is counted by a repeating invoke and reset when each swipe starts.
 */
using UnityEngine;
using System;

public class MainSceneScript : MonoBehaviour
{
    private const float checkFastLength = 40;		//触发延续滚动的最短向量长度

    private const float checkFastDragTiem = 0.25f;  //触发延续滚动的最长持续划动时间

    public float value;		//翻滚系数（调节翻滚幅度）

    public float MaxMoveSpeed;

    private Vector2 startPoint;  //触控起点
    private Vector2 endPoint;	//触控终点

    private float moveNumber= 0.03f;	//滚动系数
    private bool startMove;		//开始滚动
    private bool canMove;	//是否可以翻滚
    private float aimAngle;	//目标角度

    private Vector2  lastPoint= new Vector2(0, 0);
    /// <summary>
    /// Snap targets in degrees; moveIndex starts at 1, the -40 middle slot.
    /// </summary>
    private float[] angleArr = new float[] {-80,-40 ,10};
    private int moveIndex = 1;

    private bool hasAddindex = false;	//是否开启累加角度

    private Quaternion targetRotation;	//目标角度

    private float dragTime = 0;		//划动时间

    private MOVETYPE dragType;

    private MOVEDIRCTION dirction;	//当前开始滚动方向

    //滚动枚举
    public enum MOVETYPE
    {
        NORMALDRAG,
        FASTDRAG,
    }

    //方向枚举
    public enum MOVEDIRCTION
    {
        LEFT,
        RIGHT,
    }

    void Start()
    {
        value = 2;

        MaxMoveSpeed = 15;

        // Adds 0.25 s to dragTime every 0.25 s, starting after 1 s. A swipe therefore passes the
        // fast check only if at most one tick lands during it.
        InvokeRepeating("checkDragTime", 1, checkFastDragTiem);
    }

    /// <summary>
    /// 计算划动时间
    /// </summary>
    private void checkDragTime()
    {
        dragTime += checkFastDragTiem;
    }

    void Update()
    {
        if (startMove)  //开始翻滚
        {
            // During a snap, hasAddindex is true and each frame covers 10% of the remaining
            // rotation. Otherwise the factor is elapsed game time × 0.1, which Lerp clamps at 1
            // after 10 s.
            float time = hasAddindex ? 0.1f : UnityEngine.Time.time * 0.1f;
            gameObject.transform.rotation=Quaternion.Lerp(gameObject.transform.rotation, targetRotation, time);  //差值滚动
        }

        // Unity's Quaternion equality is approximate (dot product near 1), so easing stops once
        // the rotation is close enough.
        if (gameObject.transform.rotation == this.targetRotation)	//滚动完成，结束滚动
        {
            startMove = false;
        }
    }
    /// <summary>
    /// Handlers are added on each enable and removed in OnDisable, so they do not stack across
    /// enable cycles.
    /// </summary>
    void OnEnable()
    {
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
    }
    void OnDisable()
    {
        UnsubscribeEvent();
    }
    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    /// <summary>
    /// 去掉订阅事件
    /// </summary>
    void UnsubscribeEvent()
    {
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    void On_SwipeStart(Gesture gesture)
    {
        dragTime = 0;
        dragType = MOVETYPE.NORMALDRAG;

        hasAddindex = false;
        
        lastPoint = new Vector2(gesture.position.x, gesture.position.y);
    }
    /// <summary>
    /// moveNumber is the step factor. For swipe vectors shorter than 10 it is 0.006 × length;
    /// otherwise it is 0.0025 × |x change since the last event|, using 1 when x did not change. It
    /// is capped at 0.12. Example: length 50 with x moved 60 gives 0.15, capped to 0.12, and 50
    /// &gt; 40, so canMove is true.
    /// </summary>
    void On_Swipe(Gesture gesture)
    {
        float length = gesture.swipeVector.magnitude;
        startPoint = new Vector2(gesture.position.x, gesture.position.y);


        float detaX = lastPoint.x - startPoint.x;
        moveNumber = detaX == 0 ? 1 : detaX;

        moveNumber = length < 10 ? Math.Abs(0.006f * length) : Math.Abs(moveNumber * 0.0025f);


        moveNumber = moveNumber > 0.12f ? 0.12f : moveNumber;



        lastPoint = startPoint;

        canMove = length > checkFastLength && moveNumber >= 0.12f ? true : false;

        // The cap is applied after canMove, so it limits only the rotation step: at most 0.12 × 15
        // × 2 = 3.6 degrees per event.
        if (length > MaxMoveSpeed)
        {
            length = MaxMoveSpeed;
        }

        if (gesture.swipe == EasyTouch.SwipeType.Left) //向左划动
        {
            // rotation.z is the quaternion's z component, not degrees.
            if (gameObject.transform.rotation.z < 0.2f && Global.SceneCanTouch)
            {
                //然后判断是否为平甩操作
                if (moveIndex < angleArr.Length-1 && canMove && hasAddindex == false)
                {
                    // Only one index step per swipe: hasAddindex blocks further steps until the
                    // next SwipeStart.
                    dragType = MOVETYPE.FASTDRAG;
                    hasAddindex = true;
                    moveIndex = moveIndex + 1;
                    dirction = MOVEDIRCTION.RIGHT;
                    
                }
                else
                {
                    Rotate(this.transform, moveNumber * length * value);
                }
                
            }
        }
        else if (gesture.swipe == EasyTouch.SwipeType.Right)//向右划动
        {
            if (gameObject.transform.rotation.z > -0.6f && Global.SceneCanTouch)
            {
                // moveIndex > 0 keeps the index inside angleArr at the lower end.
                if (moveIndex > 0 && canMove && hasAddindex == false)
                {
                    dragType = MOVETYPE.FASTDRAG;
                    moveIndex = moveIndex - 1;
                    hasAddindex = true;
                    dirction = MOVEDIRCTION.LEFT;
                }
                else
                {
                    Rotate(this.transform, -moveNumber * length * value);
                }
            }
        }
    }

    void On_SwipeEnd(Gesture gesture)
    {
        float swipeDeg = gesture.GetSwipeOrDragAngle();
        endPoint = new Vector2(gesture.position.x, gesture.position.y);

        

        checkMove();
    }

    /// <summary>
    /// 选择器滚动
    /// </summary>
    void Rotate(Transform tf, float z)
    {
        tf.Rotate(tf.forward, z);
    }
    
    /// <summary>
    /// 划动结束后检查是否符合规定
    /// </summary>
    void checkMove()
    {
        aimAngle = angleArr[moveIndex];

        //如果是满足条件的话，那么就开始往目标角度滚动
        if (dragType == MOVETYPE.FASTDRAG && dragTime <= checkFastDragTiem)
        {
            // For example, moveIndex 1 gives a target of -40 degrees about Z.
            targetRotation = UnityEngine.Quaternion.AngleAxis(aimAngle, UnityEngine.Vector3.forward);
            startMove = true;
        }
        else if (dragType == MOVETYPE.FASTDRAG)
        {
            // A fast swipe that took too long reverts the step made in On_Swipe; RIGHT was
            // recorded for a +1 step, so it subtracts one.
            moveIndex = dirction == MOVEDIRCTION.RIGHT ? moveIndex - 1 : moveIndex + 1;
        }
    }
}

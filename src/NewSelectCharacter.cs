/*
 * Rotates a ring of role cards between fixed slots. The slots are the positions and scales the
 * cards had at Start, and slot 0 is the front card, drawn white while the others are grayed.
 * moveIndexs maps each card to the slot it now fills. Taps on a side card or horizontal swipes
 * shift every card one slot and tween them into place. A tap on the front card sends SHOWSELECT
 * with a number from the card's name, then closes.
 */
using UnityEngine;
using PureMVC.Patterns;
using System.Collections.Generic;
using System;
public class NewSelectCharacter : MonoBehaviour {

    public List<GameObject> roles;

    /// <summary>
    /// Slot targets captured once at Start; slot k is where roles[k] stood at the start.
    /// </summary>
    private List<Vector3> localPositions;
    private List<Vector3> localScales;
    /// <summary>
    /// moveIndexs[i] is the slot that roles[i] currently fills; it starts as i.
    /// </summary>
    private List<int> moveIndexs;

    public GameObject MainGo;

    private int moveIndex;

    public float moveTime = 0.2f;
    public Transform MyCamera;

    /// <summary>
    /// Cleared when a swipe starts a move and set again when a move tween finishes, so moves do not
    /// overlap.
    /// </summary>
    private bool canMove = true;

    private bool isDrag = false;
    /// <summary>
    /// Allows only one move per drag: cleared after a move made during a drag, reset when the drag
    /// ends.
    /// </summary>
    private bool canDrag = true;

    void Start() {
        localPositions = new List<Vector3>();
        localScales = new List<Vector3>();
        moveIndexs = new List<int>();

        for (int i = 0; i < roles.Count; i++)
        {
            localPositions.Add(roles[i].transform.localPosition);
            localScales.Add(roles[i].transform.localScale);

            moveIndexs.Add(i);
        }

        // Cards 1 and 2 start gray because only slot 0 is the front.
        LeanTween.color(roles[1], Color.gray, 0.1f);
        LeanTween.color(roles[2], Color.gray, 0.1f);
    }

	void Awake() {
        canMove = true;
    }

    void Update() {
        if (Input.GetMouseButtonUp(0))
        {
            if (canMove)
            {
                Ray ray = MyCamera.camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // Hits on objects whose name lacks "Card" are ignored.
                    if (!hit.collider.name.Contains("Card")) return;
                    int roleIndex = roles.IndexOf(hit.collider.gameObject);

                    // Converts the card's list index into the slot it now fills, so the tap acts
                    // on the slot and not on the card.
                    roleIndex = moveIndexs[roleIndex];
                    switch (roleIndex)
                    {
                        case 0:
                            // The number after the four-letter prefix, e.g. "Card2" gives 2.
                            int starIndex = int.Parse(hit.collider.name.Substring(4));
                            Facade.Instance.SendNotification(GameEvent.SHOWSELECT, starIndex);
                            Close();
                            break;
                        case 1:
                            MoveRight();
                            break;
                        case 2:
                            MoveLeft();
                            break;
                    }
                }
            }
        }
    }

    void OnDisable()
    {
        EasyTouch.On_Swipe -= OnSwipeEnd;
        EasyTouch.On_SwipeStart -= OnDragStart;
        EasyTouch.On_SwipeEnd -= OnDragEnd;
    }
    void OnEnable()
    {
        EasyTouch.On_Swipe += OnSwipeEnd;
        EasyTouch.On_SwipeStart += OnDragStart;
        EasyTouch.On_SwipeEnd += OnDragEnd;
    }
    void OnDragStart(Gesture gesture)
    {
        isDrag = true;
    }

    void OnDragEnd(Gesture gesture)
    {
        isDrag = false;
        canDrag = true;
    }

    /// <summary>
    /// Runs on every swipe update, so canMove and canDrag limit a swipe to one move. A negative x
    /// delta moves left, a positive one moves right, and zero does nothing yet still blocks moves
    /// until a tween completes.
    /// </summary>
    void OnSwipeEnd(Gesture gesture)
    {
        if (!canDrag) return;

        if (!canMove) return;
        canMove = false;
        if (gesture.deltaPosition.x < 0)
        {
            MoveLeft();
        }
        else if (gesture.deltaPosition.x > 0)
        {
            MoveRight();
        }
        if (isDrag)
        {
            canDrag = false;
        }
    }

    /// <summary>
    /// Each card moves one slot up with wraparound. With three cards, [0,1,2] becomes [1,2,0], so
    /// the card in the last slot comes to the front.
    /// </summary>
    void MoveLeft()
    {
        for (int i = 0; i < moveIndexs.Count; i++)
        {
            moveIndexs[i]++;
            if (moveIndexs[i] > roles.Count - 1)
            {
                moveIndexs[i] = 0;
            }
        }
        startMove();
    }

    /// <summary>
    /// Each card moves one slot down with wraparound; with three cards, [0,1,2] becomes [2,0,1].
    /// </summary>
    void MoveRight()
    {
        for (int i = 0; i < moveIndexs.Count; i++)
        {
            moveIndexs[i]--;
            if (moveIndexs[i] < 0)
            {
                moveIndexs[i] = roles.Count - 1;
            }
        }
        startMove();
    }

    /// <summary>
    /// Tweens every card's position, scale and tint to its new slot over moveTime; only the slot 0
    /// card turns white.
    /// </summary>
    private void startMove()
    {
        for (int i = 0, lenth = roles.Count; i < lenth; i++)
        {
            LeanTween.moveLocal(roles[i], localPositions[moveIndexs[i]], moveTime)
               .setOnComplete(onComplete).setEase(LeanTweenType.easeInCirc);
            LeanTween.scale(roles[i], localScales[moveIndexs[i]], moveTime).setEase(LeanTweenType.easeInCirc);

            Color color = moveIndexs[i] == 0 ? Color.white : Color.gray;
            LeanTween.color(roles[i], color, moveTime);

        }
    }

    /// <summary>
    /// Attached to each card's move tween, so moves are allowed again as soon as any of them
    /// finishes.
    /// </summary>
    void onComplete()
    {
        canMove = true;
    }
    public void Close()
    {
        MainGo.SetActive(false);
    }
}

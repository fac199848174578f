using UnityEngine;
using System.Collections;

/// <summary>
/// Drag handler for formation cards: lifts the card out of its row grid on drag start and re-seats
/// it into whichever grid it lands in on release.
/// </summary>
public class MyDragDrop : MonoBehaviour {

	public enum MyRestriction
	{
		None,
		Horizontal,
		Vertical,
		PressAndHold
	}
	
	public MyRestriction Restriction = MyRestriction.None;
	private CardItem _cardItem;
	public Transform Bag;
	private UiEmbattle _uiEmbattle;

	/// <summary>
	/// Cached transform.
	/// </summary>

	protected Transform mTrans;

	/// <summary>
	/// Transform this object would be reparented to.
	/// </summary>

	public Transform mParent;

	public bool OutRow; //卡片是否拖出了战场

	/// <summary>
	/// UIKeys are ignored if the collider is disabled.
	/// </summary>

	protected Collider mCollider;

	/// <summary>
	/// UI Root needed for sizing the content.
	/// </summary>

	protected UIRoot mRoot;
	
	/// <summary>
	/// UIGrid or UITable that's repositioning the target.
	/// </summary>
	
	protected MyUiGrid mGrid;

	/// <summary>
	/// Touch ID of the touch that's currently used for dragging.
	/// </summary>

	protected int mTouchID = int.MinValue;

	/// <summary>
	/// Time the touch was first pressed down.
	/// </summary>
	
	protected float mPressTime = 0f;

	/// <summary>
	/// UIDragScrollView linked with thiss object, if any.
	/// </summary>
	
	protected UIDragScrollView mDragScrollView;
	
	/// <summary>
	/// Cache the transform for faster access.
	/// </summary>
	
	protected virtual void Start ()	{
		_cardItem = GetComponent<CardItem>();
		_uiEmbattle = NGUITools.FindInParents<UiEmbattle>(transform.parent);
		Bag = GameObject.FindGameObjectWithTag("Bag").transform;
		mTrans = transform;
		mCollider = collider;
		mDragScrollView = GetComponent<UIDragScrollView>();
	}		
		
	void OnPress (bool isPressed)
	{
		if (isPressed) mPressTime = RealTime.time;
	}

	/// <summary>
	/// Drag the object along the plane.
	/// </summary>

	void OnDragStart ()	{
		// A second touch is ignored while one drag is in progress; mTouchID returns to
		// int.MinValue only in OnDragEnd.
		if (!enabled || mTouchID != int.MinValue) return;

		// If the restriction is set, see if the delta matches it
		if (Restriction != MyRestriction.None)
		{
			if (Restriction == MyRestriction.Horizontal)
			{
				Vector2 totalDelta = UICamera.currentTouch.totalDelta;
				if (Mathf.Abs(totalDelta.x) < Mathf.Abs(totalDelta.y)) return;
			}
			else if (Restriction == MyRestriction.Vertical)
			{
				Vector2 totalDelta = UICamera.currentTouch.totalDelta;
				if (Mathf.Abs(totalDelta.x) > Mathf.Abs(totalDelta.y)) return;
			}
			else if (Restriction == MyRestriction.PressAndHold)
			{
				// Press-and-hold needs at least one second of real (unscaled) time since OnPress
				// before a drag may start.
				if (mPressTime + 1f > RealTime.time) return;
			}
		}

		// Disable the drag scroll view
		if (mDragScrollView != null)
			mDragScrollView.enabled = false;

		// Disable the collider
		if (mCollider != null) mCollider.enabled = false;

		// Remember the touch
		mTouchID = UICamera.currentTouchID;

		// Save the parent
		mParent = mTrans.parent;

		// Cache the parent's components
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		// The source grid is cached now because OnDragDropStart removes the card from it and
		// re-spaces the remaining cards.
		mGrid = NGUITools.FindInParents<MyUiGrid>(mParent);

		// Reparent the item
		if (UIDragDropRoot.root != null)
			mTrans.parent = UIDragDropRoot.root;

		Vector3 pos = mTrans.localPosition;
		// Flattening z keeps the card on the drag root's plane while it moves.
		pos.z = 0f;
		mTrans.localPosition = pos;

		// Notify the widgets that the parent have changed
		NGUITools.MarkParentAsChanged(gameObject);
		OnDragDropStart();
	}

	/// <summary>
	/// Drag the object along the plane.
	/// </summary>

	void OnDrag (Vector2 delta)	{
		if (!enabled || mTouchID != UICamera.currentTouchID) return;
		// Screen-pixel delta is scaled by the root's pixel size adjustment so the card follows the
		// finger at any UI scale.
		OnDragDropMove((Vector3)delta * mRoot.pixelSizeAdjustment);
	}

	/// <summary>
	/// Stop the drag operation and snap the object to the grid if one is present.
	/// </summary>

	void OnDragEnd () {
		if (!enabled || mTouchID != UICamera.currentTouchID) return;

		// Remove the touch
		mTouchID = int.MinValue;

		// Unlock the collider
		if (mCollider != null) mCollider.enabled = true;

		OnDragDropRelease(UICamera.hoveredObject);

		// The grid is looked up again after release so DoInRow re-seats the card into the row it
		// was dropped on, not the one it came from.
		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<MyUiGrid>(mParent);

		if (mDragScrollView != null)
			mDragScrollView.enabled = true;

		// Notify the widgets that the parent have changed
		NGUITools.MarkParentAsChanged(gameObject);

		OnDragDropEnd();
	}
	
	protected virtual void OnDragDropStart ()	{
		CardItem.SetOff();
		_uiEmbattle.Draging = true;
		_uiEmbattle.DragObj = gameObject;
		_uiEmbattle.SelectCard(gameObject.GetComponent<CardItem>(),true);//选择当前拖动的卡片
		if (mGrid != null) {
			mGrid.ItemRemove(gameObject);
			mGrid.ReSort_Null();
		}
	}
	
	protected virtual void OnDragDropMove (Vector3 delta){
		mTrans.localPosition += delta;
	}

	/// <summary>
	/// Drop the dragged object into the specified surface.
	/// </summary>

	protected virtual void OnDragDropRelease (GameObject surface) {
		UIDragDropContainer container = surface ?
			NGUITools.FindInParents<UIDragDropContainer>(surface) : null;

		if (container != null) {
			mTrans.parent = container.reparentTarget;
			OutRow = false;
		}
		else
		{
			mTrans.parent = mParent;
			OutRow = false;
		}


	}

	protected virtual void OnDragDropEnd (){
		// During the tutorial step the card is always placed into Row1, whatever the drop target
		// was.
		if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step7 || UIDataManager.Instance.localGuideStep==4) {
			NewGuildManager.Instance.removeGuild(_uiEmbattle.gameObject, true);
			mGrid = _uiEmbattle.Row1;
			mGrid.ReSort_Auto(gameObject);
			_uiEmbattle.SetSeatsEffect();
			_uiEmbattle.Guide8.SetActive(false);
			if (!DataSource.newguide) {
				foreach (CardItem cardItem in CardItem.CList) {
					// Outside the new-player guide, every card's drag is enabled again once the
					// tutorial drop is done.
					cardItem.GetComponent<MyDragDrop>().enabled = true;
				}
			}
		}
		else
		{
			if (!DataSource.XinShouStep1Finish)
				DataSource.XinShouStep1Finish = true;
			if (OutRow)
				DoOutRow();
			else
				DoInRow();
		}

	}

	private void DoOutRow() {
	}

	private void DoInRow() {
		// With no grid above the drop parent (for example dropped back into the bag), nothing is
		// re-seated.
		if (mGrid == null) return;
		_uiEmbattle.Draging = false;
		_uiEmbattle.DragObj = null;
		mGrid.ReSort_BasePos(gameObject);
		_uiEmbattle.SetSeatsEffect();
		_uiEmbattle.CheckWarningTips();
        // For 0.3 s the parent's position is pinned every frame to its value at release,
        // countering movement from the re-sort.
        StartCoroutine(Reset(mParent, mParent.transform.localPosition));
	}

	IEnumerator Reset(Transform owner, Vector3 position) {
		Invoke("CloseIE", 0.3f);
		// This loop never ends by itself; CloseIE stops it through StopAllCoroutines, which also
		// stops any other coroutine on this component.
		for (; ; ) {
			owner.localPosition = position;
			yield return null;
		}
	}

	void CloseIE() {
		StopAllCoroutines();
	}
}

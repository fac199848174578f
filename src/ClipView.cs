/*
 * Shows a long list of data objects in a scrolling NGUI panel while creating only enough item
 * views to fill the visible area plus two extra lines. ClipView owns the data list and the view
 * list, and MyUIWrap, attached to the item root, receives both by reference through Init. MyUIWrap
 * rebinds views to data indexes as the panel moves or the scroll value changes. Every data edit
 * ends in VOChange, which returns surplus views to a hidden pool, recomputes the line count,
 * reapplies the scroll value and moves the focus mark. Slot positions come from cached
 * index-to-cell and cell-to-position maps, which are dropped whenever spacing or columns change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClipView : BaseView {
	public enum ShowCondition {
		Always,
		OnlyIfNeeded,
		WhenDragging,
	}
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded; // The visibility settings of the scroll bars.
	public BaseItem.Create createItem;
	public BaseItem.OnClick onClickItem;
	/// <summary>
	/// Data object currently focused; VOChange keeps it while it is still in the data list and
	/// otherwise falls back to the first entry.
	/// </summary>
	public object focusVO;

	/// <summary>
	/// Live views, at most itemMax of them, shared by reference with MyUIWrap, so once wrapping
	/// starts view i is no longer tied to data index i.
	/// </summary>
	public List<BaseItem> itemList;
	protected Queue<BaseItem> itemPoolQueue;
	protected List<object> itemVOList;
	/// <summary>
	/// Last list passed to ResetAllItem; the CountMax setter refills slots from it before padding
	/// with null.
	/// </summary>
	protected List<object> itemVOBackList;
	protected GameObject itemRoot;
	protected GameObject itemPoolRoot;
	protected GameObject itemGO;
	protected GameObject focusMark;
	protected int countMax;
	protected int maxPerLine = 1;
	protected Vector2 ceilSize;
	protected int itemMax = 1;
	protected Vector2 itemSize;
	private int focusIndex = -1;
	/// <summary>
	/// Both caches are keyed by data index and are cleared by Padding and MaxPerLine, because cell
	/// size or column count changes every entry.
	/// </summary>
	private Dictionary<int,Vector3> itemPosDic;
	private Dictionary<int,Vector2> itemPosIndexDic;
	private Vector3 focusStartPos;
	bool mHorizontal;			// Horizontal or vertical alignment?
	UIScrollView mScrollView;	// The scroll view that panel uses
	UIPanel mPanel;			// Clipping panel
	MyUIWrap wrapCom;
	Vector3[] corners;
	Vector3 panelStartPos;
	Vector3 panelStartClipOffset;
	bool ignoreVOChange;

	/// <summary>
	/// Needs itemRoot, ceilSize and corners, which InitStatic assigns, because the wrap component
	/// is fetched from itemRoot and UpdateItemMax reads the panel corners.
	/// </summary>
	public ClipView(GameObject go):base(go) {
		itemList = new List<BaseItem>();
		itemPoolQueue = new Queue<BaseItem>();
		itemVOList = new List<object>();
		itemVOBackList = new List<object>();
		itemPoolRoot = new GameObject("PoolRoot");
		// The pool root is parented under this view and kept inactive, so pooled views stay
		// hidden.
		itemPoolRoot.AddChild(mGO);
		itemPoolRoot.SetActive(false);

		wrapCom = MyUIWrap.Get(itemRoot);
		wrapCom.clipView = this;
		wrapCom.ceilSize = ceilSize;
		wrapCom.Init(itemList,itemVOList);
		wrapCom.maxPerLine = maxPerLine;
		UpdateItemMax();

		itemPosDic = new Dictionary<int, Vector3>();
		itemPosIndexDic = new Dictionary<int, Vector2>();
	}
	
	public Vector2 Padding {
		set {
			// Padding is added to the item collider size, e.g. an item of 100x40 with padding
			// (10,5) gives cells of 110x45.
			ceilSize = itemSize + value;
			wrapCom.ceilSize = ceilSize;
			itemPosDic.Clear();
			itemPosIndexDic.Clear();
			UpdateItemMax();
		}
	}

	public int MaxPerLine {
		set {
			maxPerLine = value;
			wrapCom.maxPerLine = value;
			itemPosDic.Clear();
			itemPosIndexDic.Clear();
			UpdateItemMax();
		}
	}

	public int CountMax {
		get {
			return countMax;
		}
		set {
			// Growing appends entries until the data list reaches the new count, taking each from
			// the last ResetAllItem list where one exists and null otherwise; shrinking removes
			// nothing here, and only the stored count changes.
			if(countMax != value){
				if(countMax < value){
					object emptVO = null;
					while(itemVOList.Count < value){
						AddItem<object>(itemVOBackList.Count > itemVOList.Count?itemVOBackList[itemVOList.Count]:emptVO);
					}
				}else{
				}
				countMax = value;
				VOChange();
			}
		}
	}

	public bool IsOpen {
		get {
			return mGO.activeSelf;
		}
	}

	public float ScrollValue {
		get {
			return wrapCom.scrollValue;
		}
		set {
			wrapCom.scrollValue = value;
		}
	}

	static object cfo<T>(T t){
		return (object)t;
	}

	#region init
	protected override void InitStatic() {
		mPanel = mTrans.Find("Panel").GetComponent<UIPanel>();
		panelStartClipOffset = mPanel.clipOffset;
		panelStartPos = mPanel.cachedTransform.localPosition;

		mScrollView = mPanel.GetComponent<UIScrollView>();
		mScrollView.momentumAmount = 40;
		mHorizontal = (mScrollView.movement == UIScrollView.Movement.Horizontal);

		itemGO = mTrans.Find("Item").gameObject;
		// Cell size starts as the template's BoxCollider size, so the template needs a
		// BoxCollider.
		itemSize = (itemGO.collider as BoxCollider).size;
		ceilSize = itemSize;
		UIDragScrollView _dragScrollView = itemGO.GetComponent<UIDragScrollView>();
		if (_dragScrollView != null) {
			_dragScrollView.scrollView = mScrollView;
		}
		NGUITools.SetActive(itemGO,false);
		
		itemRoot = mTrans.Find("Panel/ItemRoot").gameObject;
		// Aligning the root with the template makes data index 0 sit where the template was
		// placed.
		itemRoot.transform.position = itemGO.transform.position;
		
		// Panel corners in this view's local space; UpdateItemMax derives the visible line count
		// from corners 0 and 2.
		corners = mPanel.worldCorners;
		for (int i = 0; i < 4; i++) {
			Vector3 v = corners[i];
			v = mTrans.InverseTransformPoint(v);
			corners[i] = v;
		}

		Transform focusMarkTrans = itemGO.transform.Find("FocusMark");
		if(focusMarkTrans != null){
			focusMark = focusMarkTrans.gameObject;
			focusStartPos = focusMarkTrans.localPosition;
			// The focus mark moves from the template to the item root, so it survives the template
			// being hidden and scrolls with the list.
			focusMark.AddChild(itemRoot);
			focusMark.SetActive(false);
		}
	}

	public void ResetAllItem<T>(List<T> voList){
		if(voList == null) voList = new List<T>();
		// Suppresses the VOChange calls made by AddItem and RemoveRange below, so the list is
		// rebuilt with a single refresh at the end.
		ignoreVOChange = true;
		itemVOBackList = voList.ConvertAll<object>(
			t => (object)t
		);
		int L1 = itemVOList.Count;
		int L2 = voList.Count;
		int minL = Mathf.Min(L1,L2);
		int offsetL = Mathf.Abs(L1 - L2);
		T[] voArr = voList.ToArray();
		// Slots that both lists share are overwritten in place and keep their views; only the
		// length difference is added or removed.
		for (int i = 0; i < minL; ++i) {
			ResetItemAt((object)voArr[i],i);
		}
		if(L1 < L2){
			AddItem<T>(voList.GetRange(minL,offsetL));
		}else if(L1 > L2) {
			// New data shorter than a fixed CountMax keeps that many slots: extra entries are cut
			// off at CountMax and slots past the new data are set to null. Otherwise the list is
			// cut to the new data.
			if(countMax<=L2){
				RemoveRange(L2,offsetL);
			}else{
				RemoveRange(countMax,L1-countMax);
				for (int i = L2; i < countMax; ++i) {
					ResetItemAt(null,i);
				}
			}
		}

		ignoreVOChange = false;
		VOChange();
	}

	/// <summary>
	/// Out-of-range indexes are clamped to the nearest slot, so index 9 in a list of 5 overwrites
	/// slot 4; an empty list is left alone. Views show the new value only after the next refresh
	/// through VOChange.
	/// </summary>
	public void ResetItemAt(object vo , int index){
		int L = itemVOList.Count;
		if(L > 0){
			index = Mathf.Clamp(index,0,L-1);
			itemVOList[index] = vo;
		}
	}
	public void AddItem<T>(List<T> voList){
		T[] voArr = voList.ToArray();
		for (int i=0 , c = voArr.Length; i < c; ++i) {
			AddItem<T>(voArr[i]);
		}
		VOChange();
	}

	/// <summary>
	/// An invalid index removes nothing but still refreshes.
	/// </summary>
	public void RemoveItemAt(int index){
		int L = itemVOList.Count;
		if(index >= 0 && index < L){
			itemVOList.RemoveAt(index);
		}
		VOChange();
	}
	public void RemoveTheEnd(){
		int L = itemVOList.Count;
		if(L > 0){
			itemVOList.RemoveAt(L-1);
		}
		VOChange();
	}

	/// <summary>
	/// The count is cut to what remains after index, e.g. index 3 with count 10 on 5 entries
	/// removes 2.
	/// </summary>
	public void RemoveRange(int index , int count){
		int L = itemVOList.Count;
		if(index >= 0 && index < L){
			count = Mathf.Min(count,L-index);
			itemVOList.RemoveRange(index,count);
		}
		VOChange();
	}

	public void Clear(){
		int L = itemVOList.Count;
		if(L > 0){
			itemVOList.RemoveRange(0,L);
		}
		VOChange();
	}

	public void Refresh(){
		VOChange();
	}

	public void SetItemPosByIndex(BaseItem item , int index){
		item.LocalPos = GetItemPosByIndex(index);
		item.posIndex = GetItemPosIndex(index);
	}

	// 数据坐标
	Vector3 GetItemPosByIndex(int index){
		// Positions keep z at -1 from Vector3.back; x grows by one cell width per column and y
		// falls by one cell height per row, so cell (1,2) with 100x50 cells sits at (100,-100).
		Vector3 vec = Vector3.back;
		if(itemPosDic.ContainsKey(index)){
			vec = itemPosDic[index];
		}else {
			Vector2 idx = GetItemPosIndex(index);
			vec.x = idx.x*ceilSize.x;
			vec.y = -idx.y*ceilSize.y;
			itemPosDic.Add(index,vec);
		}
		return vec;
	}

	/// <summary>
	/// Maps a data index to (column, row). Vertical lists fill rows of maxPerLine from left to
	/// right, and horizontal lists fill columns from top to bottom. With maxPerLine 3, index 7
	/// gives (1,2) vertically and (2,1) horizontally, since index/maxPerLine is integer division.
	/// </summary>
	Vector3 GetItemPosIndex(int index){
		Vector2 idx;
		if(itemPosIndexDic.ContainsKey(index)){
			idx = itemPosIndexDic[index];
		}else{
			if(index >= 0){
				idx = mHorizontal?
				new Vector2(Mathf.CeilToInt(index/maxPerLine),index%maxPerLine):
				new Vector2(index%maxPerLine,Mathf.CeilToInt(index/maxPerLine));
			}else{
				// Negative indexes, reached when wrapping steps before the first entry, mirror the
				// layout: index -4 with maxPerLine 3 gives (1,-2) in a vertical list.
				idx = mHorizontal?
				new Vector2(-Mathf.CeilToInt((float)(-index)/maxPerLine),-index%maxPerLine):
				new Vector2(-index%maxPerLine,-Mathf.CeilToInt((float)(-index)/maxPerLine));
			}
			itemPosIndexDic.Add(index,idx);
		}
		return idx;
	}

	/// <summary>
	/// Data is always appended, but a view is only made while fewer than itemMax exist; pooled
	/// views are reused before new ones are instantiated from the template.
	/// </summary>
	void AddItem<T>(T vo){
		itemVOList.Add((object)vo);
		if(itemList.Count >= itemMax){
			return;
		}
		BaseItem item;
		if(itemPoolQueue.Count > 0){
			item = itemPoolQueue.Dequeue();
			item.cachedGO.AddChild(itemRoot);
			item.ResetItemVO((object)vo);
		}else {
			GameObject itemObj = (GameObject)GameObject.Instantiate(itemGO);
			itemObj.AddChild(itemRoot);
			item = createItem!=null?createItem(itemObj,(object)vo):new BaseItem(itemObj,(object)vo);
		}
		// Matching the root's active state keeps new views hidden while the list is hidden.
		item.Show(itemRoot.activeSelf);
		item.SetClickFunc(OnClickItem);
		// New views bind to consecutive data indexes in creation order.
		item.voIndex = itemList.Count;
		itemList.Add(item);
		SetItemPosByIndex(item,item.voIndex);
	}

	void UpdateItemMax(){
		// Visible lines come from the panel size: a panel 400 high over 100-high cells gives 4, so
		// itemMax = ceil(4+2) * maxPerLine = 12 with two per line. The two extra lines cover
		// partly visible rows while scrolling.
		float c = mHorizontal?((corners[2].x-corners[0].x)/ceilSize.x):((corners[2].y - corners[0].y)/ceilSize.y);
		itemMax = Mathf.CeilToInt(c+2f)*maxPerLine;
		wrapCom.itemMax = itemMax;
		wrapCom.viewLine = c;
		wrapCom.totalLine = Mathf.CeilToInt((float)itemVOList.Count/(float)maxPerLine);
	}
	#endregion

	#region update
	void VOChange(){
		if(ignoreVOChange)return;
		RecycleItem();
		wrapCom.totalLine = Mathf.CeilToInt((float)itemVOList.Count/(float)maxPerLine);

		// Assigning the scroll value to itself runs SetScrollValue, which clamps it, repositions
		// the panel for the new line count and rebinds every view.
		ScrollValue = wrapCom.scrollValue;
		focusIndex = -1;
		if(itemVOList.Count>0){
			if(focusVO == null) {
				focusVO = itemVOList[0];
				focusIndex = 0;
			}else {
				focusIndex = itemVOList.IndexOf(focusVO);
				if(focusIndex == -1 ){
					focusVO = itemVOList[0];
					focusIndex = 0;
				}
			}
		}else{
			focusVO = null;
		}
		// The mark sits at the template's offset plus the focused slot position, and is hidden
		// when the list is empty.
		if(focusMark != null){
			bool b  = focusIndex != -1 ;
			focusMark.SetActive(b);
			if(b)
				focusMark.transform.localPosition = focusStartPos + GetItemPosByIndex(focusIndex);
		}
	}

	void RecycleItem(){
		// Views are taken from the end, so the remaining views keep their positions; each is
		// reparented under the inactive pool root and queued for AddItem.
		while(itemList.Count > itemVOList.Count){
			BaseItem item = itemList[itemList.Count-1];
			item.cachedGO.AddChild(itemPoolRoot);
			item.Show(itemPoolRoot.activeSelf);
			itemPoolQueue.Enqueue(item);

			itemList.Remove(item);
		}
	}

	/// <summary>
	/// Focus follows the clicked view's current data and slot, and then the external handler runs.
	/// </summary>
	void OnClickItem(BaseItem source){
		focusVO = source.itemVO;
		focusIndex = source.voIndex;
		if(focusMark != null){
			focusMark.transform.localPosition = focusStartPos + source.LocalPos;
		}
		if(onClickItem != null){
			onClickItem(source);
		}
	}
	#endregion
}

public class MyUIWrap : MonoBehaviour
{
	public ClipView clipView;
	public int maxPerLine;
	public int itemMax;
	
	/// <summary>
	/// Scrolling is needed only when data lines exceed the visible lines.
	/// </summary>
	public virtual bool shouldMove { get { return totalLine > viewLine; } }
	protected int _totalLine;
	public int totalLine{
		get{
			return _totalLine;
		}set{
			_totalLine = value;
			// lineDelta is the scroll fraction of one line, e.g. 10 lines give 0.1; zero lines
			// give 1 instead of dividing by zero.
			lineDelta = _totalLine!=0?1f/_totalLine:1f;
		}
	}
	protected float lineDelta;
	public float viewLine;
	public Vector2 ceilSize;

	public float scrollValue { get { return _scrollValue; } set { SetScrollValue(value); } }
	protected float _scrollValue;
	protected bool mFirstTime = true;
	protected List<BaseItem> itemList = new List<BaseItem>();
	protected List<object> itemVOList = new List<object>();

	protected Vector3[] corners;
	protected Vector3 panelStartPos;
	protected Vector3 panelStartClipOffset;
	protected Vector2 itemSize;

	protected Transform mTrans;
	protected GameObject mGO;
	protected UIPanel mPanel;				// Scrolled panel
	protected UIScrollView mScroll;			// Scrolled panel
	protected UIScrollBar mScrollBar;		// Optional scroll bar
	protected bool findScroll;
	protected bool mHorizontal;				// Horizontal or vertical scrolling?

	private bool outOfRange;
	private bool mIgnoreCallbacks;

	public static MyUIWrap Get(GameObject go)
	{
		MyUIWrap wp = go.GetComponent<MyUIWrap>();
		if (wp == null) wp = go.AddComponent<MyUIWrap>();
		return wp;
	}

	public void Init(List<BaseItem> items,List<object> itemVOs){
		itemList = items;
		itemVOList = itemVOs;
	}

	protected virtual void Awake(){
		findScroll = CacheScrollView();
	}

	/// <summary>
	/// Runs once while playing. It disables the component if no usable scroll view was found,
	/// places the views, then follows panel movement through onClipMove and drives the scroll bar
	/// itself.
	/// </summary>
	void Start()
	{
		if (Application.isPlaying)
		{
			if(!findScroll)
			{
				enabled = false;
				return;
			}
			// 循环滚动初始化
			WrapContent();
			// 开始监听滚动面板移动
			mPanel.onClipMove = new UIPanel.OnClippingMoved(OnMove);
			// Forces at least one line, so the bar size below never divides by zero.
			_totalLine = _totalLine > 0?_totalLine:1;
			// 显示滚动条的情况
			if (mScrollBar != null)
			{
				mScrollBar.onChange.Clear();
				EventDelegate.Add(mScrollBar.onChange, OnScrollBar);
				mScrollBar.alpha = (mScroll.showScrollBars == UIScrollView.ShowCondition.Always || shouldMove) ? 1f : 0f;
				// Bar size is the visible fraction, e.g. 4 of 10 lines gives 0.4.
				mScrollBar.barSize = viewLine/_totalLine;
			}
		}
	}

	void OnDisable()
	{
		if (!findScroll) return;

		mScroll.currentMomentum = Vector3.zero;
		mScroll.DisableSpring();
	}

	void LateUpdate()
	{
		if(!findScroll)return;
		// Fades the bar in at 6 alpha per second while scrolling is possible, and under
		// WhenDragging only during a drag or momentum; otherwise it fades out at 3 per second, so
		// a full fade-out takes a third of a second.
		if (mScroll.showScrollBars != UIScrollView.ShowCondition.Always && mScrollBar)
		{
			float delta = RealTime.deltaTime;
			
			bool vis = false;
			if (mScroll.showScrollBars != UIScrollView.ShowCondition.WhenDragging ||
			    mScroll.isDragging ||
			    (mScroll.currentMomentum.magnitude > 0.01f))
			{
				vis = shouldMove;
			}
			
			float alpha = mScrollBar.alpha;
			
			alpha += vis ? delta * 6f : -delta * 3f;
			alpha = Mathf.Clamp01(alpha);
			
			if (mScrollBar.alpha != alpha) mScrollBar.alpha = alpha;
		}
	}

	protected bool CacheScrollView()
	{
		if (findScroll) return true;

		mTrans = transform;
		mGO = gameObject;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		panelStartPos = mPanel.cachedTransform.localPosition;
		panelStartClipOffset = mPanel.clipOffset;

		mScroll = mPanel.GetComponent<UIScrollView>();
		if (mScroll == null) return false;

		// 禁用禁用scrollview拖动，拖动不超过时
		mScroll.disableDragIfFits = true;
		mScroll.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;

		// The scroll bar is taken off the scroll view and kept here, so this component sets its
		// value and size from line counts. A scroll view that moves on neither single axis is
		// rejected.
		if (mScroll.movement == UIScrollView.Movement.Horizontal)
		{
			mHorizontal = true;
			mScrollBar = mScroll.horizontalScrollBar as UIScrollBar;
			mScroll.horizontalScrollBar = null;
		}
		else if (mScroll.movement == UIScrollView.Movement.Vertical)
		{
			mHorizontal = false;
			mScrollBar = mScroll.verticalScrollBar as UIScrollBar;
			mScroll.verticalScrollBar = null;
		}
		else return false;
		return true;
	}

	protected virtual void OnMove(UIPanel panel)
	{
		UpdateScrollBar();
		if(!outOfRange) WrapContent();
	}

	// 更新滚动条的相关数据
	protected virtual void UpdateScrollBar()
	{
		if (shouldMove)
		{
			// 计算滚动比例
			Vector3 tDis = mPanel.cachedTransform.localPosition - panelStartPos;
			// Scroll value is panel travel over scrollable travel: with 10 lines, 4 visible and
			// 100-unit cells, moving the panel up 300 gives 300 / 600 = 0.5. Horizontal travel is
			// negated because content moves left.
			if(mHorizontal)	_scrollValue = -tDis.x / ((_totalLine-viewLine)*ceilSize.x);
			else _scrollValue = tDis.y / ((_totalLine-viewLine)*ceilSize.y);
			// 更新滑动条
			if (mScrollBar != null)
			{
				// The flag stops this value set from re-entering OnScrollBar.
				mIgnoreCallbacks = true;
				mScrollBar.value = _scrollValue;
				mScrollBar.barSize = viewLine*lineDelta;
				mIgnoreCallbacks = false;
			}
			// 设置滚动面板是否要和范围限制
			outOfRange = (_scrollValue < lineDelta || _scrollValue > 1f);
			mScroll.restrictWithinPanel = outOfRange;
		}
	}

	// 滑动条移动开始监听及滚动回调
	protected void OnScrollBar()
	{
		if (!mIgnoreCallbacks){
			mIgnoreCallbacks = true;
			_scrollValue = mScrollBar.value;
			ScrollValueChange();
			mIgnoreCallbacks = false;
		}
	}

	// 滑动比例回调，移动panel和itemwrap
	protected void ScrollValueChange(){
		if (shouldMove){
			// Inverse of UpdateScrollBar: a value of 0.5 with 10 lines, 4 visible and 100-unit
			// cells moves 300 units. Position and clip offset shift in opposite directions, so the
			// clip area stays in place while the content moves.
			Vector2 dis = _scrollValue * (_totalLine - viewLine) * ceilSize;
			Vector3 pos = mPanel.cachedTransform.localPosition;
			Vector3 clipOffset = mPanel.clipOffset;
			if (mHorizontal){
				pos.x = panelStartPos.x - dis.x;
				clipOffset.x = panelStartClipOffset.x+dis.x;
			}else{
				pos.y = panelStartPos.y + dis.y;
				clipOffset.y = panelStartClipOffset.y-dis.y;
			}
			mPanel.cachedTransform.localPosition = pos;
			mPanel.clipOffset = clipOffset;
		}else{
			// 滚不动时还原panel
			mPanel.cachedTransform.localPosition = panelStartPos;
			mPanel.clipOffset = panelStartClipOffset;
		}
		
		UpdateAllItem();
	}

	protected void SetScrollValue(float tValue)
	{
		// The value is clamped to 0..1 and stored even before the scroll view is found; momentum
		// and spring are cleared so the panel does not drift from the set position.
		_scrollValue = Mathf.Clamp01(tValue);
		if (!findScroll) return;
		
		mScroll.currentMomentum = Vector3.zero;
		mScroll.DisableSpring();

		mIgnoreCallbacks = true;
		ScrollValueChange();
		if (mScrollBar != null && mScrollBar.enabled){
			mScrollBar.value = _scrollValue;
		}
		mIgnoreCallbacks = false;
	}

	// 更新条目数据
	protected virtual void UpdateAllItem(){
		float totalHide = _totalLine - viewLine - 1f;
		totalHide = totalHide>0?totalHide:0f;
		int lineIndex = Mathf.FloorToInt(_scrollValue * totalHide);
		lineIndex = lineIndex>1?lineIndex-1:0;
		int minIndex = lineIndex*maxPerLine;
		for (int i = 0 , c = itemList.Count; i < c; ++i) {
			BaseItem item = itemList[i];
			Vector3 v3 = Vector3.back;
			int index = minIndex+i;
			UpdateItem(item , index);
		}
	}
	
	// 计算条目拖动循环范围和滚动panel最大滚动范围，循环更新条目
	protected virtual void WrapContent()
	{
		// Wrapping starts only once the full set of itemMax views exists; until then every data
		// entry has its own view.
		if(itemList.Count < itemMax){
			return;
		}
		
		// 通过panel计算panle在当前位置可以显示的内容范围
		Vector3[] newCorners = mPanel.worldCorners;
		for (int i = 0; i < 4; i++) {
			Vector3 v = newCorners[i];
			v = mTrans.InverseTransformPoint(v);
			newCorners[i] = v;
		}

		// 计算panle中心点
		Vector3 center = Vector3.Lerp(newCorners[0], newCorners[2], 0.5f);
		
		// 根据视图item的数量及item大小估算循环的范围
		int L = itemVOList.Count;
		// A view farther than half the loop span from the panel centre jumps itemMax indexes, a
		// whole set of lines, to the other side. With 4 visible lines and 100-unit rows the limit
		// is ceil(6)*100*0.5 = 300. Vertically, views far below the centre step back and views far
		// above step forward; horizontally, views far left step forward. Views in range are only
		// shown or hidden according to whether their index has data.
		for (int index = 0; index < itemMax; index++)
		{
			BaseItem item = itemList[index];
			Vector3 v3 = item.LocalPos;
			int realIndex = item.voIndex;
			if (mHorizontal) {
				float offset1 = ceilSize.x * Mathf.CeilToInt(viewLine + 2f) * 0.5f;
				float offset2 = offset1 *2;
				float d = v3.x - center.x;
				if (d < -offset1){
					realIndex = realIndex+itemMax;
					UpdateItem(item, realIndex);
				}else if (d > offset1){
					realIndex = realIndex-itemMax;
					UpdateItem(item, realIndex);
				}
				else NGUITools.SetActive(item.cachedGO, (realIndex >=0 && realIndex < L), false);
			}else {
				float offset3 = ceilSize.y * Mathf.CeilToInt(viewLine + 2f) * 0.5f;
				float offset4 = offset3 *2;
				float d = v3.y - center.y;
				if (d < -offset3){
					realIndex = realIndex - itemMax;
					UpdateItem(item, realIndex);
				}else if (d > offset3){
					realIndex = realIndex + itemMax;
					UpdateItem(item, realIndex);
				}
				else NGUITools.SetActive(item.cachedGO, (realIndex >=0 && realIndex < L), false);
			}
		}
	}

	/// <summary>
	/// Position is set even for indexes outside the data, so the view keeps its slot for later
	/// wrapping; data is bound only for valid indexes.
	/// </summary>
	protected virtual void UpdateItem(BaseItem item, int voIndex)
	{
		bool isValid = voIndex >= 0 && voIndex < itemVOList.Count;
		NGUITools.SetActive(item.cachedGO, isValid, false);
		item.voIndex = (voIndex);
		clipView.SetItemPosByIndex(item,voIndex);
		if (isValid){
			item.ResetItemVO(itemVOList[voIndex]);
		}
	}
}

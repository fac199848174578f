/*
 * Holds the card objects of one formation row and lays them out. List order is the membership: the
 * ReSort_* methods add or drop a card, renumber seats through RestSeat, refresh warnings, and move
 * cards with SetPosition, either at once or by a spring. A full row passes its last card to
 * GridOhter. Enabled grids register in the static GList, and Reposition is a separate child-based
 * layout that Update runs once repositionNow has enabled the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyUiGrid : UIWidgetContainer {

	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int Row;
	/// <summary>
	/// Order here decides each card's seat and slot; index 0 is the first seat.
	/// </summary>
	public List<GameObject> List;
	private bool _activeSort = false;
	public bool StartReposition = false;
	private UiEmbattle _uiEmbattle;
	public MyUiGrid GridOhter;
	public List<BattleConfig> RowMs;
	public Arrangement arrangement;
	public int maxPerLine;
	private bool mReposition;
	private UIPanel mPanel;
	private bool mInitDone;

	/// <summary>
	/// Every enabled grid, added in OnEnable and removed in OnDisable.
	/// </summary>
	public static List<MyUiGrid> GList = new List<MyUiGrid>();

    void OnDisable()
    {
        GList.Remove(this);
    }

	void OnEnable() {
		GList.Add(this);
	}

	/// <summary>
	/// Mark the grid as needing to be repositioned.
	/// </summary>
	public bool repositionNow
	{
		// Only true has an effect: it enables the component so the next Update calls Reposition.
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	void Start ()
	{
		_uiEmbattle = NGUITools.FindInParents<UiEmbattle>(transform.parent);
		RowMs = new List<BattleConfig>();

		if (!mInitDone) Init();
		if (StartReposition)
			Reposition();
		enabled = false;
	}

	void Init ()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	public void ItemRemove(GameObject ob) {
		if (List.Contains(ob)) List.Remove(ob);
	}

	/// <summary>
	/// Rebuilds RowMs from List order with a 1-based position, so the second card in row 2 is asked
	/// for (2, 2).
	/// </summary>
	public List<BattleConfig> SetSeat() {
		int i = 1;
		RowMs.Clear();
		foreach (GameObject obj in List) {
			BattleConfig battleConfig = obj.GetComponent<CardItem>().GetMySeat(Row, i);
			RowMs.Add(battleConfig);
			i++;
		}
		return RowMs;
	}

	void Update ()
	{
		if (mReposition) Reposition();
	}
	
	[ContextMenu("Execute")]
	public void Reposition ()
	{
        // In play mode before Init, an active grid defers the layout to the next Update.
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}

		if (!mInitDone) Init();

		mReposition = false;
		Transform myTrans = transform;
		int x = 0;
		int y = 0;

		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);

			if (!NGUITools.GetActive(t.gameObject)) continue;

			float depth = t.localPosition.z;
			// x only decreases, so Horizontal children land at 0, -cellWidth, -2*cellWidth;
			// inactive children take no slot.
			Vector3 pos = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);

			t.localPosition = pos;

			x--;
			
			t.gameObject.SetActive(false);
			t.gameObject.SetActive(true);
		}

		if (mPanel != null) mPanel.ConstrainTargetToBounds(myTrans, true);
	}

	public void ReSort_Auto(GameObject ob,bool noAnimation =false) {
		SetTargetInfo(ob);
		RestSeat();
		SetPosition(noAnimation);
	}

	public void ReSort_BasePos(GameObject ob,bool noAnimation =false) {
		if (List.Contains(ob)) return;
		// A row holds three cards; when full, the last card moves to GridOhter before the new one
		// is added.
		if (List.Count == 3)
		{
			RemoveObToOtherRow();
		}
		SetTargetInfo(ob);
		SortList_BasePos();
		RestSeat();
		CheckWarning();
		SetPosition(noAnimation);
	}

	public void ReSort_Null(bool noAnimation =false) {
		RestSeat();
		CheckWarning();
		SetPosition(noAnimation);
	}

	public void ReSort_Add(GameObject ob, bool noAnimation =false) {
		if (List.Contains(ob)) {
			SetPosition(noAnimation);
			return;
		}
		SetTargetInfo(ob);
		RestSeat();
		CheckWarning();
		SetPosition(noAnimation);
	}

	public void Remove(GameObject ob) {
		if (!List.Contains(ob)) return;
		List.Remove(ob);
		ob.transform.parent = _uiEmbattle.Bag;
		ReSort_Null();
	}

	public void Clear() {
		if (List.Count == 0 ) return;
		List.Clear();
	}

	private void RemoveObToOtherRow() {
		if (List.Count == 0) return;
		GameObject ob = List[List.Count - 1];
		List.Remove(ob);
		GridOhter.ReSort_BasePos(ob);
	}

	private void SortList_BasePos() {
		// Orders by descending local x; the difference is cast to int, so cards less than one unit
		// apart compare equal.
		List.Sort(delegate(GameObject o1, GameObject o)
		{
			return (int)(o.transform.localPosition.x - o1.transform.localPosition.x);
		});
	}

	private void SetTargetInfo(GameObject target) {
		List.Add(target);
		target.transform.parent = transform;
		target.SetActive(false);
		target.SetActive(true);
	}

	private void RestSeat() {
		for (int i = 0; i < List.Count; i++) {
			CardItem cardItem = List[i].GetComponent<CardItem>();
			if (cardItem.MyHerosMs != null) {
				// Seats run three per row: with Row 2, index 0 gives seat 4 and index 2 gives seat
				// 6. Cards without MyHerosMs keep their old seat.
				cardItem.MyHerosMs.seat = (Row - 1) * 3 + i + 1;
				cardItem.MyHeroSeat = (Row - 1) * 3 + i + 1;
			}
		}
		if (!_uiEmbattle) _uiEmbattle = NGUITools.FindInParents<UiEmbattle>(transform.parent);
	}

	public void SortItemBySeat() {
	}

	/// <summary>
	/// 设置List中伙伴的位置关系
	/// </summary>
	public void SetPosition(bool noAnimation=false) {
		// Slots are cellWidth times -1, -2, -3 on x with z at -Row; with cellWidth 200 the second
		// card goes to x -400.
		int i = -1;
		foreach (GameObject target in List) {
			Vector3 newpos = new Vector3(cellWidth * i, 0,-Row );
			target.transform.localPosition += new Vector3(0.7f,0,0);
			if (noAnimation) {
				target.transform.localPosition = newpos;
			} else {
				SpringPosition sp = SpringPosition.Begin(target, newpos, 15);
				// Each spring adds its own handler, so OnFinish_Pos runs once per card that
				// finishes moving.
				sp.onFinished += OnFinish_Pos;
			}
			i--;
		}
	}

	void CheckWarning()
	{
		foreach (GameObject target in List)
		{
			target.GetComponent<CardItem>().SetWarning();
		}
	}

	void OnFinish_Pos()
	{
		foreach (GameObject target in List)
		{
			BoxCollider boxC = target.GetComponent<BoxCollider>();		
			boxC.center = new Vector3(0,0,-2);
		} 
	}
}

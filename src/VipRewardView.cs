/*
 * Builds five RewardGrid slots for RewardSlotView from children named Item1 to Item5, stored in
 * gridList in the same order.
 */
using UnityEngine;


public class VipRewardView : RewardSlotView {

	public VipRewardView(GameObject go) : base(go){}

    private int gridNum = 5;

    protected override void InitStatic()
    {
        RewardGrid temp = null;
        GameObject tempGrid = null;

        gridList = new RewardGrid[gridNum];

        for (int i = 0; i < gridNum; i++)
        {
            tempGrid = mTrans.Find("Item" + (i + 1)).gameObject;
            temp = new RewardGrid(tempGrid);
            gridList[i] = temp;
        }
    }
}

/*
 * Counts each card draw reported through CardAdd and shows the running total on the Value label.
 */
using UnityEngine;

public class GetCardOp : MonoBehaviour {

    public UILabel Value;
    public int Count = 0;

    /// <summary>
    /// 当抽取一次卡之后触发事件
    /// </summary>
    public void CardAdd(RoleData roleData)
    {
        Count += 1;
        Value.text = Count.ToString();
    }

}

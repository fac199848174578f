/*
 * Drives the main menu intro with NGUI tweens and LeanTween. Start calls Go, which enables the
 * TweenPosition on DiZuo. StartAnimation shows the smoke and the ignore box, then shakes this
 * object along local X before calling Go. ItemAnimationGo rotates each item in turn and reveals
 * its numbered label under Menu_go. Each finished rotation hides IgnoreBox_go and enables every
 * item's BoxCollider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuAnimation : MonoBehaviour
{
    public GameObject SmokeStart;
    public AnimationCurve ItemRoCurve;
    public GameObject RoteIner;
    public GameObject DiZuo;
    public List<GameObject> Itemlist;
    public List<Vector3> ItemsPosList;
    public List<float> ItemsStr;//物品动画力量
    public List<float> ItemRoValue;//物品转动角度

    public GameObject Guide;
    public GameObject Menu_go;
    public GameObject IgnoreBox_go;


    void Start()
    {
        Go();
    }

    void OnEnable()
    {
    }
    void StartAnimation()
    {
        IgnoreBox_go.SetActive(true);
        // The target is 8 units right of the current local X. The object ping-pongs five times
        // between here and there, each leg taking 0.07 s after a 0.3 s delay.
        float x = transform.localPosition.x + 8;
        SmokeStart.SetActive(true);
        LeanTween.moveLocalX(gameObject, x, 0.07f).setDelay(0.3f).setLoopCount(5).setLoopType(LeanTweenType.pingPong).setOnComplete(Go);

    }


    void Go()
    {
        DiZuo.GetComponent<TweenPosition>().enabled = true;
    }

    void StartRoteOut()
    {
    }

    void OnFinishRoOut()
    {
    }

    IEnumerator ItemAnimationGo()
    {
        yield return new WaitForSeconds(0.3f);
        // Itemlist, ItemRoValue and Menu_go's children "Label0", "Label1", and so on must match by
        // index. The coroutine waits 0.3 s first, then 0.1 s before each item.
        for (int i = 0; i < Itemlist.Count; i++)
        {
            yield return new WaitForSeconds(0.1f);
            LeanTween.rotateZ(Itemlist[i], ItemRoValue[i], 1.5f).setEase(ItemRoCurve)
                .setOnComplete(OnFinishMoveAnim);
            // FindChild returns null when no child has that name, and the chained gameObject
            // access then throws.
            Menu_go.transform.FindChild("Label" + i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Called once per item tween, so the colliders come back as soon as the first item finishes.
    /// </summary>
    void OnFinishMoveAnim()
    {
        IgnoreBox_go.SetActive(false);
        foreach (var VARIABLE in Itemlist)
        {
            VARIABLE.GetComponent<BoxCollider>().enabled = true;
        }
    }

    void Value(float val)
    {

    }

    IEnumerator OnValue()
    {
        yield return new WaitForSeconds(4);
       
    }

    /// <summary>
    /// Shows the child named "Label" of the item at nIndex 1.1 s after the coroutine starts.
    /// </summary>
    IEnumerator OnFinishItemRo(int nIndex)
    {
        GameObject ob = Itemlist[nIndex];
        yield return new WaitForSeconds(1.1f);
        ob.transform.FindChild("Label").gameObject.SetActive(true);
    }

    void ItemGo(GameObject ob, Vector3 pos, float strang)
    {
        // Springs ob toward pos with the given strength using NGUI's SpringPosition.
        SpringPosition.Begin(ob, pos, strang);
    }



}

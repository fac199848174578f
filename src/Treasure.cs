/*
 * Drives a treasure box that drops onto a target, opens on a click or through AutoOpen, and flings
 * its item sprite to a position taken from PlotManagerCom. GoAni places and drops the box and
 * hooks the click. OpenTreasure runs the timed open sequence, updates the shared open count in
 * DataSource and ends in Clear, which re-enables the collider for the next use.
 */
using UnityEngine;
using System.Collections;

//宝箱
public class Treasure : MonoBehaviour
{
    public SkeletonAnimation SkeletonAnimation;
    public GameObject TreasureBox;//宝箱模型
    public GameObject Stuff;//宝箱物品
    public Transform DropTarget;//物体掉下的位置
    public UISprite Sprite;
    public GameObject Suipian;
    public GameObject Lingshi;
    public UILabel NumLabel;
    public Color[] MyColors;
    public HeroConfig MyHeroConfig;

    public AnimationCurve AnimationCurve1;
    public AnimationCurve AnimationCurve2;
    public PlotManagerCom PlotManagerCom;
    public Vector3 TreasurePos;
    public bool BOpen;//是否已经打开
    public bool BSet;//是否已经设置过
    public UIAtlas CardAtlas;
    public UIAtlas EquipAtlas;
    public UIAtlas OtherAtlas;
    public void GoAni(Vector3 pos)
    {

        // Integer Random.Range excludes the maximum, so the offset is -10 to 9. The box starts 2
        // units above pos and drops to DropTarget's height in 0.5 s.
        int x = UnityEngine.Random.Range(-10, 10);
        transform.position = new Vector3(pos.x + x, pos.y + 2, pos.z + -1);
        TreasureBox.SetActive(true);
        SkeletonAnimation.state.SetAnimation(0, "A", true);
        LeanTween.moveY(gameObject, DropTarget.position.y, 0.5f).setEase(AnimationCurve2);
        UIEventListener.Get(TreasureBox).onClick = ClickTreasure;
    }
    /// <summary>
    /// Outside INFINITI mode Clear runs first. It re-enables the collider, so the collider must be
    /// disabled after it to block a second click during the open.
    /// </summary>
    void ClickTreasure(GameObject obj)
    {
        if (GameManager.GAMEMODE == GameManager.GameMODE.INFINITI)
        {
            TreasureBox.GetComponent<BoxCollider>().enabled = false;
            StartCoroutine(OpenTreasure());
            return;
        }
        Clear();
        TreasureBox.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(OpenTreasure());
    }
    /// <summary>
    /// Timeline: the box opens at 0. At 0.5 s the item appears, rises for 0.5 s, then moves for 0.3
    /// s to TreasurePos and clears BWaitToOpenTreasure. At 0.7 s the box hides, and at 1.7 s the
    /// item hides and Clear runs.
    /// </summary>
    IEnumerator OpenTreasure()
    {
        TreasurePos = PlotManagerCom.TreasurePos.position;
        BOpen = true;
        //箱子打开
        SkeletonAnimation.skeleton.SetSlotsToSetupPose();
        SkeletonAnimation.state.SetAnimation(0, "B", false);
        yield return new WaitForSeconds(0.5f);
        Stuff.SetActive(true);
        Stuff.transform.position = gameObject.transform.position;
        LeanTween.moveLocalY(Stuff, 150, 0.5f).setOnComplete(() =>
        {
            LeanTween.move(Stuff, TreasurePos, 0.3f).setOnComplete(() =>
            {
                DataSource.BWaitToOpenTreasure = false;
            });
        });

        DataSource.OpenTreasureNum++;
        PlotManagerCom.SetTreasure(DataSource.OpenTreasureNum);
        yield return new WaitForSeconds(0.2f);
        //箱子关闭
        SkeletonAnimation.skeleton.SetSlotsToSetupPose();
        SkeletonAnimation.state.SetAnimation(0, "A", true);
        TreasureBox.SetActive(false);
        yield return new WaitForSeconds(1f);
        Stuff.SetActive(false);
        Clear();
    }

    public void SetItem(string sprname, bool showSui, bool showLing, int type, int num = 1, int colorvalue = 0)
    {
        // type 1, 2 or 3 picks the card, equipment or other atlas; any other value keeps the
        // current atlas. colorvalue must be a valid MyColors index.
        switch (type)
        {
            case 1:
                Sprite.atlas = CardAtlas;
                break;
            case 2:
                Sprite.atlas = EquipAtlas;
                break;
            case 3:
                Sprite.atlas = OtherAtlas;
                break;
        }
        Stuff.GetComponent<UISprite>().color = MyColors[colorvalue];
        Sprite.spriteName = sprname;
        Suipian.SetActive(showSui);
        Lingshi.SetActive(showLing);
        NumLabel.text = num.ToString();
    }

    public void Clear()
    {
        Suipian.SetActive(false);
        Lingshi.SetActive(false);
        BSet = false;
        BOpen = false;
        TreasureBox.GetComponent<BoxCollider>().enabled = true;
    }

    public void AutoOpen()
    {
        TreasureBox.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(OpenTreasure());
    }
}

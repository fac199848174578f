/*
 * Plays the evolve animation: Setup fills the old and new card views, and StarGo shows the old
 * card for ShowTime, then the new one for twice as long, and finally hides UITool.jinHua. Init
 * creates the two card views only once, on the first Setup or Reset.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 进化动画: the card before evolving, then the evolved card with its new star, then the effect
/// closes.
/// </summary>
public class EvolveManager : MonoBehaviour
{
    public float ShowTime = 1.5f;

    private CardItemView _oldCard;
    private CardItemView _newCard;

    void Init()
    {
        if (_oldCard != null)
        {
            return;
        }
        _oldCard = new CardItemView(transform.Find("OldCard").gameObject, null);
        _newCard = new CardItemView(transform.Find("NewCard").gameObject, null);
    }

    public void Reset()
    {
        Init();
        StopAllCoroutines();
        _oldCard.Show(false);
        _newCard.Show(false);
    }

    public void Setup(HeroConfig oldData, HeroConfig newData)
    {
        Init();
        _oldCard.ResetItemVO(oldData);
        _newCard.ResetItemVO(newData);
    }

    /// <summary>
    /// Call Setup first, which creates the card views.
    /// </summary>
    public void StarGo()
    {
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        _oldCard.Show(true);
        yield return new WaitForSeconds(ShowTime);
        _oldCard.Show(false);
        _newCard.Show(true);
        yield return new WaitForSeconds(ShowTime * 2);
        UITool.jinHua.gameObject.SetActive(false);
    }
}

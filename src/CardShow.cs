using System.Collections;
using UnityEngine;

/// <summary>
/// 好卡展示: shows a drawn card of high quality big for a moment, then hides again.
/// </summary>
public class CardShow : MonoBehaviour
{
    public CardMsLoad Card;
    public float ShowTime = 2.8f;

    public void SetCardShow(HeroConfig config)
    {
        if (Card == null)
        {
            Card = GetComponentInChildren<CardMsLoad>(true);
        }
        gameObject.SetActive(true);
        if (Card != null)
        {
            Card.Setup(config);
            Card._Message.text = config.Name;
        }
        StopAllCoroutines();
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(ShowTime);
        gameObject.SetActive(false);
    }
}

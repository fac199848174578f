using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 十连抽的卡牌网格: lays the drawn cards out row by row, showing one after another with the music
/// muted, then shows the again and back buttons.
/// </summary>
public class CardGrid : MonoBehaviour
{
    public GameObject PreCard;
    public GameObject AgainBtn;
    public GameObject BackBtn;
    public int PerLine = 5;
    public float CellWidth = 220f;
    public float CellHeight = 300f;
    public float ShowInterval = 0.3f;

    /// <summary>
    /// The music volume from before the draw, given back when the player leaves.
    /// </summary>
    public float MusicVolume;

    private bool _muted;
    private List<GameObject> _cards = new List<GameObject>();

    public void Setup(List<HeroConfig> configs, List<bool> bSuipians, List<LianChou.MyHero.CardType> cardTypes, List<int> amounts)
    {
        Clear();
        ResetBtn();
        if (!_muted)
        {
            MusicVolume = AudioTool.musicVolume;
            _muted = true;
        }
        AudioTool.musicVolume = 0;
        StartCoroutine(ShowCards(configs, bSuipians, cardTypes, amounts));
    }

    IEnumerator ShowCards(List<HeroConfig> configs, List<bool> bSuipians, List<LianChou.MyHero.CardType> cardTypes, List<int> amounts)
    {
        GameObject prefab = PreCard != null ? PreCard : LianChou.Instance.PreCardMsLoad;
        int rows = (configs.Count + PerLine - 1) / PerLine;
        for (int i = 0; i < configs.Count; i++)
        {
            GameObject card = (GameObject)Instantiate(prefab);
            card.transform.parent = transform;
            int row = i / PerLine;
            int col = i % PerLine;
            int inRow = Mathf.Min(PerLine, configs.Count - row * PerLine);
            card.transform.localPosition = new Vector3((col - (inRow - 1) * 0.5f) * CellWidth, ((rows - 1) * 0.5f - row) * CellHeight, 0);
            card.transform.localScale = Vector3.one;
            _cards.Add(card);
            CardMsLoad cardMs = card.GetComponent<CardMsLoad>();
            cardMs.Setup(configs[i], bSuipians[i]);
            cardMs._Message.text = cardTypes[i] == LianChou.MyHero.CardType.Frame
                ? configs[i].Name + "碎片x" + amounts[i]
                : configs[i].Name;
            cardMs._Message.gameObject.SetActive(true);
            card.SetActive(true);
            yield return new WaitForSeconds(ShowInterval);
        }
        if (AgainBtn != null)
            AgainBtn.SetActive(true);
        if (BackBtn != null)
            BackBtn.SetActive(true);
    }

    /// <summary>
    /// Leaves the draw: the cards go and the next draw records the music volume again.
    /// </summary>
    public void Reset()
    {
        _muted = false;
        Clear();
    }

    public void ResetBtn()
    {
        if (AgainBtn != null)
            AgainBtn.SetActive(false);
        if (BackBtn != null)
            BackBtn.SetActive(false);
    }

    public void Clear()
    {
        StopAllCoroutines();
        foreach (GameObject card in _cards)
        {
            if (card != null)
                Destroy(card);
        }
        _cards.Clear();
    }
}

/*
 * Shows a grid of hero cards. Setup activates the object, splits each MyHero entry into four
 * parallel lists (HeroConfig, BSuipian flag, amount, card type) for CardGrid.Setup, moves the
 * camera to a fixed local position and stores an optional callback. AgainBtn clears the grid and
 * passes this GameObject to that callback. BackBtn and OnDisable reset the grid and deactivate the
 * object. Awake sets the static Instance to this component.
 */
using UnityEngine;
using System.Collections.Generic;


public class LianChou : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static LianChou Instance;

    public List<string> NameList;
    public CardGrid CardGrid;

    public GameObject Camera;
    public GameObject PreCardMsLoad;

    AgainBtnCallback _callback;


    public GameObject PreEf;

    /// <summary>
    /// Local camera position that every Setup call applies.
    /// </summary>
    Vector3 posCamera = new Vector3(1.42f, 0, 0);

    void Awake()
    {
        Instance = this;
    }

    void Print(List<HeroConfig> configs)
    {
        foreach (var VARIABLE in configs)
        {
        }
    }

    public void Setup(List<MyHero> configs,AgainBtnCallback callback = null)
    {
        gameObject.SetActive(true);
        List<HeroConfig> cs = new List<HeroConfig>();
        List<bool> bss = new List<bool>();
        List<int> amounts = new List<int>();
        List<MyHero.CardType> cts = new List<MyHero.CardType>();
        // Index i of all four lists describes configs[i]. An empty configs list passes four empty
        // lists.
        for (int i = 0; i < configs.Count; i++)
        {
            cs.Add(configs[i].HeroConfig);
            bss.Add(configs[i].BSuipian);
            amounts.Add(configs[i].amount);
            cts.Add(configs[i]._CardType);
        }
        CardGrid.Setup(cs, bss,cts,amounts);
        Camera.transform.localPosition = posCamera;

        // Replaced on every Setup, so passing no callback drops an earlier one, and AgainBtn then
        // only resets the grid.
        _callback = callback;
    }

    public void AgainBtn()
    {
        this.CardGrid.Clear();
        this.CardGrid.ResetBtn();
        if (_callback != null)
        {
            _callback(gameObject);
        }
    }

    public struct MyHero
    {
        public HeroConfig HeroConfig;
        public bool BSuipian;
        public int amount;

        public CardType _CardType;

        public enum CardType
        {
            Card,
            Frame
        }
    }

    public void BackBtn()
    {
        // Copies the grid's music volume into the global audio setting before the grid is reset.
        AudioTool.musicVolume = CardGrid.MusicVolume;
        CardGrid.Reset();
        Clear();
    }

    public void Clear()
    {
        gameObject.SetActive(false);

    }

    /// <summary>
    /// Runs when Clear deactivates the object, so BackBtn ends up calling CardGrid.Reset a second
    /// time here.
    /// </summary>
    void OnDisable()
    {
        CardGrid.Reset();
        CardGrid.ResetBtn();
        Clear();
    }

    public delegate void AgainBtnCallback(GameObject ob);
}

/*
 * Refreshes the store's free-draw countdowns and prices once per second while the object is
 * enabled. Each tick it estimates server time and works out when the diamond, famous and coin
 * draws next become free, using the role's last-draw ticks and free intervals. It then writes
 * either a countdown or the fixed free text into the labels. It also mirrors the price or free
 * text of the selected draw type into SeFamousLabel, and it sets FamousFree and CoinFree for other
 * code to read.
 */
using UnityEngine;
using System;

public class StoreGetCardTime : MonoBehaviour
{
    public UILabel TimeLabel;
    public UILabel FamousTimeLabel;
    public UILabel CoinTimeLabel;
    public UILabel MengjiangCostLabel;
    public UILabel FamousCostLabel;
    public UILabel CoinCostLabel;
    public UILabel SeFamousLabel;
    public StoreGetCardView.MyGetCardType CurrentShowType = StoreGetCardView.MyGetCardType.Famous;
    public bool CoinFree;
    public bool FamousFree;
    public TimeSpan tspan3;
    public TimeSpan famouTimeSpan1;
    public TimeSpan coinSpan;
    void Start()
    {

    }
	// Update is called once per frame
	void Update () 
	{
	}
    void OnEnable()
    {
        // Runs AutoFlashTime at once and then every second. OnDisable cancels it, so a hidden
        // store stops updating.
        InvokeRepeating("AutoFlashTime",0,1);
    }
    void OnDisable()
    {
        CancelInvoke("AutoFlashTime");
    }

    void AutoFlashTime()
    {
        // Shifts the local UTC clock by the stored server-minus-local tick offset to approximate
        // server time, then converts it to local time to match the deadlines below.
        DateTime now = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).ToLocalTime();
        // A DateTime built from raw ticks has unspecified kind, which ToLocalTime treats as UTC.
        // Adding the free interval gives the moment the draw becomes free again.
        DateTime LastGetAllTime = new DateTime(UIDataManager.Instance.roleGetCardRecordConfig.LastGetDiamondCardTick).ToLocalTime().AddHours(UIDataManager.Instance.roleGetCardRecordConfig.GetDiamondCardFreeHour);
        DateTime lastGetProbDiamondTime = new DateTime(UIDataManager.Instance.roleGetCardRecordConfig.LastGetProbDiamodCardTick).ToLocalTime().AddHours(UIDataManager.Instance.roleGetCardRecordConfig.GetProbDiamondCardFreeHour);
        DateTime lastGetCoinTime = new DateTime(UIDataManager.Instance.roleGetCardRecordConfig.LastGetCoinCardTick).ToLocalTime().AddMinutes(UIDataManager.Instance.roleGetCardRecordConfig.GetCoinCardFreeMin);

        coinSpan = lastGetCoinTime - now;
        tspan3 = LastGetAllTime - now;
        famouTimeSpan1 = lastGetProbDiamondTime - now;
        // A negative span means the deadline has passed and the draw is free now.
        if (tspan3.Ticks < 0)
        {
            TimeLabel.text = string.Empty;
            MengjiangCostLabel.text = "免费";
        }
        else
        {
            // Days are folded into hours, so a span of 1 day 2 h 5 min 7 s shows as 26:05:07.
            TimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (24 * tspan3.Days) + tspan3.Hours, tspan3.Minutes, tspan3.Seconds) + " 后免费";

            GetNewCardPriceConfig c3 = DataReader.cardPricesConfig[GetNewCardType.Diamond];
            MengjiangCostLabel.text = c3.Price.ToString();
        }

        if (famouTimeSpan1.Ticks < 0)
        {
            FamousTimeLabel.text = string.Empty;
            FamousCostLabel.text = "免费";
            if (CurrentShowType == StoreGetCardView.MyGetCardType.Famous)
            {
                SeFamousLabel.text = "免费";
            }
            FamousFree = true;
        }
        else
        {
            FamousTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (24 * famouTimeSpan1.Days) + famouTimeSpan1.Hours, famouTimeSpan1.Minutes, famouTimeSpan1.Seconds) + " 后免费";

            GetNewCardPriceConfig c4 = DataReader.cardPricesConfig[GetNewCardType.ProbDiamond];
            FamousCostLabel.text = c4.Price.ToString();
            if (CurrentShowType == StoreGetCardView.MyGetCardType.Famous)
            {
                SeFamousLabel.text = c4.Price.ToString();
            }

            FamousFree = false;
        }

        // The coin price is written before the branches below, which may overwrite it with the
        // free text.
        GetNewCardPriceConfig c1 = DataReader.cardPricesConfig[GetNewCardType.Coin];
        CoinCostLabel.text = c1.Price.ToString();
        if (CurrentShowType == StoreGetCardView.MyGetCardType.Coin)
        {
            SeFamousLabel.text = c1.Price.ToString();
        }

        // Reaching the daily free-coin cap takes priority over the timer. The price stays in place
        // and CoinFree is false.
        if (UIDataManager.Instance.roleGetCardRecordConfig.CurFreeDailyCoinCount >=
            UIDataManager.Instance.roleGetCardRecordConfig.MaxFreeDailyCoinCount)
        {
            CoinTimeLabel.text = "免费次数:0/5";
            CoinFree = false;
        }
        else if (coinSpan.Ticks < 0)
        {
            // Shows how many free coin draws remain; for example, 2 used of 5 gives 3/5.
            CoinTimeLabel.text = "免费次数:" +
                                 (UIDataManager.Instance.roleGetCardRecordConfig.MaxFreeDailyCoinCount -
                                 UIDataManager.Instance.roleGetCardRecordConfig.CurFreeDailyCoinCount) + "/" +
                                 UIDataManager.Instance.roleGetCardRecordConfig.MaxFreeDailyCoinCount ;
            CoinCostLabel.text = "免费";

            if (CurrentShowType == StoreGetCardView.MyGetCardType.Coin)
            {
                SeFamousLabel.text = "免费";
            }
            CoinFree = true;
        }
        else
        {
            CoinFree = false;
            // This countdown shows only the hours, minutes and seconds parts of the span.
            CoinTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", coinSpan.Hours, coinSpan.Minutes, coinSpan.Seconds) + " 后免费";
        }

        
    }
}

// Stands in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission, TDGAVirtualCurrency):
// nothing is reported or recorded.
using System.Collections.Generic;

public enum AccountType
{
    ANONYMOUS
}

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId) { }

    public static void OnEnd() { }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters) { }
}

public class TDGAAccount
{
    private TDGAAccount() { }

    public static TDGAAccount SetAccount(string accountId)
    {
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type) { }

    public void SetLevel(int level) { }

    public void SetGameServer(string gameServer) { }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { }

    public static void OnCompleted(string missionId) { }

    public static void OnFailed(string missionId, string cause) { }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType) { }

    public static void OnChargeSuccess(string orderId) { }

    public static void OnReward(double virtualCurrencyAmount, string reason) { }
}

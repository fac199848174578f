/*
 * Static wrappers over ExchangeBase.Send for the server calls, grouped by path area: user, role,
 * notice, card, fight, pvp, shop, activity, friend, sociaty, equip, fief and debug. Each method
 * passes a literal path of the form api/<area>/<method name>, then its callback and error, then
 * its own arguments in the order they are declared. The class keeps no state and every method
 * returns void, so a caller sees a result only inside the callback. The callback's type argument
 * is the only place a call's reply type is stated, and both delegates default to null, so a
 * request can be sent with no one listening for the reply.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 服务器请求：每个方法发一个请求，成功时以回复调用 callback，失败时调用 error（若有）
/// </summary>
public class Cmds1
{
    /// <summary>
    /// Login by device: sends the device id string and the platform number, and the reply is a
    /// User.
    /// </summary>
    public static void LoginByDevice(string deviceId, int platId, Action<User> callback = null, Action<string> error = null)
    {
        // The trailing arguments reach Send by position after the two delegates, so swapping
        // deviceId and platId here would swap them in the request.
        ExchangeBase.Send("api/user/LoginByDevice", callback, error, deviceId, platId);
    }

    /// <summary>
    /// Sends a whole UserCode object rather than a bare string, unlike UseActivationCode in the
    /// activity area, and only a bool comes back.
    /// </summary>
    public static void UseLoginActivationCode(UserCode userCode, Action<bool> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/user/UseLoginActivationCode", callback, error, userCode);
    }

    /// <summary>
    /// The sex flag here is a bool, while MakeNick sends sex as a string.
    /// </summary>
    public static void GetRandomName(bool sex, Action<string> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/user/GetRandomName", callback, error, sex);
    }

    /// <summary>
    /// Sends one log text; a bool is all the callback gets.
    /// </summary>
    public static void HandleErrorLog(string log, Action<bool> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/user/HandleErrorLog", callback, error, log);
    }

    /// <summary>
    /// Looks up a Role by user id; GetNewRoleInfo below takes no id and replies with RoleInfo
    /// instead.
    /// </summary>
    public static void GetRoleInfo(string userId, Action<Role> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GetRoleInfo", callback, error, userId);
    }

    public static void GetNewRoleInfo(Action<RoleInfo> callback = null, Action<string> error = null)
    {
        // No arguments follow the delegates, so Send gets only the path, callback and error.
        ExchangeBase.Send("api/role/GetNewRoleInfo", callback, error);
    }

    /// <summary>
    /// Nick and sex go as two strings in that order; the reply is a string.
    /// </summary>
    public static void MakeNick(string nick, string sex, Action<string> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/MakeNick", callback, error, nick, sex);
    }

    /// <summary>
    /// Sends the step number as an int; the reply is also an int.
    /// </summary>
    public static void SetTutorialStep(int step, Action<int> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/SetTutorialStep", callback, error, step);
    }

    /// <summary>
    /// Replies with a list of FirstGetNewCardConfig.
    /// </summary>
    public static void GetFirstGetNewCardList(Action<List<FirstGetNewCardConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GetFirstGetNewCardList", callback, error);
    }

    /// <summary>
    /// Picks by int index, not by id, and the full Role comes back.
    /// </summary>
    public static void SelectInitCard(int index, Action<Role> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/SelectInitCard", callback, error, index);
    }

    /// <summary>
    /// The card is named by string id here; the reply is RoleInfo.
    /// </summary>
    public static void SetHeadCard(string cardId, Action<RoleInfo> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/SetHeadCard", callback, error, cardId);
    }

    /// <summary>
    /// Sends a LimitIdEum value; the reply is a bool.
    /// </summary>
    public static void SetLimitOpen(LimitIdEum limitId, Action<bool> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/SetLimitOpen", callback, error, limitId);
    }

    /// <summary>
    /// Sends a SaveGuideNum object; the reply is a dictionary from string to string.
    /// </summary>
    public static void SaveNewbiGuide(SaveGuideNum guide, Action<Dictionary<string, string>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/SaveNewbiGuide", callback, error, guide);
    }

    /// <summary>
    /// The reply is a plain list of ints.
    /// </summary>
    public static void GetRoleStarRewRec(Action<List<int>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GetRoleStarRewRec", callback, error);
    }

    /// <summary>
    /// The reply is a single StageClearRecordConfig.
    /// </summary>
    public static void GetMapStarList(Action<StageClearRecordConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GetMapStarList", callback, error);
    }

    /// <summary>
    /// The reply is a single RoleDailyLoginRewRecordConfig.
    /// </summary>
    public static void GetRoleDailyRewRec(Action<RoleDailyLoginRewRecordConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GetRoleDailyRewRec", callback, error);
    }

    /// <summary>
    /// Takes no arguments and replies with RewardConfig, the reply type most calls in this class
    /// share.
    /// </summary>
    public static void GainDailyLoginRewards(Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GainDailyLoginRewards", callback, error);
    }

    /// <summary>
    /// The reply is a RoleChargeRecordConfig.
    /// </summary>
    public static void GetRoleChargeRec(Action<RoleChargeRecordConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GetRoleChargeRec", callback, error);
    }

    /// <summary>
    /// The reply is a RoleGetCardRecordConfig.
    /// </summary>
    public static void GetRoleGetCardRec(Action<RoleGetCardRecordConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GetRoleGetCardRec", callback, error);
    }

    /// <summary>
    /// Takes no arguments; replies with RewardConfig, not a Role.
    /// </summary>
    public static void GetNewRole(Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GetNewRole", callback, error);
    }

    /// <summary>
    /// The talent is named by an int id; the reply is RewardConfig.
    /// </summary>
    public static void TalentUpgrade(int talentId, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/TalentUpgrade", callback, error, talentId);
    }

    /// <summary>
    /// The task is named by a string id; the reply is RewardConfig.
    /// </summary>
    public static void GainTaskReward(string taskId, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GainTaskReward", callback, error, taskId);
    }

    /// <summary>
    /// Chapter then index, both ints; Send receives them in that order.
    /// </summary>
    public static void GetStarPass(int chapter, int index, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/role/GetStarPass", callback, error, chapter, index);
    }

    /// <summary>
    /// Notice area: replies with a list of NoticeConfig.
    /// </summary>
    public static void GetNoticeList(Action<List<NoticeConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/notice/GetNoticeList", callback, error);
    }

    /// <summary>
    /// The notice is named by string id and the reply is RewardConfig.
    /// </summary>
    public static void ReadedNotice(string noticeId, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/notice/ReadedNotice", callback, error, noticeId);
    }

    /// <summary>
    /// Replies with a list of PublicNoticeConfig, a separate type from NoticeConfig.
    /// </summary>
    public static void GetPublicNoticeList(Action<List<PublicNoticeConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/notice/GetPublicNoticeList", callback, error);
    }

    /// <summary>
    /// The GetNewCardType value is the only argument; the reply is RewardConfig.
    /// </summary>
    public static void GetNewCard(GetNewCardType type, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/GetNewCard", callback, error, type);
    }

    /// <summary>
    /// Takes no arguments; the reply is a ShowCardConfig.
    /// </summary>
    public static void GetShowCard(Action<ShowCardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/GetShowCard", callback, error);
    }

    /// <summary>
    /// Takes no arguments; the reply is a CardCollectionConfig.
    /// </summary>
    public static void GetCardCollection(Action<CardCollectionConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/GetCardCollection", callback, error);
    }

    /// <summary>
    /// EvolveCard and UpgradeCard send the same UseCards1 type to different paths and both reply
    /// with RewardConfig.
    /// </summary>
    public static void EvolveCard(UseCards1 useCards, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/EvolveCard", callback, error, useCards);
    }

    public static void UpgradeCard(UseCards1 useCards, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/UpgradeCard", callback, error, useCards);
    }

    /// <summary>
    /// Sends a list of string card ids in one request; the reply is RoleInfo, not RewardConfig.
    /// </summary>
    public static void SellCards(List<string> cardIds, Action<RoleInfo> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/SellCards", callback, error, cardIds);
    }

    /// <summary>
    /// The fragment is named by a string.
    /// </summary>
    public static void FragmentCombining(string fragmentName, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/FragmentCombining", callback, error, fragmentName);
    }

    /// <summary>
    /// Card id first, then the int level.
    /// </summary>
    public static void HeroSkillUpgrade(string cardId, int level, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/HeroSkillUpgrade", callback, error, cardId, level);
    }

    /// <summary>
    /// Unlike the other card calls this one names the hero by int index, and the reply is a string.
    /// </summary>
    public static void LockHero(int index, Action<string> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/LockHero", callback, error, index);
    }

    /// <summary>
    /// Same int index and string reply as LockHero, on its own path.
    /// </summary>
    public static void UnLockHero(int index, Action<string> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/UnLockHero", callback, error, index);
    }

    /// <summary>
    /// The card is named by string id; the reply is RewardConfig.
    /// </summary>
    public static void Zhuling(string cardId, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/card/Zhuling", callback, error, cardId);
    }

    /// <summary>
    /// Chapter then stage, the same int pair GetStageInfo sends and BuyData carries.
    /// </summary>
    public static void Fight(int chapter, int stage, Action<FightCallBackConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/Fight", callback, error, chapter, stage);
    }

    /// <summary>
    /// Win and WinTenTime send the same WinInfo type but reply with RewardConfig and
    /// GetShaoDanReward1Config.
    /// </summary>
    public static void Win(WinInfo winInfo, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/Win", callback, error, winInfo);
    }

    public static void WinTenTime(WinInfo winInfo, Action<GetShaoDanReward1Config> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/WinTenTime", callback, error, winInfo);
    }

    /// <summary>
    /// Chapter then stage; the reply is a ZhenConfig.
    /// </summary>
    public static void GetStageInfo(int chapter, int stage, Action<ZhenConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/GetStageInfo", callback, error, chapter, stage);
    }

    /// <summary>
    /// The reply is a dictionary of NpcDialogConfig keyed by string.
    /// </summary>
    public static void GetNpcDialogList(Action<Dictionary<string, NpcDialogConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/GetNpcDialogList", callback, error);
    }

    /// <summary>
    /// The zhen goes as a string, followed by an int type; the reply is a bool.
    /// </summary>
    public static void SetDefaultZhen(string zhen, int type, Action<bool> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/SetDefaultZhen", callback, error, zhen, type);
    }

    /// <summary>
    /// Replies with a list of StrongEnimyCreateConfig; GetStrongEnemy below fetches one of them by
    /// string id.
    /// </summary>
    public static void GetEnemyList(Action<List<StrongEnimyCreateConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/GetEnemyList", callback, error);
    }

    public static void GetStrongEnemy(string enemyId, Action<StrongEnimyCreateConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/GetStrongEnemy", callback, error, enemyId);
    }

    /// <summary>
    /// Sends enemy id, damage and health in that order.
    /// </summary>
    public static void WinToEnemy(string enemyId, int damage, int health, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/WinToEnemy", callback, error, enemyId, damage, health);
    }

    /// <summary>
    /// Replies with a list of ZhenConfig, the same type ReStartLiLian gives back.
    /// </summary>
    public static void GetAllLiLianList(Action<List<ZhenConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/GetAllLiLianList", callback, error);
    }

    /// <summary>
    /// The stage is an int here, while FightToLiLian and WinToLiLian take a string stageId.
    /// </summary>
    public static void GetLiLianCardsInfo(int stage, Action<Dictionary<int, List<LiLianCardInfoConfig>>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/GetLiLianCardsInfo", callback, error, stage);
    }

    /// <summary>
    /// Sends a whole dictionary of the same type GetLiLianCardsInfo replies with, and gets a bool.
    /// </summary>
    public static void SaveLiLianCardsInfo(Dictionary<int, List<LiLianCardInfoConfig>> cardsInfo, Action<bool> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/SaveLiLianCardsInfo", callback, error, cardsInfo);
    }

    /// <summary>
    /// stageId then zhen, both strings; the reply has the same type as Fight's.
    /// </summary>
    public static void FightToLiLian(string stageId, string zhen, Action<FightCallBackConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/FightToLiLian", callback, error, stageId, zhen);
    }

    /// <summary>
    /// The cards go as one string after the stage id.
    /// </summary>
    public static void WinToLiLian(string stageId, string cards, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/WinToLiLian", callback, error, stageId, cards);
    }

    public static void ReStartLiLian(Action<List<ZhenConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fight/ReStartLiLian", callback, error);
    }

    /// <summary>
    /// PvP area: the rival list comes back as a dictionary keyed by int.
    /// </summary>
    public static void GetPvPRivalList(Action<Dictionary<int, JjcRole>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/pvp/GetPvPRivalList", callback, error);
    }

    /// <summary>
    /// A ListTypes value picks the list; the reply is a JjcRoleAndRank.
    /// </summary>
    public static void GetPvPTop10(ListTypes listType, Action<JjcRoleAndRank> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/pvp/GetPvPTop10", callback, error, listType);
    }

    /// <summary>
    /// Sends a JjcSaveConfig; the reply is a Role.
    /// </summary>
    public static void PvPFinish(JjcSaveConfig saveConfig, Action<Role> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/pvp/PvPFinish", callback, error, saveConfig);
    }

    /// <summary>
    /// Takes no arguments; the reply is a list of JjcLogConfig.
    /// </summary>
    public static void Revenge(Action<List<JjcLogConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/pvp/Revenge", callback, error);
    }

    /// <summary>
    /// Takes a ShopItemType enum; UpdateShopItemList below sends the same argument and gets the
    /// same reply type on another path.
    /// </summary>
    public static void GetShopItemList(ShopItemType type, Action<ShopItemListConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/shop/GetShopItemList", callback, error, type);
    }

    public static void UpdateShopItemList(ShopItemType type, Action<ShopItemListConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/shop/UpdateShopItemList", callback, error, type);
    }

    /// <summary>
    /// Sends a BuyData object, whose shop type is a string, unlike the ShopItemType enum the other
    /// shop calls take.
    /// </summary>
    public static void BuyShopItem(BuyData buyData, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/shop/BuyShopItem", callback, error, buyData);
    }

    /// <summary>
    /// Index, item id and shop type in that order.
    /// </summary>
    public static void BuyAShopItem(int index, string itemId, ShopItemType type, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/shop/BuyAShopItem", callback, error, index, itemId, type);
    }

    /// <summary>
    /// The charge is named by string id; the reply is RewardConfig.
    /// </summary>
    public static void Charge(string chargeId, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/shop/Charge", callback, error, chargeId);
    }

    /// <summary>
    /// The gift is named by string id; the reply is RewardConfig.
    /// </summary>
    public static void GetBuyGiftList(string giftId, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/shop/GetBuyGiftList", callback, error, giftId);
    }

    /// <summary>
    /// Activity area: replies with a list of ActivityConfig.
    /// </summary>
    public static void GetActivityList(Action<List<ActivityConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/activity/GetActivityList", callback, error);
    }

    /// <summary>
    /// The activity is named by string id; the reply is RewardConfig.
    /// </summary>
    public static void AcitivtyReward(string activityId, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/activity/AcitivtyReward", callback, error, activityId);
    }

    /// <summary>
    /// Replies with a list of SevenActivityListConfig.
    /// </summary>
    public static void GetSevenActiveList(Action<List<SevenActivityListConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/activity/GetSevenActiveList", callback, error);
    }

    /// <summary>
    /// Day then index, both ints.
    /// </summary>
    public static void GetSevenAcitivtyReward(int day, int index, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/activity/GetSevenAcitivtyReward", callback, error, day, index);
    }

    /// <summary>
    /// Sends a plain string code, unlike UseLoginActivationCode's UserCode object.
    /// </summary>
    public static void UseActivationCode(string code, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/activity/UseActivationCode", callback, error, code);
    }

    /// <summary>
    /// The only call here whose reply is a list of RewardConfig rather than one.
    /// </summary>
    public static void HandleGetTurntableResult(int type, Action<List<RewardConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/activity/HandleGetTurntableResult", callback, error, type);
    }

    /// <summary>
    /// Replies with a list of TurntableUserConfig.
    /// </summary>
    public static void HandleGetTurntableUserList(Action<List<TurntableUserConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/activity/HandleGetTurntableUserList", callback, error);
    }

    /// <summary>
    /// Friend area: SendInvite, AcceptInvite, RefuseInvite and RemoveFriend reply with the same
    /// FriendBag type as this list call.
    /// </summary>
    public static void GetFriendList(Action<FriendBag> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/friend/GetFriendList", callback, error);
    }

    public static void SendInvite(string playId, Action<FriendBag> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/friend/SendInvite", callback, error, playId);
    }

    /// <summary>
    /// Inviting by nick replies with a single FriendConfig instead of a FriendBag.
    /// </summary>
    public static void SendInviteByNick(string nick, Action<FriendConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/friend/SendInviteByNick", callback, error, nick);
    }

    public static void AcceptInvite(string playId, Action<FriendBag> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/friend/AcceptInvite", callback, error, playId);
    }

    public static void RefuseInvite(string playId, Action<FriendBag> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/friend/RefuseInvite", callback, error, playId);
    }

    public static void RemoveFriend(string playId, Action<FriendBag> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/friend/RemoveFriend", callback, error, playId);
    }

    /// <summary>
    /// Replies with a list of FriendInfo.
    /// </summary>
    public static void RandomHelpRoles(Action<List<FriendInfo>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/friend/RandomHelpRoles", callback, error);
    }

    /// <summary>
    /// Replies with lists of FriendInfo keyed by int.
    /// </summary>
    public static void GetHelperList(Action<Dictionary<int, List<FriendInfo>>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/friend/GetHelperList", callback, error);
    }

    /// <summary>
    /// Sociaty area: replies with one SociatyConfig.
    /// </summary>
    public static void GetMySociaty(Action<SociatyConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/GetMySociaty", callback, error);
    }

    public static void GetSociatyList(Action<List<SociatyConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/GetSociatyList", callback, error);
    }

    /// <summary>
    /// Despite the plural name, the reply is one SociatyConfig.
    /// </summary>
    public static void GetSociatysByName(string name, Action<SociatyConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/GetSociatysByName", callback, error, name);
    }

    /// <summary>
    /// Four strings in the order name, icon, desc, notice; the reply pairs a SociatyConfig with a
    /// RewardConfig in one KeyValuePair.
    /// </summary>
    public static void CreateSociaty(string name, string icon, string desc, string notice, Action<KeyValuePair<SociatyConfig, RewardConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/CreateSociaty", callback, error, name, icon, desc, notice);
    }

    /// <summary>
    /// Takes the same first three strings as CreateSociaty, without notice; the reply is only a
    /// SociatyConfig.
    /// </summary>
    public static void ModifySociatyInfo(string name, string icon, string desc, Action<SociatyConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/ModifySociatyInfo", callback, error, name, icon, desc);
    }

    /// <summary>
    /// Takes no arguments; the reply is a bool, as in LeaveSociaty.
    /// </summary>
    public static void DissolveSociaty(Action<bool> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/DissolveSociaty", callback, error);
    }

    public static void LeaveSociaty(Action<bool> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/LeaveSociaty", callback, error);
    }

    /// <summary>
    /// AddSociatyByScId, CancelAddSociaty, GetRoleApplyList, GetAddSociatyList and AgreeAddSociaty
    /// all reply with a list of SociatyApplyConfig.
    /// </summary>
    public static void AddSociatyByScId(string sociatyId, Action<List<SociatyApplyConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/AddSociatyByScId", callback, error, sociatyId);
    }

    public static void CancelAddSociaty(string sociatyId, Action<List<SociatyApplyConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/CancelAddSociaty", callback, error, sociatyId);
    }

    public static void GetRoleApplyList(Action<List<SociatyApplyConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/GetRoleApplyList", callback, error);
    }

    public static void GetAddSociatyList(string sociatyId, Action<List<SociatyApplyConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/GetAddSociatyList", callback, error, sociatyId);
    }

    /// <summary>
    /// The application id, then a bool agree, so one path serves both answers.
    /// </summary>
    public static void AgreeAddSociaty(string applyId, bool agree, Action<List<SociatyApplyConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/AgreeAddSociaty", callback, error, applyId, agree);
    }

    /// <summary>
    /// HandleSociatyMemberList, EnhanceSociatyMember and RemoveSociatyMember all reply with a list
    /// of SociatyMemberConfig.
    /// </summary>
    public static void HandleSociatyMemberList(string sociatyId, Action<List<SociatyMemberConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/HandleSociatyMemberList", callback, error, sociatyId);
    }

    public static void EnhanceSociatyMember(string roleId, Action<List<SociatyMemberConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/EnhanceSociatyMember", callback, error, roleId);
    }

    public static void RemoveSociatyMember(string roleId, Action<List<SociatyMemberConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/RemoveSociatyMember", callback, error, roleId);
    }

    /// <summary>
    /// Like CreateSociaty, the reply is a KeyValuePair of SociatyConfig and RewardConfig.
    /// </summary>
    public static void SociatyDonation(string donationId, Action<KeyValuePair<SociatyConfig, RewardConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/SociatyDonation", callback, error, donationId);
    }

    /// <summary>
    /// The science is named by string id; the reply is an int.
    /// </summary>
    public static void SociatyUpdateScience(string scienceId, Action<int> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/SociatyUpdateScience", callback, error, scienceId);
    }

    /// <summary>
    /// Takes no arguments; the reply is a SociatyShowListConfig.
    /// </summary>
    public static void GetSociatyShowList(Action<SociatyShowListConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/GetSociatyShowList", callback, error);
    }

    /// <summary>
    /// The reply is a Role.
    /// </summary>
    public static void GetSociatyFatigue(Action<Role> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/GetSociatyFatigue", callback, error);
    }

    /// <summary>
    /// Takes no arguments; the reply is RewardConfig, while GetSociatyDrawList below replies with a
    /// SociatyDrawShowConfig.
    /// </summary>
    public static void GetSociatySociatyDraw(Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/GetSociatySociatyDraw", callback, error);
    }

    public static void GetSociatyDrawList(Action<SociatyDrawShowConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/sociaty/GetSociatyDrawList", callback, error);
    }

    /// <summary>
    /// Equip area: one EquipmentChange in, one EquipmentChangeBack out.
    /// </summary>
    public static void HandleEquipmentChange(EquipmentChange change, Action<EquipmentChangeBack> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/equip/HandleEquipmentChange", callback, error, change);
    }

    /// <summary>
    /// List form of the call above: a list of EquipmentChange in, a list of EquipmentChangeBack
    /// out.
    /// </summary>
    public static void HandleEquipmentDown(List<EquipmentChange> changes, Action<List<EquipmentChangeBack>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/equip/HandleEquipmentDown", callback, error, changes);
    }

    /// <summary>
    /// Replies with one EquipmentBag, while the fragment synthesis below replies with a list of
    /// them.
    /// </summary>
    public static void HandleEquipmentSynthesis(EquipmentSynthesis synthesis, Action<EquipmentBag> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/equip/HandleEquipmentSynthesis", callback, error, synthesis);
    }

    public static void HandleEquipmentFragmentSynthesis(string fragmentName, Action<List<EquipmentBag>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/equip/HandleEquipmentFragmentSynthesis", callback, error, fragmentName);
    }

    /// <summary>
    /// Sends a list of EquipmentSell; the reply is an int.
    /// </summary>
    public static void HandleEquipmentSell(List<EquipmentSell> sells, Action<int> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/equip/HandleEquipmentSell", callback, error, sells);
    }

    /// <summary>
    /// Fief area: takes no arguments; the reply is a RoleFiefConfig.
    /// </summary>
    public static void HandleRoleFiefList(Action<RoleFiefConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleRoleFiefList", callback, error);
    }

    /// <summary>
    /// An int type selects the harvest; the reply is a HarvestConfig, as from
    /// HandleCounryFiefHarvest and HandleRoleBattleFinish.
    /// </summary>
    public static void HandleRoleFiefHarvest(int type, Action<HarvestConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleRoleFiefHarvest", callback, error, type);
    }

    /// <summary>
    /// Sends a RoleFiefUpgrade object; the reply is a bool.
    /// </summary>
    public static void HandleRoleFiefUpgrade(RoleFiefUpgrade upgrade, Action<bool> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleRoleFiefUpgrade", callback, error, upgrade);
    }

    /// <summary>
    /// The zhen goes as a string; the reply is a FiefWaveConfig.
    /// </summary>
    public static void HandleSetFiefZhen(string zhen, Action<FiefWaveConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleSetFiefZhen", callback, error, zhen);
    }

    /// <summary>
    /// Replies with a GetRoleFief; HandleGetOneRoleFief below gets the same type for a given player
    /// id.
    /// </summary>
    public static void HandleGetOpponent(Action<GetRoleFief> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleGetOpponent", callback, error);
    }

    public static void HandleGetOneRoleFief(string playerId, Action<GetRoleFief> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleGetOneRoleFief", callback, error, playerId);
    }

    /// <summary>
    /// HandleRoleBattleFinish and HandleCountyBattleFinish send the same FiefBattleInfo type, but
    /// reply with HarvestConfig and CountyFiefConfig.
    /// </summary>
    public static void HandleRoleBattleFinish(FiefBattleInfo battleInfo, Action<HarvestConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleRoleBattleFinish", callback, error, battleInfo);
    }

    /// <summary>
    /// Takes no arguments; the reply is a list of FiefLogConfig.
    /// </summary>
    public static void HandleFiefRevengeList(Action<List<FiefLogConfig>> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleFiefRevengeList", callback, error);
    }

    /// <summary>
    /// Replies with a CountyFiefConfig, the same type the county battle and give-up calls return.
    /// </summary>
    public static void HandleCounryFiefList(Action<CountyFiefConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleCounryFiefList", callback, error);
    }

    /// <summary>
    /// The fief is named by an int id; the reply is a CountyFiefInfo.
    /// </summary>
    public static void HandleCountyFiefRole(int fiefId, Action<CountyFiefInfo> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleCountyFiefRole", callback, error, fiefId);
    }

    public static void HandleCounryFiefHarvest(int fiefId, Action<HarvestConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleCounryFiefHarvest", callback, error, fiefId);
    }

    public static void HandleCountyBattleFinish(FiefBattleInfo battleInfo, Action<CountyFiefConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleCountyBattleFinish", callback, error, battleInfo);
    }

    /// <summary>
    /// The fief is named by an int id; the reply is a CountyFiefConfig.
    /// </summary>
    public static void HandleCountyGiveUp(int fiefId, Action<CountyFiefConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/fief/HandleCountyGiveUp", callback, error, fiefId);
    }

    /// <summary>
    /// Debug area: the reward goes as one string; the reply is RewardConfig.
    /// </summary>
    public static void DebugGetReward(string reward, Action<RewardConfig> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/debug/DebugGetReward", callback, error, reward);
    }

    /// <summary>
    /// Takes no arguments; the reply is a bool.
    /// </summary>
    public static void DebugGetEnemy(Action<bool> callback = null, Action<string> error = null)
    {
        ExchangeBase.Send("api/debug/DebugGetEnemy", callback, error);
    }
}

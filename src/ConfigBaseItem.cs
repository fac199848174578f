/*
 * Defines the protobuf-net base type for config table rows. Each ProtoInclude attribute registers
 * a subclass under its own field tag, so a value typed as ConfigBaseItem is written with its
 * concrete subclass and read back as that subclass. The subtype tags start at 100 so they stay
 * clear of the base's own member tag. Changing or reusing a tag would make previously serialized
 * data decode as a different type or fail.
 */
using ProtoBuf;


/// <summary>
/// 配置表类
/// </summary>
[ProtoContract]
[ProtoInclude(100, typeof(SkillConfig))]
[ProtoInclude(101, typeof(EffectConfig))]
[ProtoInclude(102, typeof(ZhenConfig))]
[ProtoInclude(103, typeof(AssistSkillConfig))]
[ProtoInclude(104, typeof(ShopConfig))]
[ProtoInclude(106, typeof(ChargeConfig))]
[ProtoInclude(107, typeof(FragmentConfig))]
[ProtoInclude(108, typeof(TaskTableConfig))]
[ProtoInclude(109, typeof(NoticeConfig))]
[ProtoInclude(111, typeof(NpcDialogConfig))]
[ProtoInclude(112, typeof(StrongEnimyCreateConfig))]
[ProtoInclude(113, typeof(ActivityConfig))]
[ProtoInclude(114, typeof(VIPConfig))]
[ProtoInclude(115, typeof(ShopItemConfig))]
[ProtoInclude(116, typeof(ShopItemListConfig))]
[ProtoInclude(117, typeof(SociatyConfig))]
[ProtoInclude(118, typeof(SociatyMemberConfig))]
[ProtoInclude(119, typeof(LimitConfig))]
[ProtoInclude(121, typeof(HeroSimpleConfig))]
[ProtoInclude(122, typeof(LiLianCardInfoConfig))]
[ProtoInclude(123, typeof(TalentConfig))]
[ProtoInclude(125, typeof(VIPGiftConfig))]
[ProtoInclude(126, typeof(RoleLevelConfig))]
[ProtoInclude(127, typeof(SociatyDrawCoinConfig))]
[ProtoInclude(128, typeof(SociatyDonationConfig))]
[ProtoInclude(129, typeof(SociatyScienceConfig))]
[ProtoInclude(130, typeof(ZhuLingStoneConfig))]
[ProtoInclude(131, typeof(SevenActivityListConfig))]
[ProtoInclude(132, typeof(TaskSimpleConfig))]
[ProtoInclude(133, typeof(EnemyConfig))]
[ProtoInclude(134, typeof(CardsConfig))]
[ProtoInclude(135, typeof(CardsAbuteValueConfig))]
[ProtoInclude(136, typeof(EquipmentConfig))]
[ProtoInclude(137, typeof(DailyLoginRewardsConfig))]
[ProtoInclude(138, typeof(ZhuLingStoneUpgradeConfig))]
[ProtoInclude(139, typeof(PublicNoticeConfig))]
public class ConfigBaseItem
{
    // Every registered subtype inherits this tag 1 id, which is written alongside the
    // subclass-specific data.
    [ProtoMember(1)]
    public string _id { get; set; }
}

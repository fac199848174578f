using ProtoBuf;
/// <summary>
/// 强敌掉落物品配置文件
/// </summary>

[ProtoContract]
public class DropForEnemyConfig : ConfigBaseItem
{
    /// <summary>
    /// 掉落印在装备的显示
    /// </summary>
    [ProtoMember(2)]
    public string DropStForShow;
}

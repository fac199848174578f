using ProtoBuf;
using System.Collections.Generic;


/// <summary>
/// 弹出框 图片路径显示
/// </summary>
[ProtoContract]
public class NpcDialogConfig : ConfigBaseItem
{

    /// <summary>
    /// 正面的名字
    /// </summary>
    [ProtoMember(2)]
    public List<DialogConfig> DialogList;

    /// <summary>
    /// Starts with an empty list, so a freshly built dialog never has a null DialogList, and
    /// loading appends into it.
    /// </summary>
    public NpcDialogConfig()
    {
        DialogList = new List<DialogConfig>();
    }
}



/// <summary>
/// 对话配置
/// </summary>
[ProtoContract]
public class DialogConfig
{
    /// <summary>
    /// 卡牌的名字
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 对话内容
    /// </summary>
    [ProtoMember(3)]
    public string Message;

    /// <summary>
    /// 卡牌ID
    /// </summary>
    [ProtoMember(4)]
    public string Cardid;

}

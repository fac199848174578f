/// <summary>
/// Names of UI panels that mediators look up with UITool.FindUIGameObject.
/// </summary>
public class UIConst
{
    public const string EquipBag = "EquipBag";
    public const string Experience = "Experience";
}

// 主场景红点序号 (MainSceneManager.SetHasNews): 11-15 are the main menu's Item0-Item4
public static class MainSceneIDEnum
{
    public const int Friend = 14;
}

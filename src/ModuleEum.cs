// 模块: the news index MainSceneManager.SetHasNews keeps for it
public enum ModuleEum
{
    Challenge = 3,
}

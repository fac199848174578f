/*
 * Static state shared across the program. Apart from SceneCanTouch, which starts true, every field
 * starts null and holds whatever was last assigned to it.
 */
using System.Collections.Generic;

/// <summary>
/// 全局运行状态
/// </summary>
public class Global
{
    // 当前服务器地址，由登录界面选中的服务器设置
    public static string ServerSource;

    public static Role CurrentRole;

    // 正在挑战的强敌，胜利后清空
    public static StrongEnimyCreateConfig enimyCreateConfig;

    // 竞技场对手及其阵容
    public static JjcRole ChallengeRole;
    public static Dictionary<int, HeroSimpleConfig> ChallengeRoleZhenConfig;

    public static string PackageForAndroid;

    public static bool SceneCanTouch = true;
}

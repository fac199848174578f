/// <summary>
/// 公会数据: the guild screens keep a field of it; the guild's state itself is in
/// UIDataManager.sociatyConfig.
/// </summary>
public class GuildData
{
}

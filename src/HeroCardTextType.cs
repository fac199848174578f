// 武将卡默认显示: HeroConfig.defaultTextType
public enum HeroCardTextType
{
    Leader = 0,
    Level = 1,
}

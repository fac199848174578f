using System.Collections.Generic;

// 显示用的文字表
public static class Language
{
    // indexed by Country - 1: 1 蜀, 2 吴, 3 魏, 4 群
    public static string[] CountrySign = new string[] { "蜀", "吴", "魏", "群" };

    // indexed by Character: 0 warrior, 1 archer, 2 mage
    public static string[] JobSign = new string[] { "战", "弓", "法" };

    public static string[] ChapterNum = new string[] { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十",
        "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十" };

    // indexed by ShopItemType
    public static List<string> ShopTypeIcon = new List<string>() { "coin", "gold", "lilianbi", "shengdian", "frdpoint", "gold", "gold" };
}

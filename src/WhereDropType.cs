// 掉落出处: the chapter and stage a piece drops in
public class WhereDropType
{
    public int Chapter;
    public int Stage;
}

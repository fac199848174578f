// 价格货币
public enum UnitType
{
}

// 征途类型
public enum ZhenType
{
}

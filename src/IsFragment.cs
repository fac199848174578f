/// <summary>
/// Two-valued flag: No is 0 and the default, and Yes is 1.
/// </summary>
public enum IsFragment
{
    No,
    Yes,
}

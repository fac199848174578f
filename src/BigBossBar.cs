/// <summary>
/// The loading bar of boss fights.
/// </summary>
public class BigBossBar : ProgressBar
{
    private static BigBossBar instance;

    public new static BigBossBar Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BigBossBar();
            }
            return instance;
        }
    }

    private BigBossBar()
        : base("BigBossBar")
    {
    }
}

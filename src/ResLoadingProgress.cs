/// <summary>
/// The progress shown on the start screen while resources are checked and updated.
/// </summary>
public class ResLoadingProgress : ProgressBar
{
    private static ResLoadingProgress instance;

    public new static ResLoadingProgress Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResLoadingProgress();
            }
            return instance;
        }
    }

    private ResLoadingProgress()
        : base("ResLoading")
    {
    }
}

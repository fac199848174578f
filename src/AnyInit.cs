/// <summary>
/// AnySDK的初始化: the one instance AnySDKControl creates before it sets the SDK's listeners.
/// </summary>
public class AnyInit
{
    private static AnyInit _instance;

    public static AnyInit getInstance()
    {
        if (_instance == null)
        {
            _instance = new AnyInit();
        }
        return _instance;
    }
}

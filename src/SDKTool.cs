/*
 * Static helpers that call static methods on a Java class for login, payment and sharing, only
 * when running on Android; on other platforms they do nothing. AndroidCallback is a MonoBehaviour
 * whose SinaWeiboCallback method takes a string reply.
 */
using UnityEngine;


public class AndroidCallback : MonoBehaviour {
    /// <summary>
    /// 微博分享成功或取消分享.
    /// </summary>
    /// <param name="data">Data.</param>
    void SinaWeiboCallback(string data){
        if (data == "1")
        {
        }
    }
}

//示例调用
public class SDKTool
{
    //登陆
    public static void Show3kLoginView()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The using block disposes the Java class handle after the single call.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.belreria.Treasure.GameSdk"))
            {
                jc.CallStatic("kkkShowLoginView");
            }
        }
    }

    //充值
    public static void Pay3k(string serverId,string areaId,string roleId,int amount)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.belreria.Treasure.GameSdk"))
            {
                // The method name and the four arguments are passed through unchanged.
                jc.CallStatic("kkkPay",serverId,areaId,roleId,amount);
            }
        }
    }

	public static void sinaweiboShare(string path)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.belreria.Treasure.GameSdk"))
			{
				jc.CallStatic("sinaweiboShare", path);
			}
		}
	}
}

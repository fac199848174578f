/*
 * Captures the screen to a PNG under the persistent data path and hands that file to a Sina Weibo
 * share call. Awake publishes the component through the static Init field, Start sets the file
 * path, and Share picks the target by ShareType. Only SinaWeibo does any work: showXinaWeibo runs
 * the screenshot coroutine to completion, waits 0.2 seconds, then passes the path to SDKTool.
 * Every other type only logs, and the Windows editor returns before any of them.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class UiShare : MonoBehaviour
{

    public enum ShareType
    {
        SinaWeibo,//新浪微博  
        TencentWeibo,//腾讯微博  
        QZone,//QQ空间
        Wechat,//微信  
        WechatMoments,//朋友圈  
        Renren,//人人  
        KaiXin,//开心  
        Douban, //豆瓣  
    }

    public static UiShare Init = null;
    /// <summary>
    /// Set in Start, so a share must not begin before Start has run.
    /// </summary>
    private string screenShotPath = null;

    void Awake()
    {
        Init = this;
    }


    // Use this for initialization  
    void Start()
    {
        //初始截取图片保存路径  
        screenShotPath = Application.persistentDataPath + "/screenshot.png";
    }

    /// <summary>
    /// Overload used for sharing; it targets screenShotPath and finishes when the inner coroutine
    /// does.
    /// </summary>
    IEnumerator DoScreenShot(Vector2 startPos, Vector2 endPos)
    {
        yield return StartCoroutine(DoScreenShot(startPos, endPos, screenShotPath));
    }

    /// <summary>
    /// 截图  
    /// </summary>
    IEnumerator DoScreenShot(Vector2 startPos, Vector2 endPos, string path)
    {
        // Flips screen y to a bottom-left origin by subtracting the larger y from Screen.height,
        // and shrinks width and height by 2. Full screen from 0,0 to 1920,1080 gives x 0, y 0,
        // width 1918, height 1078.
        Debug.Log(new Rect(
              startPos.x < endPos.x ? startPos.x : endPos.x, //position x  
              startPos.y < endPos.y ? Screen.height - endPos.y : Screen.height - startPos.y, //position y  
              Mathf.Abs(endPos.x - startPos.x - 2), //width  
              Mathf.Abs(endPos.y - startPos.y - 2))); //height  

        // ReadPixels must run after this frame has finished rendering, hence the wait for end of
        // frame.
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(
                     (int)Mathf.Abs(endPos.x - startPos.x - 2),
                     (int)Mathf.Abs(endPos.y - startPos.y - 2), TextureFormat.RGB24, false);
        // Copies the screen pixels in the same rectangle into the texture at 0,0; Apply then
        // uploads them.
        tex.ReadPixels(new Rect(
                   startPos.x < endPos.x ? startPos.x : endPos.x, //position x  
                   startPos.y < endPos.y ? Screen.height - endPos.y : Screen.height - startPos.y, //position y  
                   Mathf.Abs(endPos.x - startPos.x - 2), //width  
                   Mathf.Abs(endPos.y - startPos.y - 2)), 0, 0); //height

        tex.Apply();
        //缩小图片  
        TextureScale.Bilinear(tex, tex.width / 2, tex.height / 2);
        //释放  
        Object.Destroy(tex);
        //保存截图  
        SaveScreenShot(tex);
    }
    /// <summary>
    /// 保存图片  
    /// </summary>
    void SaveScreenShot(Texture2D tex)
    {
        // FileMode.Create overwrites any earlier screenshot at the same path.
        byte[] bytes = tex.EncodeToPNG();
        //文件流  
        FileStream stream = new FileStream(screenShotPath, FileMode.Create);
        //写入  
        stream.Write(bytes, 0, bytes.Length);
        stream.Flush();
        stream.Close();
        // Forces a collection, then has Unity unload assets that are no longer referenced.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    void ShareXinaWeibo()
    {
        StartCoroutine(showXinaWeibo());
    }

    IEnumerator showXinaWeibo()
    {
        yield return StartCoroutine(DoScreenShot(new Vector2(0, 0), new Vector2(Screen.width, Screen.height)));
        // Short pause after the file is written, before its path goes to the SDK.
        yield return new WaitForSeconds(0.2f);

        SDKTool.sinaweiboShare(screenShotPath);
    }

    public void Share(ShareType type)
    {

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // 在windows编辑器中不能做任何分享
            return;
        }

        // Only SinaWeibo shares; every other case just logs that the channel is not enabled.
        switch (type)
        {
            case ShareType.SinaWeibo:
                ShareXinaWeibo();
                break;
            case ShareType.TencentWeibo:
                Debug.Log(" -------------------- 腾讯微博未开启 ------------------- zkw");
                break;
            case ShareType.Wechat:
                Debug.Log(" -------------------- 微信未开启 ------------------- zkw");
                break;
            case ShareType.WechatMoments:
                Debug.Log(" -------------------- 微信朋友圈未开启 ------------------- zkw");
                break;
            case ShareType.QZone:
                Debug.Log(" -------------------- QQ空间未开启 ------------------- zkw");
                break;
            case ShareType.Renren:
                Debug.Log(" -------------------- 人人网未开启 ------------------- zkw");
                break;
            case ShareType.KaiXin:
                Debug.Log(" -------------------- 开心网未开启 ------------------- zkw");
                break;
            case ShareType.Douban:
                Debug.Log(" -------------------- 豆瓣未开启 ------------------- zkw");
                break;

        }
    }

}

using UnityEngine;

public class AndroidLigthDirection : MonoBehaviour
{

    /// <summary>
    /// Static and assigned only in Awake, which runs before any Start, so every static call below
    /// needs an instance to have awoken first.
    /// </summary>
    static AndroidJavaObject jo;
    // Use this for initialization
    void Awake()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public static double AndroidLightDirector(byte[] data, int imgWidth, int imgHeight)
    {
        int imageFormat = 256;//ImageFormat.JPEG
        return jo.Call<double>("getImage", imageFormat, data, imgWidth, imgHeight);
    }

    //设置帧率
    public static void setFrameRate(int frameRate)
    {
        jo.Call("setFrameRate", frameRate);
    }

    //显示昏暗界面
    public static void showLightTip(bool isShow)
    {
        // The plugin takes 1 or 0 rather than a bool.
        int flag = 0;
        if (isShow)
            flag = 1;
        jo.Call("showLightTip", flag);

    }
}

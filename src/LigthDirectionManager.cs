/*
 * Samples the camera for light direction. Start requests webcam permission and, once it is
 * granted, plays the first camera at a quarter of screen size into the view's RawImage; Start also
 * subscribes the shadow light to DataModel. After each render of the camera this is attached to,
 * while isActiveLD is true, about every 0.2 seconds a frame is JPEG-encoded and sent to the
 * Android activity. The angle that comes back is stored in DataModel as negated degrees.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class LigthDirectionManager : MonoBehaviour
{
    internal static bool isActiveLD = true;

    public LightDirectionView lightDirectionView;

    public Transform shadowLight;


    WebCamTexture tex;
    //间隔时间
    float timeCount;
    //目标间隔时间
    float timeTarget = 0.2f;


    // Use this for initialization
    void Start()
    {
        StartCoroutine(OpenCamera());
        DataModel.GetDataModel().OnLightDirectionValueChange += ShadowLightOnLightDirectionValueChange;
    }

    void OnPostRender()
    {
        if (isActiveLD)
        {
            timeCount += Time.deltaTime;
            if (timeCount >= timeTarget)
            {
                // Reset to zero rather than reduced by the target, so any time past 0.2 s is
                // dropped.
                timeCount = 0;
                GetLightDirection();

            }
        }

    }

    IEnumerator OpenCamera()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            var devicename = devices[0].name;
            tex = new WebCamTexture(devicename, Screen.width / 4, Screen.height / 4);
            tex.Play();
            lightDirectionView.CameraRender_RawImage.texture = tex;
        }
    }

    /// <summary>获取光线角度</summary>
    void GetLightDirection()
    {
        if (tex != null)
        {
            Texture2D readTexture = new Texture2D(tex.width, tex.height, TextureFormat.RGBA32, false);
            readTexture.SetPixels32(tex.GetPixels32());
            readTexture.Apply();
            byte[] picBytes = readTexture.EncodeToJPG();

            double radian = AndroidLigthDirection.AndroidLightDirector(picBytes, tex.width, tex.height);

            // For example, π/2 radians becomes 90 degrees and is stored as -90.
            radian = radian * 180 / Mathf.PI;
            DataModel.GetDataModel().LightDirectionValue = (float)radian * -1;

            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// 阴影光线随探测模块联动
    /// </summary>
    private void ShadowLightOnLightDirectionValueChange(float value)
    {
        // Undoes the negation and adds 90: a stored -90 gives a y angle of 180, and 0 gives 90.
        float tempShadowLightYValue = value * -1 + 90;
        shadowLight.localEulerAngles = new Vector3(shadowLight.localEulerAngles.x, tempShadowLightYValue, shadowLight.localEulerAngles.z);
    }
}

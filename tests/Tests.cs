using System;
using System.IO;
using System.Linq;
using com.pacific.androidplugin.imu;
using com.unity3d.player;
using StbImageWriteSharp;
using UnityEngine;
using Xunit;

// One class: the scripts keep static state.
public class Tests
{
    /// <summary>
    /// bright gets the column, then the row counted from the top: byte i belongs to pixel i / 4,
    /// whose row is i / 128, since a row holds 128 bytes. Alpha is always 255. A second call with
    /// the same name overwrites the file.
    /// </summary>
    static string Picture(string name, Func<int, int, bool> bright)
    {
        // 32 by 32, white where bright, else black.
        byte[] rgba = Enumerable.Range(0, 32 * 32 * 4).Select(i => i % 4 == 3 || bright(i / 4 % 32, i / 128) ? (byte)255 : (byte)0).ToArray();
        string path = Path.Combine(Path.GetTempPath(), name + ".png");
        using (FileStream stream = File.Create(path))
        {
            new ImageWriter().WritePng(rgba, 32, 32, ColorComponents.RedGreenBlueAlpha, stream);
        }
        return path;
    }

    static readonly string top = Picture("top", (x, y) => y < 8);

    /// <summary>
    /// The picture and the permission answer must be in place before the first RunFrame, which runs
    /// every script's Awake and Start.
    /// </summary>
    static Scene Start(bool allowCamera = true)
    {
        WebCamTexture.SetPicture(top);
        Application.webCamAllowed = allowCamera;
        Scene scene = new Scene();
        MonoBehaviour.RunFrame();
        return scene;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            MonoBehaviour.RunFrame();
        }
    }

    [Fact]
    public void DetectionTurnsTheLineAndShadowLightToTheLight()
    {
        Scene scene = Start();
        // With Start's frame this makes eleven frames and still no result; the twelfth frame
        // brings it.
        Frames(10);
        Assert.Null(scene.view.Direction_Text.text);
        Frames(1);
        Assert.Equal(-90, scene.view.Line_Image.eulerAngles.z, 1);
        Assert.Equal("Direction:" + scene.view.Line_Image.eulerAngles.z, scene.view.Direction_Text.text);
        Assert.Equal(180, scene.shadowLight.localEulerAngles.y, 1);

        WebCamTexture.SetPicture(Picture("right", (x, y) => x >= 24));
        Frames(12);
        Assert.Equal(0, scene.view.Line_Image.eulerAngles.z, 1);
        Assert.Equal(90, scene.shadowLight.localEulerAngles.y, 1);
    }

    [Fact]
    public void DetectionOffStopsSamplingAndOnResumes()
    {
        Scene scene = Start();
        Assert.Equal("关闭检测", scene.Label("LDEnable"));
        scene.Button("LDEnable").onClick.Invoke();
        Assert.Equal("打开检测", scene.Label("LDEnable"));
        // Thirty frames with detection off is well past the twelve a result needs, so the null
        // shows that sampling stopped.
        Frames(30);
        Assert.Null(scene.view.Direction_Text.text);

        scene.Button("LDEnable").onClick.Invoke();
        Assert.Equal("关闭检测", scene.Label("LDEnable"));
        Frames(12);
        Assert.Equal(-90, scene.view.Line_Image.eulerAngles.z, 1);
    }

    [Fact]
    public void FrameRateGoesUpAndDownToOne()
    {
        Scene scene = Start();
        Assert.Equal(50, UnityPlayer.currentActivity.frameRate);
        scene.Button("Plus").onClick.Invoke();
        Assert.Equal("51", scene.view.FrameRate_Text.text);
        Assert.Equal(51, UnityPlayer.currentActivity.frameRate);
        // Sixty clicks from 51 would reach -9 without a floor; the count stops at 1.
        for (int i = 0; i < 60; i++)
        {
            scene.Button("Minus").onClick.Invoke();
        }
        Assert.Equal("1", scene.view.FrameRate_Text.text);
        Assert.Equal(1, UnityPlayer.currentActivity.frameRate);
    }

    [Fact]
    public void LightPointerButtonShowsAndHidesThePointer()
    {
        Scene scene = Start();
        // The pointer starts shown, so the first click hides it.
        scene.Button("LightPointer").onClick.Invoke();
        Assert.False(scene.view.LightPointer.activeSelf);
        scene.Button("LightPointer").onClick.Invoke();
        Assert.True(scene.view.LightPointer.activeSelf);
    }

    [Fact]
    public void ModelIsPlacedAtTheShowPositionWithItsYawThenHidden()
    {
        Scene scene = Start();
        GameObject model = scene.view.humanModelManager.humanModel;
        int shown = 0;
        // Set after Start, so only the two clicks below are counted, including the one that hides
        // the model.
        HumanModelManager.ShowModelAction = () => shown++;
        Assert.False(model.activeSelf);

        scene.Button("ModelReset").onClick.Invoke();
        Assert.True(model.activeSelf);
        Assert.Equal(new Vector3(0, -1, 2), model.transform.position);
        Assert.Equal(new Vector3(0, 30, 0), model.transform.eulerAngles);
        Assert.Equal("模型重置", scene.Label("ModelReset"));

        scene.Button("ModelReset").onClick.Invoke();
        Assert.False(model.activeSelf);
        Assert.Equal("模型放置", scene.Label("ModelReset"));
        Assert.Equal(2, shown);
    }

    /// <summary>
    /// Compares each component to four decimal places, so q and -q, which are the same rotation,
    /// would not pass.
    /// </summary>
    static void AssertNear(Quaternion expected, Quaternion actual)
    {
        Assert.Equal(expected.x, actual.x, 4);
        Assert.Equal(expected.y, actual.y, 4);
        Assert.Equal(expected.z, actual.z, 4);
        Assert.Equal(expected.w, actual.w, 4);
    }

    [Fact]
    public void SensorMatrixTurnsTheCamera()
    {
        Scene scene = Start();
        // 90 degrees about z: the trace is above zero.
        PacificSensorManager.matrix = new float[] { 0, 1, 0, 0, -1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        Frames(1);
        AssertNear(new Quaternion(0, 0, 0.70711f, 0.70711f), scene.camera.rotation);
    }

    [Fact]
    public void ExtractRotationTakesTheLargestDiagonalBranch()
    {
        // 150 degrees about x, y and z: the trace is below zero.
        float c = -0.8660254f, s = 0.5f;
        Vector4 w = new Vector4(0, 0, 0, 1);
        // Each matrix has trace 1 + 2c ≈ -0.732, below zero, with its largest diagonal entry on a
        // different axis. The Vector4s are columns, so in the first matrix m[2,1] = 0.5 and m[1,2]
        // = -0.5. The root term is √(1 + 1 - 2c)·2 ≈ 3.864, so x ≈ 3.864 / 4 ≈ 0.9659 and w = (0.5
        // + 0.5) / 3.864 ≈ 0.2588.
        AssertNear(new Quaternion(0.96593f, 0, 0, 0.25882f), new Matrix4x4(new Vector4(1, 0, 0, 0), new Vector4(0, c, s, 0), new Vector4(0, -s, c, 0), w).ExtractRotation());
        AssertNear(new Quaternion(0, 0.96593f, 0, 0.25882f), new Matrix4x4(new Vector4(c, 0, -s, 0), new Vector4(0, 1, 0, 0), new Vector4(s, 0, c, 0), w).ExtractRotation());
        AssertNear(new Quaternion(0, 0, 0.96593f, 0.25882f), new Matrix4x4(new Vector4(c, s, 0, 0), new Vector4(-s, c, 0, 0), new Vector4(0, 0, 1, 0), w).ExtractRotation());
    }

    [Fact]
    public void ShowLightTipReachesThePluginAsOneOrZero()
    {
        Start();
        AndroidLigthDirection.showLightTip(true);
        Assert.Equal(1, UnityPlayer.currentActivity.lightTip);
        AndroidLigthDirection.showLightTip(false);
        Assert.Equal(0, UnityPlayer.currentActivity.lightTip);
    }

    [Fact]
    public void RefusedCameraShowsNoPictureAndSamplesNothing()
    {
        // Thirty frames, past the twelve a result needs, show neither a picture nor a direction.
        Scene scene = Start(allowCamera: false);
        Frames(30);
        Assert.Null(scene.view.CameraRender_RawImage.texture);
        Assert.Null(scene.view.Direction_Text.text);
    }
}

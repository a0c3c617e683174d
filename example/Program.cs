/*
 * Runs the scene in a console: args[0] is the first camera picture, and "--deny-camera" anywhere
 * in the arguments makes the permission check fail. Both are set before the first RunFrame, which
 * runs the scripts' Awake and Start. Each input line is split on spaces and handled by its first
 * word. Any exception, such as from an empty line, a bad number or an unknown button name, is
 * caught and printed with the line, and reading goes on.
 */
using System;
using System.Linq;
using com.pacific.androidplugin.imu;
using com.unity3d.player;
using UnityEngine;

// The host's part: starts the scene on a camera picture, then reads commands, one a line, and
// prints the screen after the start and after each command.
WebCamTexture.SetPicture(args[0]);
Application.webCamAllowed = !args.Contains("--deny-camera");
Scene scene = new Scene();
MonoBehaviour.RunFrame();
Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words[0])
        {
            case "camera":
                WebCamTexture.SetPicture(words[1]);
                break;
            // Only exactly sixteen numbers after the word are taken; any other count falls through
            // to the format error.
            case "sensor" when words.Length == 17:
                PacificSensorManager.matrix = words.Skip(1).Select(float.Parse).ToArray();
                break;
            case "frames":
                // A count of zero or less runs no frame, but the screen is still printed.
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    MonoBehaviour.RunFrame();
                }
                break;
            case "click":
                scene.Button(words[1]).onClick.Invoke();
                break;
            default:
                throw new FormatException("expected camera PATH, sensor m0 ... m15, frames N or click NAME");
        }
        Print();
    }
    catch (Exception e)
    {
        Console.WriteLine($"cannot read \"{line}\": {e.Message}");
    }
}

void Print()
{
    LightDirectionView view = scene.view;
    GameObject model = view.humanModelManager.humanModel;
    // With the camera refused no texture is set, so the cast gives null and the width and height
    // print empty.
    var texture = (WebCamTexture)view.CameraRender_RawImage.texture;
    Console.WriteLine($"""
        {view.Direction_Text.text}  line z {view.Line_Image.eulerAngles.z}  shadow light y {scene.shadowLight.localEulerAngles.y}
        frame rate {view.FrameRate_Text.text}, plugin {UnityPlayer.currentActivity.frameRate}
        labels: {string.Join(", ", new[] { "LightPointer", "ModelReset", "LDEnable", "Plus", "Minus" }.Select(scene.Label))}
        pointer shown {view.LightPointer.activeSelf}, model shown {model.activeSelf} at {model.transform.position} {model.transform.eulerAngles}
        camera {scene.camera.rotation}, picture {texture?.width}x{texture?.height}
        """);
}

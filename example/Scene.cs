using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out what the app's scene file holds: the objects, their components and the wired fields.
/// </summary>
public class Scene
{
    public LightDirectionView view;
    public Transform camera;
    public Transform shadowLight;

    public Scene()
    {
        // GameObject.all is static. Without clearing it, RunFrame would still drive the previous
        // scene's behaviours, and Find would return that scene's objects first.
        GameObject.all.Clear();

        camera = new GameObject("Main Camera").transform;
        camera.gameObject.AddComponent<Camera>();
        LigthDirectionManager manager = camera.gameObject.AddComponent<LigthDirectionManager>();
        camera.gameObject.AddComponent<AndroidSensorPose>();
        Transform showPosition = new GameObject("ShowPosstion").transform;
        showPosition.parent = camera;
        // The tests expect the model to be placed at this position, taking only the 30 degree yaw
        // of these angles.
        showPosition.position = new Vector3(0, -1, 2);
        showPosition.eulerAngles = new Vector3(10, 30, 5);
        shadowLight = new GameObject("Directional Light").transform;

        HumanModelManager humanModelManager = new GameObject("HumanModelManager").AddComponent<HumanModelManager>();
        humanModelManager.humanModel = new GameObject("HumanModel");

        view = new GameObject("Canvas").AddComponent<LightDirectionView>();
        view.Direction_Text = new GameObject("Direction_Text").AddComponent<Text>();
        view.Line_Image = new GameObject("Line_Image").transform;
        view.CameraRender_RawImage = new GameObject("CameraRender_RawImage").AddComponent<RawImage>();
        view.LightPointer = new GameObject("LightPointer");
        view.FrameRate_Text = new GameObject("FrameRate_Text").AddComponent<Text>();
        view.humanModelManager = humanModelManager;
        view.LightPointer_Button = NewButton("LightPointer");
        view.ModelReset_Button = NewButton("ModelReset");
        view.LDEnable_Button = NewButton("LDEnable");
        view.Plus_Button = NewButton("Plus");
        view.Minus_Button = NewButton("Minus");
        new GameObject("AndroidPlugin").AddComponent<AndroidLigthDirection>();

        manager.lightDirectionView = view;
        manager.shadowLight = shadowLight;
    }

    static Button NewButton(string name)
    {
        Button button = new GameObject(name + "_Button").AddComponent<Button>();
        Text label = new GameObject("Text").AddComponent<Text>();
        label.text = name;
        label.transform.parent = button.transform;
        return button;
    }

    /// <summary>
    /// The name gets "_Button" appended to find the field; a name with no such field makes GetField
    /// give null, and the call throws.
    /// </summary>
    public Button Button(string name) => (Button)typeof(LightDirectionView).GetField(name + "_Button").GetValue(view);

    /// <summary>
    /// Reaches the child Text made by NewButton, since the button's own object holds no Text.
    /// </summary>
    public string Label(string name) => Button(name).GetComponentInChildren<Text>().text;
}

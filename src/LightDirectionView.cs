/*
 * Wires the light-detection UI. Each new direction from DataModel appears as text and as a roll of
 * a line image. Buttons toggle the light pointer, show or hide the human model, switch detection
 * on or off, and step the frame rate sent to the Android activity. The DataModel subscription
 * happens in Awake, ahead of any Start, and the button listeners and the first frame-rate push
 * happen in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightDirectionView : MonoBehaviour
{
    public Text Direction_Text;
    public Transform Line_Image;
    public RawImage CameraRender_RawImage;

    public Button LightPointer_Button;
    public GameObject LightPointer;

    public Button ModelReset_Button;

    public Button LDEnable_Button;
    public Button Plus_Button;
    public Button Minus_Button;
    public Text FrameRate_Text;

    public HumanModelManager humanModelManager;
    private int frameRate = 50;
    // Use this for initialization
    void Awake()
    {
        DataModel.GetDataModel().OnLightDirectionValueChange += LightDirectionValueChange;
    }
    void Start()
    {

        LightPointer_Button.onClick.AddListener(LightPointerSwitch);
        ModelReset_Button.onClick.AddListener(ModelResetNameModifyButton);
        LDEnable_Button.onClick.AddListener(LDEnableButtonHandler);
        Plus_Button.onClick.AddListener(SetPlusFrameRate);
        Minus_Button.onClick.AddListener(SetMinusFrameRate);
        Init();
    }

    private void Init()
    {
        FrameRate_Text.text = frameRate.ToString();
        // The label lookup is guarded because the button may have no Text child; the label
        // reflects isActiveLD, which starts as true.
        if (LDEnable_Button.GetComponentInChildren<Text>() != null)
        {
            if (LigthDirectionManager.isActiveLD)
            {
                LDEnable_Button.GetComponentInChildren<Text>().text = "关闭检测";
            }
            else
            {
                LDEnable_Button.GetComponentInChildren<Text>().text = "打开检测";
            }
        }
        // Relies on AndroidLigthDirection.Awake having already captured the activity.
        AndroidLigthDirection.setFrameRate(frameRate);
    }
    private void LightDirectionValueChange(float value)
    {
        Direction_Text.text = "Direction:" + value;
        // Only z changes, so a value of -30 rolls the line image to -30 degrees while x and y are
        // kept.
        Line_Image.eulerAngles = new Vector3(Line_Image.eulerAngles.x, Line_Image.eulerAngles.y, value);
    }

    private void LightPointerSwitch()
    {
        LightPointer.SetActive(!LightPointer.activeSelf);
    }

    
    private void ModelResetNameModifyButton()
    {
        // ShowModel returns the visibility after its own toggle, and the label is picked from that
        // state.
        bool isActive = humanModelManager.ShowModel();
        if (ModelReset_Button.GetComponentInChildren<Text>() != null)
        {
            if (isActive)
            {
                ModelReset_Button.GetComponentInChildren<Text>().text = "模型重置";
            }
            else
            {
                ModelReset_Button.GetComponentInChildren<Text>().text = "模型放置";
            }
        }
    }

    private void LDEnableButtonHandler()
    {
        // This static flag gates the timed frame capture in LigthDirectionManager.OnPostRender, so
        // flipping it starts or stops detection.
        LigthDirectionManager.isActiveLD = !LigthDirectionManager.isActiveLD;

        if (LDEnable_Button.GetComponentInChildren<Text>() != null)
        {
            if (LigthDirectionManager.isActiveLD)
            {
                LDEnable_Button.GetComponentInChildren<Text>().text = "关闭检测";
            }
            else
            {
                LDEnable_Button.GetComponentInChildren<Text>().text = "打开检测";
            }
        }
    }

    private void SetPlusFrameRate(){
        frameRate++;
        FrameRate_Text.text = frameRate.ToString();
        AndroidLigthDirection.setFrameRate(frameRate);
    }

    private void SetMinusFrameRate()
    {
        frameRate--;
        // Clamped so the rate sent to Android stays at least 1; pressing minus at 1 leaves it at
        // 1.
        if(frameRate < 1){
            frameRate = 1;
        }
        FrameRate_Text.text = frameRate.ToString();
        AndroidLigthDirection.setFrameRate(frameRate);
    }
}

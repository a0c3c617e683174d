/*
 * Toggles a human model that starts hidden: each ShowModel call moves it to the camera's
 * ShowPosstion child, keeps only that marker's yaw so the model stays upright, flips its
 * visibility and raises ShowModelAction.
 */
using UnityEngine;

public class HumanModelManager : MonoBehaviour
{
    public static System.Action ShowModelAction;
    public GameObject humanModel;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    private void Init()
    {
        humanModel.SetActive(false);
    }

    /// <summary>
    /// 展示或关闭人体模型
    /// </summary>
    /// <returns>The model.</returns>
    internal bool ShowModel()
    {
        humanModel.transform.position = GameObject.Find("Main Camera/ShowPosstion").transform.position;
        humanModel.transform.eulerAngles = new Vector3(0, GameObject.Find("Main Camera/ShowPosstion").transform.eulerAngles.y, 0);
        humanModel.SetActive(!humanModel.activeSelf);

        if (ShowModelAction != null)
        {
            ShowModelAction();
        }
        // This is the state after the flip, so true means the model is now shown.
        return humanModel.activeSelf;
    }
}

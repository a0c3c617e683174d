/*
 * Drives this object's rotation from a native Android sensor object. Start creates a Java
 * PacificSensorManager through MyDelay, and every Update asks it for a 16-float matrix, packs that
 * into a Unity Matrix4x4 and hands it to MatrixExtensions.ExtractRotation. While the Java object
 * is missing, the rotation falls back to identity.
 */
using UnityEngine;

public class AndroidSensorPose : MonoBehaviour
{
    /// <summary>
    /// 以java方式获取本地数据
    /// </summary>
    private AndroidJavaObject nativeRotation;
    [SerializeField]
    private float editorSensorY;

    // Use this for initialization
    void Start()
    {
        MyDelay();
    }

    public void MyDelay()
    {
        nativeRotation = new AndroidJavaObject("com.pacific.androidplugin.imu.PacificSensorManager");
        if (nativeRotation == null)
        {
            Debug.Log("Start nativeRotation is null");
        }
    }


    // Update is called once per frame
    void Update()
    {
        transform.rotation = getSensorRotation();
    }


    /// <summary>
    /// Get the rotation of the system sensor
    /// </summary>
    private Quaternion getSensorRotation()
    {
        if (nativeRotation != null)
        {
            float[] matrix = nativeRotation.Call<float[]>("getSensorMatrix");
            // Floats 0-3 form the first column, 4-7 the second and so on, because the Matrix4x4
            // constructor takes columns; the returned array must hold at least 16 values.
            Vector4 matrix_col1 = new Vector4(matrix[0], matrix[1], matrix[2], matrix[3]);
            Vector4 matrix_col2 = new Vector4(matrix[4], matrix[5], matrix[6], matrix[7]);
            Vector4 matrix_col3 = new Vector4(matrix[8], matrix[9], matrix[10], matrix[11]);
            Vector4 matrix_col4 = new Vector4(matrix[12], matrix[13], matrix[14], matrix[15]);
            Matrix4x4 m4X4 = new Matrix4x4(matrix_col1, matrix_col2, matrix_col3,
                matrix_col4);

            return MatrixExtensions.ExtractRotation(m4X4);
        }
        return Quaternion.identity;
    }
}

/*
 * Holds one shared light-direction value behind a lazily created singleton, and calls
 * OnLightDirectionValueChange on every set, even when the new value equals the old one.
 */
using UnityEngine;
public delegate void OnValueChange(float value);
public class DataModel
{
    public OnValueChange OnLightDirectionValueChange;
    private float lightDirectionValue = 0;
    private static DataModel dataModel;

    public static DataModel GetDataModel()
    {
        if (dataModel == null)
        {
            dataModel = new DataModel();
        }
        return dataModel;
    }
    public float LightDirectionValue
    {
        get
        {
            return lightDirectionValue;
        }
        set
        {
            lightDirectionValue = value;
            // Checked because invoking a delegate with no subscribers would throw.
            if (OnLightDirectionValueChange != null)
            {
                OnLightDirectionValueChange(lightDirectionValue);
            }
        }
    }
}

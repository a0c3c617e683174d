// Stand-in for Unity's bridge to Java: a Java class is found by its full name among the stand-in
// classes below, and its methods and fields are reached by name.
using System;
using StbImageSharp;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected Type type;
        protected object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = Type.GetType(className);
            if (!(this is AndroidJavaClass))
            {
                instance = Activator.CreateInstance(type, args);
            }
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args) => (T)type.GetMethod(methodName).Invoke(instance, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        // The field's object comes back wrapped, to be called by name.
        public T GetStatic<T>(string fieldName)
        {
            object value = type.GetField(fieldName).GetValue(null);
            return (T)(object)new AndroidJavaClass(value.GetType().FullName) { instance = value };
        }
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    // Stand-in for the app's activity with its light-direction plugin.
    public class UnityPlayerActivity
    {
        // Host: the last values the plugin got.
        public int frameRate, lightTip;

        // The angle, in radians (y up, x right), of the brightness-weighted centre's offset from
        // the picture's centre. Only JPEG (Android's ImageFormat.JPEG, 256) is read.
        public double getImage(int imageFormat, byte[] data, int width, int height)
        {
            if (imageFormat != 256) throw new NotSupportedException("image format " + imageFormat);
            var image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            double x = 0, y = 0;
            for (int i = 0; i < image.Width * image.Height; i++)
            {
                double brightness = image.Data[i * 4] + image.Data[i * 4 + 1] + image.Data[i * 4 + 2];
                x += brightness * (i % image.Width - (image.Width - 1) / 2.0);
                y += brightness * ((image.Height - 1) / 2.0 - i / image.Width);
            }
            return Math.Atan2(y, x);
        }

        public void setFrameRate(int frameRate) => this.frameRate = frameRate;

        public void showLightTip(int isShow) => lightTip = isShow;
    }
}

namespace com.pacific.androidplugin.imu
{
    // Stand-in for the rotation sensor: it reports the 16 numbers the host last gave it.
    public class PacificSensorManager
    {
        public static float[] matrix = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

        public float[] getSensorMatrix() => matrix;
    }
}

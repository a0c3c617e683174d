// Stand-in for Unity's engine and UI: only the members that src/ calls, plus the host's few (add a
// component, parent a transform, run a frame, give the camera a picture, answer the permission).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z);
    public record struct Vector4(float x, float y, float z, float w);
    public record struct Color32(byte r, byte g, byte b, byte a);

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public struct Matrix4x4
    {
        float[] columns;

        public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
        {
            columns = new[] { column0, column1, column2, column3 }.SelectMany(c => new[] { c.x, c.y, c.z, c.w }).ToArray();
        }

        public float this[int row, int column] => columns[column * 4 + row];
    }

    public class SerializeField : Attribute { }

    public class GameObject
    {
        // Host: the objects of the loaded scene, in the order they were made.
        public static List<GameObject> all = new List<GameObject>();
        public string name;
        public bool activeSelf = true;
        public List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        string Path => transform.parent == null ? name : transform.parent.gameObject.Path + "/" + name;

        /// <summary>
        /// Inactive objects are found too, unlike Unity, whose Find returns only active ones.
        /// </summary>
        public static GameObject Find(string path) => all.Find(g => ("/" + g.Path).EndsWith("/" + path));

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which skips them.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            gameObject.components.OfType<T>().FirstOrDefault() ??
            GameObject.all.Where(g => g.transform.parent == transform).Select(g => g.transform.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    // Stores what is set; no parent-child math.
    public class Transform : Component
    {
        public Vector3 position, eulerAngles, localEulerAngles;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;
    }

    public class Camera : Component { }

    public class MonoBehaviour : Component
    {
        bool started;

        /// <summary>
        /// Runs the whole routine at once, each yield passing immediately, unlike Unity, which
        /// resumes a coroutine on later frames.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }

        // Host: one frame. Awake then Start for new behaviours, Update on all, then OnPostRender
        // on those whose object has a Camera.
        public static void RunFrame()
        {
            var all = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            var fresh = all.Where(b => !b.started).ToList();
            fresh.ForEach(b => b.Send("Awake"));
            fresh.ForEach(b => b.Send("Start"));
            fresh.ForEach(b => b.started = true);
            // Update reaches every behaviour, even on an inactive object, unlike Unity, which
            // updates only enabled behaviours on active objects.
            all.ForEach(b => b.Send("Update"));
            all.Where(b => b.gameObject.components.Any(c => c is Camera)).ToList().ForEach(b => b.Send("OnPostRender"));
        }

        void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public enum UserAuthorization { WebCam }

    public static class Application
    {
        // Host: the user's answer to the permission request.
        public static bool webCamAllowed = true;

        /// <summary>
        /// Returns null where Unity gives an AsyncOperation.
        /// </summary>
        public static object RequestUserAuthorization(UserAuthorization mode) => null;

        public static bool HasUserAuthorization(UserAuthorization mode) => webCamAllowed;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class Time
    {
        // Host: the length of the frame being run.
        public static float deltaTime = 1f / 60;
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Texture { }

    public enum TextureFormat { RGBA32 }

    public class Texture2D(int width, int height, TextureFormat format, bool mipChain) : Texture
    {
        Color32[] pixels;

        public void SetPixels32(Color32[] colors) => pixels = colors;

        public void Apply() { }

        public byte[] EncodeToJPG()
        {
            var stream = new MemoryStream();
            var rgba = pixels.SelectMany(p => new[] { p.r, p.g, p.b, p.a }).ToArray();
            new ImageWriter().WriteJpg(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
            return stream.ToArray();
        }
    }

    public struct WebCamDevice
    {
        public string name;
    }

    // Rows stay top-first, as the picture file has them.
    public class WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : Texture
    {
        static ImageResult picture;

        // Host: the picture the camera now sees; without one there is no camera.
        public static void SetPicture(string path) =>
            picture = ImageResult.FromMemory(File.ReadAllBytes(path), StbImageSharp.ColorComponents.RedGreenBlueAlpha);

        public static WebCamDevice[] devices => picture == null ? new WebCamDevice[0] : new[] { new WebCamDevice { name = "camera" } };

        public int width => picture.Width;
        public int height => picture.Height;

        public void Play() { }

        public Color32[] GetPixels32() =>
            picture.Data.Chunk(4).Select(p => new Color32(p[0], p[1], p[2], p[3])).ToArray();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class RawImage : Component
    {
        public Texture texture;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) => listeners += call;

            public void Invoke() => listeners?.Invoke();
        }
    }
}

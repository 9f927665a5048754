// Stand-in for Unity (not Unity's code): there is no renderer, so a camera draws nothing and a render texture stays
// blank; textures keep RGB24 pixels and encode real JPEGs. The Android calls are only printed.
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        /// <summary>
        /// This stub does not check the camera's enabled flag, whereas Unity's main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main =>
            Player.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null)?.GetComponent<Camera>();

        /// <summary>
        /// Render draws nothing in this stub, whereas Unity renders the camera's view into
        /// targetTexture. A render texture read back here holds only zero bytes.
        /// </summary>
        public void Render() { }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public int width, height;
        internal byte[] pixels;

        internal Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height) { }

        // Copies a rect of RenderTexture.active to (destX, destY); a rect that does not fit in both is an error, and not read.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            int x = (int)source.x, y = (int)source.y, w = (int)source.width, h = (int)source.height;
            if (x + w > from.width || y + h > from.height || destX + w > width || destY + h > height)
            {
                Debug.Log("Trying to read pixel out of bounds");
                return;
            }
            for (int row = 0; row < h; row++)
                Array.Copy(from.pixels, ((y + row) * from.width + x) * 3, pixels, ((destY + row) * width + destX) * 3, w * 3);
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            MemoryStream stream = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, stream, quality);
            return stream.ToArray();
        }
    }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// A trigger is kept as a bool that stays true in this stub, whereas Unity resets a trigger
        /// once a transition uses it; Host.Screen keeps listing it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Print("new", args);
        }

        public void Call(string methodName, params object[] args) => Print(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return StandIn<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Print(fieldName, null);
            return StandIn<T>(fieldName);
        }

        T StandIn<T>(string member) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default;
        void Print(string member, object[] args) => Console.WriteLine("Android " + className + "." + member + "(" + string.Join(", ", args ?? new object[0]) + ")");
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

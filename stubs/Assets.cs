/*
 * Stand-in for the Unity engine: assets, simple components and values, input, logging, the
 * attributes the scripts use, and Resources.Load from the Resources folder beside the program.
 */
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Canvas : Behaviour
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public enum KeyCode
    {
        I = 105
    }

    public static class Input
    {
        internal static KeyCode? keyDown;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset (the file's UTF-8 text) or a Sprite from Resources/path.(any extension);
        /// null where there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string fullPath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(fullPath);
            string name = Path.GetFileName(fullPath);
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, name + ".*").FirstOrDefault(found => Path.GetFileNameWithoutExtension(found) == name)
                : null;
            if (file is null)
                return null;
            if (typeof(T) == typeof(TextAsset))
                return new TextAsset { name = name, text = File.ReadAllText(file, System.Text.Encoding.UTF8) } as T;
            if (typeof(T) == typeof(Sprite))
                return new Sprite { name = name } as T;
            // Any type other than TextAsset or Sprite gives null in this stub, while Unity loads
            // whatever asset type is stored at that path.
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here; Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

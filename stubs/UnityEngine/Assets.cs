// Stand-in for the Unity engine: Resources, AssetBundle and the asset types (text, placeholder art, fonts).
using System;
using System.IO;
using UnityHost;

namespace UnityEngine {
    /// <summary>Reads 002_TBGFVUNITY/Resources (the file forms are in UnityHost.Assets). Missing non-art assets are null.</summary>
    public static class Resources {
        public static T Load<T>(string path) where T : Object {
            return (T)Assets.Load(Assets.ResourcesPath, path, typeof(T));
        }

        /// <summary>Every asset of type T under the folder, in path order; empty when none.</summary>
        public static T[] LoadAll<T>(string path) where T : Object {
            var all = Assets.LoadAll(path, typeof(T));
            var result = new T[all.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)all[i];
            return result;
        }

        public static AsyncOperation UnloadUnusedAssets() {
            return new AsyncOperation();
        }

        /// <summary>A placeholder of that type, named after the file.</summary>
        public static Object GetBuiltinResource(Type type, string path) {
            return Assets.Placeholder(type, Path.GetFileNameWithoutExtension(path));
        }
    }

    /// <summary>
    /// A bundle is a folder. LoadAsset maps an asset path to the file named like its last segment without
    /// extension, plus ".json" (".txt" also for a TextAsset): "assets/x/ui-bundle-meta.asset" is "ui-bundle-meta.json".
    /// </summary>
    public sealed class AssetBundle : Object {
        internal string m_folder;
        internal bool m_unloaded;

        /// <summary>Null when the folder does not exist.</summary>
        public static AssetBundle LoadFromFile(string path) {
            if (!Directory.Exists(path)) return null;
            return new AssetBundle { m_folder = path, m_name = Path.GetFileName(path.TrimEnd('/', '\\')) };
        }

        public T LoadAsset<T>(string name) where T : Object {
            return m_unloaded ? null : (T)Assets.Load(m_folder, FileName(name), typeof(T));
        }

        /// <summary>For Sprite: the frames of a sheet, as many as "frames" in the sheet's JSON file (1 without one).</summary>
        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object {
            if (typeof(T) == typeof(Sprite)) return (T[])(object)Assets.Frames(m_folder, FileName(name));
            var asset = LoadAsset<T>(name);
            return asset == null ? new T[0] : new T[] { asset };
        }

        /// <summary>Assets already loaded stay usable.</summary>
        public void Unload(bool unloadAllLoadedObjects) {
            m_unloaded = true;
        }

        static string FileName(string assetPath) {
            return Path.GetFileNameWithoutExtension(assetPath.Replace('\\', '/').Substring(assetPath.Replace('\\', '/').LastIndexOf('/') + 1));
        }
    }

    public class AsyncOperation {
        internal AsyncOperation() {
        }
    }

    public class TextAsset : Object {
        internal string m_text = "";

        public string text {
            get { return m_text; }
        }
    }

    public class Texture : Object {
        internal Texture() {
        }
    }

    /// <summary>Pixels are kept but never drawn.</summary>
    public class Texture2D : Texture {
        internal Color[] m_pixels = new Color[0];
        internal int m_width;

        internal Texture2D() {
        }

        public Texture2D(int width, int height) {
            m_width = width;
            m_pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) {
            m_pixels[y * m_width + x] = color;
        }

        public void Apply() {
        }
    }

    public class Sprite : Object {
        internal Texture2D m_texture;

        internal Sprite() {
        }

        public Texture2D texture {
            get { return m_texture; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            return new Sprite { m_texture = texture, m_name = texture == null ? "" : texture.m_name };
        }
    }

    /// <summary>A placeholder clip is 1 second long.</summary>
    public class AudioClip : Object {
        internal float m_length = 1f;

        internal AudioClip() {
        }

        public float length {
            get { return m_length; }
        }
    }

    public class Shader : Object {
        internal Shader() {
        }

        /// <summary>A placeholder for any name.</summary>
        public static Shader Find(string name) {
            return new Shader { m_name = name };
        }
    }

    public class Material : Object {
        internal Shader m_shader;
        internal Texture m_mainTexture;

        internal Material() {
        }

        public Material(Shader shader) {
            m_shader = shader;
            m_name = shader == null ? "" : shader.m_name;
        }

        public void SetTexture(string name, Texture value) {
            m_mainTexture = value;
        }
    }

    public class RuntimeAnimatorController : Object {
        internal RuntimeAnimatorController() {
        }
    }

    /// <summary>A placeholder font: every character from a space up is 10 pixels wide.</summary>
    public class Font : Object {
        internal Font() {
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info) {
            info = new CharacterInfo { glyphWidth = ch >= ' ' ? 10 : 0 };
            return ch >= ' ';
        }
    }

    public struct CharacterInfo {
        public int glyphWidth { get; set; }
    }

    public enum FontStyle {
        Normal, Bold, Italic, BoldAndItalic
    }

    public enum TextAnchor {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public enum TextAlignment {
        Left, Center, Right
    }
}

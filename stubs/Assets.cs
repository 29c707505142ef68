// Stand-in for Unity's assets and renderers (UnityEngine): Resources loading files from a
// Resources folder beside the program, TextAsset, Sprite, SpriteRenderer, LineRenderer, Material,
// Shader and Camera. Not the engine and no renderer: they only keep what is set.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get { return true; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>Builds the prefab at a path such as "Prefab/Bike1"; the host registers it.</summary>
        public static Func<string, GameObject> PrefabBuilder;

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>Loads by Unity path without extension; a missing asset is null.</summary>
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (!cache.TryGetValue(key, out Object asset))
            {
                if (type == typeof(GameObject))
                {
                    Engine.assetDepth++;
                    asset = PrefabBuilder?.Invoke(path);
                    Engine.assetDepth--;
                }
                else
                {
                    string dir = Path.Combine(root, Path.GetDirectoryName(path));
                    string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
                    if (files.Length > 0 && type == typeof(TextAsset))
                    {
                        asset = new TextAsset(File.ReadAllBytes(files[0]));
                    }
                    else if (files.Length > 0 && type == typeof(Sprite))
                    {
                        byte[] png = File.ReadAllBytes(files[0]);
                        int w = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], h = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
                        asset = new Sprite(Path.GetFileName(path), w / 100f, h / 100f);
                    }
                }
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                    cache[key] = asset;
                }
            }
            return asset;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { asset = Load<T>(path) };
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(byte[] data) { this.data = data; }

        /// <summary>A fresh copy on each call, as in Unity.</summary>
        public byte[] bytes { get { return (byte[])data.Clone(); } }
    }

    public class Sprite : Object
    {
        /// <summary>A placeholder sprite of that size in world units.</summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
        }

        public Bounds bounds { get; private set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public float widthMultiplier = 1f;
    }

    public class Material : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.roots)
                {
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                    {
                        if (c.CompareTag("MainCamera") && c.enabled)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }
    }
}

// Stand-in for Unity's asset loading (Resources, TextAsset, AssetBundle and their requests): prefabs load from their descriptions, or as blank placeholders.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] mBytes;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] bytes) { mBytes = bytes; }
        public byte[] bytes => mBytes;
        public string text => Encoding.UTF8.GetString(mBytes);
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly string[] sTextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Text assets and shaders come from files under Host.ResourcesFolder, prefabs from their descriptions (Prefab); anything else loads as a placeholder object (a blank texture for textures).
        public static Object Load(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(TextAsset)) || type.IsAssignableFrom(typeof(Shader)))
            {
                string file = Path.Combine(Host.ResourcesFolder, path);
                string name = Path.GetFileName(path);
                foreach (string ext in sTextExtensions)
                    if (File.Exists(file + ext) && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file + ext)) { name = name };
                if (File.Exists(file + ".shader") && type.IsAssignableFrom(typeof(Shader))) return new Shader { name = name };
            }
            string prefab = Prefab.File(path);
            bool component = typeof(Component).IsAssignableFrom(type);
            if ((component || type.IsAssignableFrom(typeof(GameObject))) && File.Exists(prefab))
            {
                GameObject go = Prefab.Build(prefab, Path.GetFileName(path));
                return component ? go.GetComponent(type) : go;
            }
            // Unity's Resources.Load returns null for a path with no asset. This stub instead
            // returns a placeholder for game objects, components, textures and sprites.
            return Placeholder(Path.GetFileName(path), type);
        }

        internal static Object Placeholder(string name, Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject))) return GameObject.Placeholder(name);
            if (typeof(Component).IsAssignableFrom(type)) return GameObject.Placeholder(name).GetComponent(type);
            if (type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(4, 4) { name = name };
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0f, 0f, 4f, 4f), Vector2.zero);
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type) };
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// The file is never read, so any path gives a bundle here, where Unity returns null for a
        /// bundle it cannot load.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) => new AssetBundle { name = Path.GetFileName(path) };
        public static AssetBundle LoadFromMemory(byte[] binary) => new AssetBundle { name = "memory" };
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) };

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        // A bundle's assets come from under <Host.ResourcesFolder>/<bundle name>/, as Resources' do.
        public Object LoadAsset(string name, Type type) => Resources.Load(Path.Combine(this.name, Path.GetFileNameWithoutExtension(name)), type);
        public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, typeof(Object));
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { asset = LoadAsset(name, type) };
        public Object[] LoadAssetWithSubAssets(string name, Type type) => LoadAssetAsync(name, type).allAssets;
        public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name, Type type) => LoadAssetAsync(name, type);
        public Object[] LoadAllAssets() => new Object[0];
        public string[] GetAllAssetNames() => new string[0];
        /// <summary>
        /// Gives true for any name, unlike Unity, which checks the bundle's contents.
        /// </summary>
        public bool Contains(string name) => true;
        public void Unload(bool unloadAllLoadedObjects) { mDestroyed = true; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets => asset == null ? new Object[0] : new[] { asset };
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}

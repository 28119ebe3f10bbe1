// Stand-in for UnityEngine's AssetBundle (the Unity engine is not available here): a bundle file opens, but holds no assets.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private AssetBundle()
        {
        }

        // null when the file is missing, as in Unity.
        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path)) return null;
            return new AssetBundle { name = System.IO.Path.GetFileName(path) };
        }

        // No asset formats are read here, so the bundle gives nothing.
        public T[] LoadAllAssets<T>() where T : Object
        {
            return new T[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}

// Stand-in for UnityEngine.AddressableAssets.Addressables (the Unity engine is not available here).
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    /// <summary>
    /// Loads assets from a plain key to asset table that the host or a test fills with Register
    /// (an AssetReference made with an asset registers it too). Loads finish at once; an unknown
    /// key, or an asset of another type, gives a Failed handle with a null Result and logs an
    /// error. Engine.Reset empties the table.
    /// </summary>
    public static class Addressables
    {
        static readonly Dictionary<object, Object> assets = new Dictionary<object, Object>();

        static Addressables()
        {
            Engine.Resetting += Clear;
        }

        /// <summary>Makes asset loadable under key (a string address, or an AssetReference's key).</summary>
        public static void Register(object key, Object asset)
        {
            assets[key] = asset;
        }

        /// <summary>Forgets every registered key.</summary>
        public static void Clear()
        {
            assets.Clear();
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            Object asset = null;
            object lookup = key;
            if (key is AssetReference reference)
            {
                lookup = reference.RuntimeKey;
                asset = reference.OwnAsset;
            }
            if (asset == null && lookup != null)
                assets.TryGetValue(lookup, out asset);

            if (asset != null && asset is TObject result)
                return new AsyncOperationHandle<TObject>(result, AsyncOperationStatus.Succeeded);

            Debug.LogError("Addressables: no " + typeof(TObject).Name + " for key '" + lookup + "'");
            return new AsyncOperationHandle<TObject>(default, AsyncOperationStatus.Failed);
        }

        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            handle.Release();
        }
    }
}

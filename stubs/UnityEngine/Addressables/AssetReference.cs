// Stand-in for UnityEngine.AddressableAssets.AssetReference (the Unity engine is not available here).
using System;

namespace UnityEngine.AddressableAssets
{
    /// <summary>
    /// Names an addressable asset by a key. An empty reference (as an unset inspector field) has
    /// no valid key. A test or the host gives a reference its asset with new AssetReference(asset).
    /// </summary>
    [Serializable]
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID = "";
        [NonSerialized] private Object asset;

        public AssetReference() { }

        /// <summary>A reference to the asset registered under key (Addressables.Register).</summary>
        public AssetReference(string key)
        {
            m_AssetGUID = key ?? "";
        }

        /// <summary>A reference to asset, under a new key that is registered with it.</summary>
        public AssetReference(Object asset)
        {
            m_AssetGUID = Guid.NewGuid().ToString("N");
            this.asset = asset;
            Addressables.Register(m_AssetGUID, asset);
        }

        public virtual object RuntimeKey => m_AssetGUID;

        public virtual bool RuntimeKeyIsValid()
        {
            return !string.IsNullOrEmpty(m_AssetGUID);
        }

        /// <summary>The asset this reference was made with, if any.</summary>
        internal Object OwnAsset => asset;

        public override string ToString()
        {
            return "[" + m_AssetGUID + "]";
        }
    }
}

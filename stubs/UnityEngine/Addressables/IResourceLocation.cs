// Stand-in for UnityEngine.ResourceManagement.ResourceLocations.IResourceLocation (the Unity engine is not available here).
namespace UnityEngine.ResourceManagement.ResourceLocations
{
    /// <summary>Where an addressable asset is; Addressables loads it by its PrimaryKey.</summary>
    public interface IResourceLocation
    {
        string PrimaryKey { get; }
    }
}

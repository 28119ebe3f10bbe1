// Stand-in for UnityEngine's Mesh (the Unity engine is not available here): a named asset with no geometry.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Mesh()
        {
        }
    }
}

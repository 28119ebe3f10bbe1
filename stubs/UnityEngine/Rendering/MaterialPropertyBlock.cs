// Stand-in for UnityEngine's MaterialPropertyBlock (the Unity engine is not available here): the game only creates one.
namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        public MaterialPropertyBlock() { }
    }
}

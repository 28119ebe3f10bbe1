// Stand-in for UnityEngine's MeshRenderer (the Unity engine is not available here).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}

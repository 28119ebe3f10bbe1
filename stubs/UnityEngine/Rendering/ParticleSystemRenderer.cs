// Stand-in for UnityEngine's ParticleSystemRenderer (the Unity engine is not available here).
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer
    {
    }
}

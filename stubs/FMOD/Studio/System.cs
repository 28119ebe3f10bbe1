// Stand-in for FMOD Studio's System handle (the FMOD runtime is not available here).
namespace FMOD.Studio
{
    /// <summary>The Studio system handle; the game only keeps it, so it holds nothing.</summary>
    public struct System
    {
    }
}

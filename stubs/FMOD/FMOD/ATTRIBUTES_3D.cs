// Stand-in for FMOD's ATTRIBUTES_3D (the FMOD runtime is not available here).
namespace FMOD
{
    /// <summary>Where an event sounds from; only the position is kept, since nothing is heard.</summary>
    public struct ATTRIBUTES_3D
    {
        public VECTOR position;
    }
}

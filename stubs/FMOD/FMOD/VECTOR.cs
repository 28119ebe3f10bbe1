// Stand-in for FMOD's VECTOR (the FMOD runtime is not available here).
namespace FMOD
{
    /// <summary>A position in FMOD's 3D space.</summary>
    public struct VECTOR
    {
        public float x;
        public float y;
        public float z;
    }
}

// Stand-in for FMOD's RESULT code (the FMOD runtime is not available here).
namespace FMOD
{
    /// <summary>What each FMOD call reports: OK, or that the handle it was made on is empty.</summary>
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
    }
}

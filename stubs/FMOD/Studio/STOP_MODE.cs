// Stand-in for FMOD Studio's STOP_MODE (the FMOD runtime is not available here).
namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        IMMEDIATE,
    }
}

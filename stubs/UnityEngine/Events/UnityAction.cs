// Stand-in for UnityEngine.Events' UnityAction delegates (the Unity engine is not available here).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}

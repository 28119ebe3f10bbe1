// Stand-in for UnityEngine.EventSystems' BaseEventData and PointerEventData (the Unity engine is not available here).
namespace UnityEngine.EventSystems
{
    /// <summary>What a UI event handler is given; the game's handlers do not read it.</summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}

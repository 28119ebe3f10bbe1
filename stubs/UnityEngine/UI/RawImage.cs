// Stand-in for UnityEngine.UI.RawImage (the Unity engine is not available here).
namespace UnityEngine.UI
{
    /// <summary>The game only sets its colour (Graphic.color).</summary>
    public class RawImage : Graphic
    {
    }
}

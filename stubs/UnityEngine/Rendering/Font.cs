// Stand-in for UnityEngine's Font (the Unity engine is not available here): a named asset.
namespace UnityEngine
{
    public class Font : Object
    {
        public Font()
        {
        }
    }
}

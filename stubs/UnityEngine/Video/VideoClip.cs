// Stand-in for UnityEngine.Video.VideoClip (the Unity engine is not available here): a named video asset, never decoded.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        // Unity loads clips from the project; tests and the host make them here.
        public VideoClip()
        {
        }
    }
}

// Stand-in for UnityEngine's Texture (the Unity engine is not available here).
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int textureWidth;
        protected int textureHeight;

        public virtual int width => textureWidth;

        public virtual int height => textureHeight;
    }
}

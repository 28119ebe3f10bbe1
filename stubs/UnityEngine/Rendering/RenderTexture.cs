// Stand-in for UnityEngine's RenderTexture (the Unity engine is not available here): a size only, nothing is drawn into it.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            textureWidth = width;
            textureHeight = height;
        }

        public void Release() { }
    }
}

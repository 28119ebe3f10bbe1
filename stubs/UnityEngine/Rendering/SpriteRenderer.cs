// Stand-in for UnityEngine's SpriteRenderer (the Unity engine is not available here): holds its values, draws nothing.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;

        public Sprite sprite;

        public bool flipX;

        public SpriteRenderer()
        {
            // Unity gives a new sprite renderer its default sprite material.
            sharedMaterial = new Material { name = "Sprites-Default" };
        }
    }
}

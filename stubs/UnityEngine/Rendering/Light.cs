// Stand-in for UnityEngine's Light (the Unity engine is not available here): holds its values, lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;

        public Color color = Color.white;
    }
}

// Stand-in for UnityEngine.AI.NavMeshPath (the Unity engine is not available here).
namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        internal Vector3[] points = new Vector3[0];

        public NavMeshPath()
        {
        }

        // A copy, as in Unity.
        public Vector3[] corners => (Vector3[])points.Clone();
    }
}

// Stand-in for UnityEngine's LineRenderer (the Unity engine is not available here): holds its points, draws nothing.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        // Never changed in place: a cloned line may share the array with its original.
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set
            {
                var resized = new Vector3[value < 0 ? 0 : value];
                System.Array.Copy(positions, resized, System.Math.Min(positions.Length, resized.Length));
                positions = resized;
            }
        }

        // As in Unity, sets as many points as the line has (positionCount), from the array's start.
        public void SetPositions(Vector3[] newPositions)
        {
            var copy = (Vector3[])positions.Clone();
            System.Array.Copy(newPositions, copy, System.Math.Min(newPositions.Length, copy.Length));
            positions = copy;
        }
    }
}

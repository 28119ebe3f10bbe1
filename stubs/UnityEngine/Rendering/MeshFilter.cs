// Stand-in for UnityEngine's MeshFilter (the Unity engine is not available here): holds the mesh it shows.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        private Mesh currentMesh;

        // Unity copies the mesh on first read of .mesh; nothing edits meshes here, so it gives the one mesh.
        public Mesh mesh
        {
            get => currentMesh;
            set => currentMesh = value;
        }
    }
}

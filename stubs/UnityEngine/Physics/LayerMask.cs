// Stand-in for UnityEngine's LayerMask (the Unity engine is not available here).
namespace UnityEngine
{
    public struct LayerMask
    {
        // The game's scripts name no layer (they only hold LayerMask fields set in scenes), so the
        // stand-in keeps no table of layer names.
        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public override string ToString() => m_Mask.ToString();
    }
}

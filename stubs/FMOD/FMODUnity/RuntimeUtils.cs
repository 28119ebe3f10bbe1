// Stand-in for FMOD for Unity's RuntimeUtils (the FMOD integration is not available here).
using UnityEngine;

namespace FMODUnity
{
    public static class RuntimeUtils
    {
        /// <summary>Attributes placing an event at the given world position.</summary>
        public static FMOD.ATTRIBUTES_3D To3DAttributes(Vector3 position)
        {
            FMOD.ATTRIBUTES_3D attributes = new FMOD.ATTRIBUTES_3D();
            attributes.position = new FMOD.VECTOR { x = position.x, y = position.y, z = position.z };
            return attributes;
        }
    }
}

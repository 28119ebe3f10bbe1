// Stand-in for UnityEngine's Renderer (the Unity engine is not available here): holds its values, draws nothing.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool isEnabled = true;
        // Never changed in place: a cloned renderer may share the array with its original.
        private Material[] sharedMaterialArray = new Material[0];

        public bool enabled
        {
            get => isEnabled;
            set => isEnabled = value;
        }

        public int sortingOrder;

        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;

        public bool receiveShadows = true;

        public Material sharedMaterial
        {
            get => sharedMaterialArray.Length > 0 ? sharedMaterialArray[0] : null;
            set
            {
                var copy = sharedMaterialArray.Length > 0 ? (Material[])sharedMaterialArray.Clone() : new Material[1];
                copy[0] = value;
                sharedMaterialArray = copy;
            }
        }

        // As in Unity, reading .material gives this renderer its own copy of the shared material
        // (made once); a renderer without one gets a new default material.
        public Material material
        {
            get
            {
                if (sharedMaterialArray.Length == 0) sharedMaterialArray = new Material[1];
                return OwnInstances(sharedMaterialArray, 0, 1)[0];
            }
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                return (Material[])OwnInstances(sharedMaterialArray, 0, sharedMaterialArray.Length).Clone();
            }
            set => sharedMaterialArray = value == null ? new Material[0] : (Material[])value.Clone();
        }

        private Material[] OwnInstances(Material[] source, int from, int count)
        {
            Material[] result = source;
            for (int i = from; i < from + count; i++)
            {
                Material m = source[i];
                if (m != null && (object)m.instanceOwner == this) continue;
                if (result == source) result = (Material[])source.Clone();
                var instance = m != null ? new Material(m) : new Material { name = "Default-Material" };
                instance.name = instance.name + " (Instance)";
                instance.instanceOwner = this;
                result[i] = instance;
            }
            sharedMaterialArray = result;
            return result;
        }
    }
}

/*
 * Init reads Unity's physics collision matrix and builds, for each of the 32 layers, a bitmask of
 * the layers it collides with. MaskForLayer then looks masks up, so Init must run first, and
 * running it again rebuilds the table.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PhysicsCollisionMatrixLayerMasks
{
    private static Dictionary<int, int> _masksByLayer;
    public static void Init()
    {
        _masksByLayer = new Dictionary<int, int>();
        for (int layerA = 0; layerA < 32; ++layerA)
        {
            int mask = 0;
            for (int layerB = 0; layerB < 32; ++layerB)
            {
                if (!Physics.GetIgnoreLayerCollision(layerA, layerB))
                {
                    // Bit n stands for layer n. If layer 3 collides with layer 8, then bit 8
                    // (value 256) is set.
                    mask |= 1 << layerB;
                }
            }
            _masksByLayer.Add(layerA, mask);
        }
    }

    public static int MaskForLayer(int layer)
    {
        // Before Init the table is null. Layers outside 0–31 are not keys and throw
        // KeyNotFoundException.
        return _masksByLayer[layer];
    }
}

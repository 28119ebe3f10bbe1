using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton placing the visual effects of the terrain states on the grid squares. A square
/// holds one lasting effect (burning, electric, water, poison, root, dark) until RemoveEffect, and
/// placing another there replaces it. The explosion and the electric conduction are one-shot
/// effects that are not kept; so are the post effects a state leaves when it ends. A state with no
/// prefab set places nothing and PlaceEffect returns null (the root and conduction callers need
/// their prefabs).
/// </summary>
public class TerrainSystem : MonoBehaviour
{
    public static TerrainSystem instance;

    [Header("Lasting effects")]
    public GameObject effect_burning;
    public GameObject effect_electric;
    public GameObject effect_water;
    public GameObject effect_poison;
    public GameObject effect_root;
    public GameObject effect_dark;

    [Header("One-shot effects")]
    public GameObject effect_explosion;
    public GameObject effect_conductElect;

    [Header("Post effects, left when a state ends")]
    public GameObject postEffect_burning;
    public GameObject postEffect_electric;
    public GameObject postEffect_water;
    public GameObject postEffect_poison;
    public GameObject postEffect_root;
    public GameObject postEffect_dark;

    Dictionary<Vector2Int, GameObject> placedEffects = new Dictionary<Vector2Int, GameObject>();

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Places the state's effect on the centre of the square and returns it.
    /// </summary>
    public GameObject PlaceEffect(TerrainStates state, Vector2 coords)
    {
        GameObject prefab = null;
        bool lasting = true;
        switch (state)
        {
            case TerrainStates.burning: prefab = effect_burning; break;
            case TerrainStates.electric: prefab = effect_electric; break;
            case TerrainStates.water: prefab = effect_water; break;
            case TerrainStates.poison: prefab = effect_poison; break;
            case TerrainStates.root: prefab = effect_root; break;
            case TerrainStates.dark: prefab = effect_dark; break;
            case TerrainStates.explosion: prefab = effect_explosion; lasting = false; break;
            case TerrainStates.conductElect: prefab = effect_conductElect; lasting = false; break;
        }

        if (prefab == null)
        {
            return null;
        }

        GameObject effect = Spawn(prefab, coords);
        if (lasting)
        {
            RemoveEffect(coords);
            placedEffects[Cell(coords)] = effect;
        }
        return effect;
    }

    /// <summary>
    /// Destroys the square's lasting effect, if it has one.
    /// </summary>
    public void RemoveEffect(Vector2 coords)
    {
        Vector2Int cell = Cell(coords);
        GameObject effect;
        if (placedEffects.TryGetValue(cell, out effect))
        {
            placedEffects.Remove(cell);
            if (effect != null)
            {
                Destroy(effect);
            }
        }
    }

    /// <summary>
    /// Places what the state leaves behind on the square once it ends (scorch marks and the like).
    /// </summary>
    public void ApplyPostEffect(TerrainStates state, Vector2 coords)
    {
        GameObject prefab = null;
        switch (state)
        {
            case TerrainStates.burning: prefab = postEffect_burning; break;
            case TerrainStates.electric: prefab = postEffect_electric; break;
            case TerrainStates.water: prefab = postEffect_water; break;
            case TerrainStates.poison: prefab = postEffect_poison; break;
            case TerrainStates.root: prefab = postEffect_root; break;
            case TerrainStates.dark: prefab = postEffect_dark; break;
        }

        if (prefab != null)
        {
            Spawn(prefab, coords);
        }
    }

    /// <summary>
    /// Lets go of the square's lasting effect without destroying it, so it can play out its own
    /// end (the root effect reseeds and dies by itself); a later RemoveEffect leaves it alone.
    /// </summary>
    public void UnparentEffect(Vector2 coords)
    {
        Vector2Int cell = Cell(coords);
        GameObject effect;
        if (placedEffects.TryGetValue(cell, out effect))
        {
            placedEffects.Remove(cell);
            if (effect != null)
            {
                effect.transform.SetParent(null);
            }
        }
    }

    GameObject Spawn(GameObject prefab, Vector2 coords)
    {
        Vector3 position = GridSystem.instance.TrueCoords(coords);
        GameObject effect = Instantiate(prefab, position, prefab.transform.rotation, transform);
        effect.SetActive(true);
        return effect;
    }

    static Vector2Int Cell(Vector2 coords)
    {
        return new Vector2Int(Mathf.FloorToInt(coords.x), Mathf.FloorToInt(coords.y));
    }
}

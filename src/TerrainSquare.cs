/*
 * Holds six inspector status flags for a tile. Its Start and Update are empty, so it changes
 * nothing by itself.
 */
using UnityEngine;

public class TerrainSquare : MonoBehaviour
{
    [Header("Terrain states")]
    public bool status_burning = false;
    public bool status_poison = false;
    public bool status_shocked = false;
    public bool status_chill = false;
    public bool status_rooted = false;
    public bool status_wet = false;


    void Start()
    {
        
    }

    void Update()
    {

    }


}

/*
 * Keeps a field of crop objects keyed by grid coordinate inside the half-open box from
 * cropGridSizeMin to cropGridSizeMax. Update drops entries whose crop has been destroyed. Once
 * none remain and no reseed is pending, it starts SpawnCrops, which places a random number of good
 * crops and then bad crops on free random cells, one per frame. DespawnCrops, called from outside,
 * drops destroyed entries, optionally destroys the rest, and sets reseeding so Update does not
 * respawn before the caller does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CropsController : MonoBehaviour
{
    public bool recycleOldCrops = true;

    public GameObject goodCrop;
    public GameObject badCrop;
    public Sprite uiIcon;
    public Vector2Int cropGridSizeMin;
    public Vector2Int cropGridSizeMax;

    public Vector2Int spawnGoodYield;
    public Vector2Int spawnBadYield;

    /// <summary>
    /// A key whose value compares equal to null means its crop was destroyed; Update and
    /// DespawnCrops remove such keys.
    /// </summary>
    public Dictionary<Vector2Int, GameObject> cropsOnField;
    private int cropCount;
    private bool reseeding;

    private void Awake()
    {
        cropsOnField = new Dictionary<Vector2Int, GameObject>();
    }

    private void Update()
    {
        cropCount = 0;
        //remove destroyed crops and count them
        for (int x = cropGridSizeMin.x; x < cropGridSizeMax.x; x++)
        {
            for(int y = cropGridSizeMin.y; y < cropGridSizeMax.y; y++)
            {
                Vector2Int coord = new Vector2Int(x, y);
                if (cropsOnField.ContainsKey(coord))
                {
                    if(cropsOnField[coord] == null)
                    {
                        cropsOnField.Remove(coord);
                    }
                    else
                    {
                        cropCount++;
                    }
                }
            }
        }
        
        //all crops are gone
        if(cropCount == 0 && !reseeding)
        {
            //spawn new crops
            StartCoroutine(SpawnCrops());
        }
    }

    private void Start()
    {
        StartCoroutine(SetupUI());
    }

    IEnumerator SetupUI()
    {
        // Deferred to the end of the first frame, after that frame's Start calls. The item counter
        // and its text are reset only when this field has an icon.
        yield return new WaitForEndOfFrame();

        if (uiIcon != null)
        {
            GeneralUI.instance.SetItemImage(uiIcon);
            GeneralUI.instance.SetScrapText("0");
            GameController.instance.itemsCollected = 0;
        }
    }

    public IEnumerator SpawnCrops()
    {
        reseeding = false;
        // Integer Random.Range excludes its maximum, so a yield of (2, 5) spawns 2 to 4 crops. On
        // an empty field with at least one crop drawn, the first crop is registered before the
        // first yield, so Update sees a nonzero count on the next frame.
        int amount = Random.Range(spawnGoodYield.x, spawnGoodYield.y);
        for (int i = 0; i < amount; i++)
        {
            Vector2Int coord = GetRandomCropCoord();

            //look for empty place
            while (cropsOnField.ContainsKey(coord))
            {
                coord = GetRandomCropCoord();
                yield return new WaitForEndOfFrame();
            }

            //spawn good crop
            GameObject crop = Instantiate(goodCrop);
            crop.transform.position = GridSystem.instance.TrueCoords(coord);

            //store to grid
            cropsOnField.Add(coord, crop);

            yield return new WaitForEndOfFrame();
        }

        // Bad crops are placed only after all good ones, using the same free-cell search.
        amount = Random.Range(spawnBadYield.x, spawnBadYield.y);
        for (int i = 0; i < amount; i++)
        {
            Vector2Int coord = GetRandomCropCoord();

            //look for empty place
            while (cropsOnField.ContainsKey(coord))
            {
                coord = GetRandomCropCoord();
                yield return new WaitForEndOfFrame();
            }

            //spawn bad crop
            GameObject crop = Instantiate(badCrop);
            crop.transform.position = GridSystem.instance.TrueCoords(coord);

            //store to grid
            cropsOnField.Add(coord, crop);

            yield return new WaitForEndOfFrame();
        }
    }

    private Vector2Int GetRandomCropCoord()
    {
        return new Vector2Int(Random.Range(cropGridSizeMin.x, cropGridSizeMax.x), Random.Range(cropGridSizeMin.y, cropGridSizeMax.y));
    }

    public void DespawnCrops()
    {
        // CropRotation reseeds a second after this, so Update must not respawn meanwhile.
        reseeding = true;
        //remove not recycled crops from cropsOnField
        List<Vector2Int> toRemove = new List<Vector2Int>();
        foreach (KeyValuePair<Vector2Int, GameObject> pair in cropsOnField)
        {
            if (pair.Value == null)
            {
                toRemove.Add(pair.Key);
            }
        }
        for(int x = 0; x < toRemove.Count; x++)
        {
            cropsOnField.Remove(toRemove[x]);
        }

        //destroy remaining crops
        if (!recycleOldCrops)
        {
            // Live crops are destroyed and the map emptied only when recycling is off; with
            // recycling they stay registered and keep their cells.
            foreach (KeyValuePair<Vector2Int, GameObject> pair in cropsOnField)
            {
                Destroy(pair.Value);
            }
            cropsOnField.Clear();
        }
    }
}

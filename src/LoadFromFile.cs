using UnityEngine;
using System.IO;

public class LoadFromFile : MonoBehaviour
{
    public string assetPath;

    Sprite[] sprites;

    int index = 0;

    // Start is called before the first frame update
    void Start()
    {
        // assetPath is relative to StreamingAssets.
        string filePath = Path.Combine(Application.streamingAssetsPath, assetPath);

        AssetBundle bundle = AssetBundle.LoadFromFile(filePath);
        if (bundle == null)
        {
            Debug.Log("Failed to load AssetBundle!");

            return;
        }

        sprites = bundle.LoadAllAssets<Sprite>();

         // Unload(false) keeps the loaded assets, so the sprites just stored can still
         // be used.
         bundle.Unload(false);
    }
}

using UnityEngine;

/// <summary>
/// Unused placeholder component.
/// </summary>
public class UI_OverworldLevelPreview_dogInfo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

using UnityEngine;

/// <summary>
/// Holds no behaviour; both Unity callbacks are empty.
/// </summary>
public class GridSquareVisual : MonoBehaviour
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

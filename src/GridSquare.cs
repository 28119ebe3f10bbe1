using UnityEngine;

/// <summary>
/// One square of the construction grid that GridSystem lays out: a rim and a fill, each coloured
/// on its own.
/// </summary>
public class GridSquare : MonoBehaviour
{
    public SpriteRenderer squareFill;
    public SpriteRenderer squareRim;

    public void ChangeRimColor(Color color)
    {
        squareRim.color = color;
    }

    /// <summary>
    /// The fill takes the colour and is shown only when filled is true, so a reset square shows
    /// its rim alone.
    /// </summary>
    public void ChangeFillColor(Color color, bool filled)
    {
        squareFill.color = color;
        squareFill.enabled = filled;
    }
}

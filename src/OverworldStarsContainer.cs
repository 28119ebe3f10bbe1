/*
 * Shows a rating of zero to three stars on three sprite renderers, filling the first n stars and
 * emptying the rest.
 */
using UnityEngine;

public class OverworldStarsContainer : MonoBehaviour
{
    public SpriteRenderer star1;
	public SpriteRenderer star2;
	public SpriteRenderer star3;

    public Sprite star_empty;
    public Sprite star_filled;

    public void SetStars(int stars)
    {
        switch (stars)
        {
            // Any count outside 0 to 3 returns early and leaves every sprite as it was; for
            // example, 4 changes nothing rather than showing three stars.
            default:
                {
                    return;
                }
            case 0:
                    star1.sprite = star_empty;
                    star2.sprite = star_empty;
                    star3.sprite = star_empty;
                    break;

            case 1:
                    star1.sprite = star_filled;
                    star2.sprite = star_empty;
                    star3.sprite = star_empty;
                    break;

            case 2:
                    star1.sprite = star_filled;
                    star2.sprite = star_filled;
                    star3.sprite = star_empty;
                    break;

            case 3:
                    star1.sprite = star_filled;
                    star2.sprite = star_filled;
                    star3.sprite = star_filled;
                    break;
        }
    }
}

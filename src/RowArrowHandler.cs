/*
 * Keeps row arrows pinned near the right edge of the camera view. Each frame it searches for the
 * world x where each arrow crosses a screen limit. Arrow 0 is always repositioned. The other
 * arrows take arrow 0's x and y only while active, then run the same search. Other code shows
 * arrows by row index and hides them all through the singleton instance.
 */
using System.Collections;
using UnityEngine;

public class RowArrowHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one stored.
    /// </summary>
    public static RowArrowHandler instance;

    public Camera camera;

    public GameObject[] arrows;

    float checkIntervals = 0.15f;

    /// <summary>
    /// Six sevenths of the screen width in pixels, using integer division: a width of 1920 gives
    /// 1920 / 7 = 274, times 6 = 1644.
    /// </summary>
    float rightLimit = Screen.width / 7 * 6;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < arrows.Length; ++i)
        {
            if(i == 0)
            {
                // Starts from the camera's x. It then steps right by checkIntervals up to 200
                // times, which is 30 world units at most, and stops on the first step whose screen
                // x passes rightLimit.
                arrows[0].transform.position = new Vector3(camera.transform.position.x, arrows[0].transform.position.y, arrows[0].transform.position.z);
                for (int j = 0; j < 200; ++j)
                {
                    arrows[0].transform.position = new Vector3(arrows[0].transform.position.x + checkIntervals, arrows[0].transform.position.y, arrows[0].transform.position.z);
                    if (camera.WorldToScreenPoint(arrows[0].transform.position).x > rightLimit)
                    {
                        break;
                    }
                }
            }
            else
            {
                if (arrows[i].activeInHierarchy)
                {
                    // Arrow i starts from the x already found for arrow 0 and keeps its own z. It
                    // then steps right until its own projected x passes the limit.
                    arrows[i].transform.position = new Vector3(arrows[0].transform.position.x, arrows[0].transform.position.y, arrows[i].transform.position.z);
                    for (int j = 0; j < 200; ++j)
                    {
                        arrows[i].transform.position = new Vector3(arrows[i].transform.position.x + checkIntervals, arrows[i].transform.position.y, arrows[i].transform.position.z);
                        if (camera.WorldToScreenPoint(arrows[i].transform.position).x > rightLimit)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reveals rows 0 to 4 two seconds apart, so the arrows array needs at least five entries.
    /// </summary>
    IEnumerator ShowArrows()
    {
        yield return new WaitForSeconds(2);
        ShowArrow(0);
        yield return new WaitForSeconds(2);
        ShowArrow(1);
        yield return new WaitForSeconds(2);
        ShowArrow(2);
        yield return new WaitForSeconds(2);
        ShowArrow(3);
        yield return new WaitForSeconds(2);
        ShowArrow(4);
    }

    public void ShowArrow(int row)
    {
        arrows[row].SetActive(true);
    }

    public void HideAllArrows()
    {
        for (int i = 0; i < arrows.Length; ++i)
        {
            arrows[i].SetActive(false);
            // Each arrow's SelfDeactivate component is switched back on while the arrow is hidden.
            arrows[i].GetComponent<SelfDeactivate>().enabled = true;
        }
    }
}

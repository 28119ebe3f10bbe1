/*
 * Checks the scrap count every 0.2 seconds. Once the count leaves the open range between the two
 * thresholds, it activates the listed objects and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnableOnScrapThreshold: MonoBehaviour
{
    public int belowOrEqualToScrap;
    public int aboveOrEqualToScrap;

    public List<GameObject> objectsToActivate;

    void Start()
    {
        StartCoroutine(CheckThresholds());
    }

    IEnumerator CheckThresholds()
    {
        do
        {
            yield return new WaitForSeconds(.2f);
        }
        while (GameController.instance.GetScrap() > belowOrEqualToScrap && GameController.instance.GetScrap() < aboveOrEqualToScrap);
        // Example: with belowOrEqualToScrap 10 and aboveOrEqualToScrap 50, scrap of 30 keeps the
        // loop waiting, while 10 or 50 ends it.
        for (int i = 0; i < objectsToActivate.Count; i++)
        {
            if (objectsToActivate[i] != null)
            {
                objectsToActivate[i].SetActive(true);
            }
        }

        GameObject.Destroy(gameObject);

    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Checks every 0.2 seconds after enabling and destroys this effect object once the parent actor is
/// no longer shocked. The parent actor is looked up once, in OnEnable.
/// </summary>
public class EffectShocked : MonoBehaviour
{
    Actor parentActor = null;

    void OnEnable()
    {
        parentActor = GetComponentInParent<Actor>();
        StartCoroutine(ShokedCheck());
    }

    IEnumerator ShokedCheck()
    {
        while (true)
        {
            yield return new WaitForSeconds(.2f);
            if (!parentActor.status_shocked)
            {
                Destroy(this.gameObject);
            }
        }
    }
}

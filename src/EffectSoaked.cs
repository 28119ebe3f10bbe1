using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Checks every 0.2 seconds after enabling and destroys this effect object once the parent actor is
/// no longer wet. The parent actor is looked up once, in OnEnable.
/// </summary>
public class EffectSoaked : MonoBehaviour
{
    Actor parentActor = null;
	
    void OnEnable()
    {
        parentActor = GetComponentInParent<Actor>();
        StartCoroutine(SoakedCheck());
    }

    IEnumerator SoakedCheck()
    {
        while (true)
        {
            yield return new WaitForSeconds(.2f);
            if (!parentActor.status_wet)
            {
                Destroy(this.gameObject);
            }
        }
    }
}

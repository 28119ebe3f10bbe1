/*
 * Detaches this object to the scene root at the end of the frame it is enabled, after zeroing its
 * local position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnparentOnEnable : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(Unparent());
    }
    IEnumerator Unparent()
    {
        yield return new WaitForEndOfFrame();
        transform.localPosition = Vector3.zero;
        transform.SetParent(null);
    }
}

/*
 * Base for encyclopedia sections, holding the tab name and section id; its build hooks do nothing
 * by default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoggopediaSectionController : MonoBehaviour
{
    public string sectionName;
    public DoggopediaSections section;
    public virtual void BuildSection()
    {

    }
    public virtual IEnumerator BuildCurrentSection()
    {
        // The default build only waits one frame.
        yield return null;
    }
}

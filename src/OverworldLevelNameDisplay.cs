/*
 * At Start, creates one level-name tag at this overworld element's position without parenting it.
 * Each frame, Update shows the tag only while the element reports that it is interacting, so
 * Update relies on the tag that Start created.
 */
using UnityEngine;

public class OverworldLevelNameDisplay : MonoBehaviour
{
    public OverworldElement overworldElement;
    public OverworldLevelNameTag displayTag;

    [HideInInspector]
    public GameObject tagTracker;
    private void Start()
    {
        if (overworldElement == null)
        {
            overworldElement = GetComponent<OverworldElement>();
        }
        OverworldLevelNameTag newTag = Instantiate(displayTag);
        newTag.SetName(overworldElement);
        tagTracker = newTag.gameObject;
        tagTracker.transform.position = transform.position;
        tagTracker.SetActive(false);
    }
    private void Update()
    {
        if(overworldElement.interacting)
        {
            tagTracker.SetActive(true);
        }
        else
        {
            tagTracker.SetActive(false);
        }
    }
}

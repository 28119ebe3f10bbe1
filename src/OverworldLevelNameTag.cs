/*
 * Shows a level's display name by fetching the name key for its world and level from WorldDatabase
 * and resolving that key through TextDatabase.
 */
using UnityEngine;

public class OverworldLevelNameTag : MonoBehaviour
{
    public Transform tag;
    public UnityEngine.UI.Text txt_levelName;

    public void SetName(OverworldElement overworldElement)
    {
        if (overworldElement == null)
        {
            overworldElement = GetComponent<OverworldElement>();
        }
        string test = WorldDatabase.instance.GetLevelName(overworldElement.world, overworldElement.level);
        txt_levelName.text = TextDatabase.GetText(test);
    }
}

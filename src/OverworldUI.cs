/*
 * Exposes the overworld's level-name text through a shared instance; the last instance to run
 * Awake sets it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverworldUI : MonoBehaviour
{
	public static OverworldUI instance;

    public Text levelName;

    private void Awake()
    {
        instance = this;
    }

    public void ShowLevelName(string name)
    {
        levelName.text = name;
    }

}

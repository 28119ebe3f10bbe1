/*
 * Shows a random localized line in a reaction popup and ignores calls while the popup is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TJuanReactsTo_equip : MonoBehaviour
{
    public static UI_TJuanReactsTo_equip instance;

    public GameObject reaction;

    public Text txt_reaction;

    public string[] reactions;

    private void Awake()
    {
        instance = this;
    }

    public void Reaction()
    {
        if (reaction.activeInHierarchy)
            return;

        // The int form of Random.Range excludes its max, so any entry can be picked.
        txt_reaction.text = TextDatabase.GetText(reactions[Random.Range(0, reactions.Length)]);

        reaction.SetActive(true);
    }
}

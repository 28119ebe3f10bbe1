/*
 * Picks a random text key from one of two arrays, resolves it through TextDatabase into the
 * reaction label and shows it; Work swaps the idle visual for the cooking one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TJuanReactsTo : MonoBehaviour
{
    public static TJuanReactsTo instance;
    public GameObject reaction;
    public Text txt_reaction;
    public string[] levelUpReactions;
    public string[] cantUpgradeReagtions;
    public GameObject idle;
    public GameObject cooking;

    void Awake()
    {
        instance = this;
    }

    public void ShowLevelUpReaction()
    {
        // While a reaction is still visible, later calls keep its current text instead of
        // replacing it.
        if (reaction.activeInHierarchy) return;
        txt_reaction.text = TextDatabase.GetText(levelUpReactions[Random.Range(0, levelUpReactions.Length)]);
        reaction.SetActive(true);
    }

    public void ShowCantLevelReaction()
    {
        if (reaction.activeInHierarchy) return;
        txt_reaction.text = TextDatabase.GetText(cantUpgradeReagtions[Random.Range(0, cantUpgradeReagtions.Length)]);
        reaction.SetActive(true);
    }

    public void Work()
    {
        idle.SetActive(false);
        cooking.SetActive(true);
    }
}

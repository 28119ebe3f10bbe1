/*
 * Singleton game-over screen. ShowDefeat opens the defeated container, shows a tip, and from then
 * on moves lightAtTheEndOfTheTunel to the player's screen position every frame. Its buttons send
 * retry and exit to GeneralGameController, or hide the menu and open the level preview for the
 * current world and level to change the team. BackToReality shows the menu again.
 */
using UnityEngine;

public class UIDefeatedScreen : MonoBehaviour
{
    public static UIDefeatedScreen instance;

    public GameObject alphaImage;
    public RectTransform lightAtTheEndOfTheTunel;
    public GameObject defeatedContainer;

    public GameObject menu;

    public ui_gameOverTIp tipArea;
    
    private Transform player;

    private bool active;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if(active)
            lightAtTheEndOfTheTunel.position = Camera.main.WorldToScreenPoint(player.position);
    }

    public void ShowDefeat()
    {
        // player is captured before active is set, because Update reads player once active is
        // true.
        player = Player.instance.transform;
        defeatedContainer.SetActive(true);
        active = true;

        tipArea.SetupTip(GameOverTipsDatabase.instance.GetTip());
    }

    public void Retry()
    {
        GeneralGameController.instance.RestartLevel();
    }

    public void Exit()
    {
        GeneralGameController.instance.ExitGame();
    }

    public void ChangeTeam()
    {
        menu.SetActive(false);
        UI_OverworldLevelPreview.instance.SetLevel(GeneralGameController.instance.currentWorld, GeneralGameController.instance.currentLevel);
        UI_OverworldLevelPreview.instance.ShowInfo();
    }

    public void BackToReality()
    {
        menu.SetActive(true);
    }
}

/*
 * Shows a brief card for one tower type and reports when the player dismisses it. SetTurretInfo
 * fills the icon, splash, name, description and scrap price from the tower database; pressing
 * UISubmit or calling Confirm enables exitAnimation, and confirm turns true once that component
 * disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIOverworldTowerBrief : MonoBehaviour
{
    public Image img_tower, img_turretSplash;
    public Text txt_turretName, txt_turretDescription, txt_turretPrice, txt_towerType;
    public Image img_towerUpgradeTree;

    public MonoBehaviour exitAnimation;
    public bool confirm { get; set; }
    /// <summary>
    /// Stops Update from starting a second exit animation on repeated UISubmit presses; OnEnable
    /// clears it.
    /// </summary>
    bool preConfirm;

    private void OnEnable()
    {
        confirm = false;
        preConfirm = false;
    }

    private void Update()
    {
        if ((InputBuffer.instance.rewiredInput.GetButtonDown("UISubmit")) && preConfirm == false)
        {
            preConfirm = true;
            exitAnimation.enabled = true;
            StartCoroutine(WaitForExitAnimation());
        }
    }

    public void Confirm()
    {
        preConfirm = true;
        exitAnimation.enabled = true;
        StartCoroutine(WaitForExitAnimation());
    }

    public void SetTurretInfo(TowerDefTowerDatabase.Towers type)
    {
        TowerData td = TowerDefTowerDatabase.instance.GetTowerData(type);

        img_tower.sprite = td.towerIcon;
        img_turretSplash.sprite = td.towerSplash;

        txt_turretName.text = TextDatabase.GetText(td.displayName);
        txt_turretDescription.text = TextDatabase.GetText(td.towerDescription);
        // The price is the tower database's scrap price, shown as a plain integer string.
        txt_turretPrice.text = TowerDefTowerDatabase.instance.GetTowerScrapPrice(type).ToString();
        txt_towerType.text = "";

        // Resets confirm so a caller polling it does not see a dismissal left over from an earlier
        // tower.
        confirm = false;
    }

    /// <summary>
    /// Polls every frame until the exit-animation component disables itself, then raises confirm.
    /// </summary>
    IEnumerator WaitForExitAnimation()
    {
        while(exitAnimation.enabled == true)
        {
            yield return new WaitForEndOfFrame();
        }

        confirm = true;
    }
}

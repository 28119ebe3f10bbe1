/*
 * Keeps a scene-wide instance that shows the level-up banner by activating it, which restarts its
 * timer.
 */
using UnityEngine;

public class UIPlayerLevelUpHandler : MonoBehaviour
{
    public static UIPlayerLevelUpHandler instance;
    public UIPlayerLevelUp levelUpContainer;


    void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        levelUpContainer.gameObject.SetActive(true);
    }
}

/*
 * A button for one upgrade category. Selecting it makes UI_VanUpgradeHandler show that category,
 * lights its own highlight, and stores it for refocusing after a modal. GetUpgrade paints the
 * bought level as lit icons, highlights and links; it runs on enable and whenever the handler
 * refreshes after a level-up or reset. Pointer presses forward to the handler's level-up check,
 * and releases forward to the level-up button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_vanUpgradeCategory : MonoBehaviour
{
    public VanUpgradeCategories upgradeType;

    public Text upgradeName;
    public Text upgradeName2;
    public GameObject selectedHighlight;

    public Image img_icon1;
    public Image img_icon2;
    public Image img_icon3;
    public Color color_darkIcon;

    [Space(10)]
    public Image img_highlight1;
    public Image img_highlight2;
    public Image img_highlight3;

    public Image img_link1;
    public Image img_link2;

    void OnEnable()
    {
        GetUpgrade();
    }

    private void Start()
    {
        // Needs VanUpgradeController.instance. Both name labels get the same text.
        VanUpgradeRecord record = VanUpgradeController.instance.GetVanUpgradeRecord(upgradeType);
        upgradeName.text = TextDatabase.GetText(record.name);
        upgradeName2.text = TextDatabase.GetText(record.name);
    }

    public void Select()
    {
        // While the handler locks the selection during a hold or a block, clicks on other
        // categories are ignored.
        if (UI_VanUpgradeHandler.instance.lockSelectedUpgrade)
            return;

        // Every button is cleared before this one lights, so only one highlight shows at a time.
        UI_VanUpgradeHandler.instance.DeselectAll();
        UI_VanUpgradeHandler.instance.SetCategory(upgradeType);
        // The handler returns focus here once a modal closes.
        UI_VanUpgradeHandler.instance.selectedCategory = gameObject;
        selectedHighlight.SetActive(true);
    }

    public void Deselect()
    {
        if (UI_VanUpgradeHandler.instance.lockSelectedUpgrade)
            return;

        selectedHighlight.SetActive(false);
    }

    public void OnPointerDown()
    {
        UI_VanUpgradeHandler.instance.LevelUpCheck();
    }

    public void OnPointerUp()
    {
        // The release goes to the level-up button's UIButtonSubmitOnInput component, and the
        // cursor fill is hidden.
        UI_VanUpgradeHandler.instance.btn_lvlUp.GetComponent<UIButtonSubmitOnInput>().PointerUp();
        UI_VanUpgradeHandler.instance.cursorFill.gameObject.SetActive(false);

    }


    public void GetUpgrade()
    {
        // Level L lights the first L icons and highlights and the first L-1 links; at level 2, for
        // example, icons 1 and 2 and link 1 are lit. Levels outside 0 to 3 leave the visuals
        // unchanged.
        int upgradeLevel = VanUpgradeController.instance.GetUpgradeLevel(upgradeType);

        switch (upgradeLevel)
        {
            case 0:
                {
                    img_icon1.color = color_darkIcon;
                    img_icon2.color = color_darkIcon;
                    img_icon3.color = color_darkIcon;

                    img_highlight1.gameObject.SetActive(false);
                    img_highlight2.gameObject.SetActive(false);
                    img_highlight3.gameObject.SetActive(false);

                    img_link1.gameObject.SetActive(false);
                    img_link2.gameObject.SetActive(false);

                    break;
                }
            case 1:
                {
                    img_icon1.color = Color.white;
                    img_icon2.color = color_darkIcon;
                    img_icon3.color = color_darkIcon;

                    img_highlight1.gameObject.SetActive(true);
                    img_highlight2.gameObject.SetActive(false);
                    img_highlight3.gameObject.SetActive(false);

                    img_link1.gameObject.SetActive(false);
                    img_link2.gameObject.SetActive(false);
                    break;
                }
            case 2:
                {
                    img_icon1.color = Color.white;
                    img_icon2.color = Color.white;
                    img_icon3.color = color_darkIcon;

                    img_highlight1.gameObject.SetActive(true);
                    img_highlight2.gameObject.SetActive(true);
                    img_highlight3.gameObject.SetActive(false);

                    img_link1.gameObject.SetActive(true);
                    img_link2.gameObject.SetActive(false);

                    break;
                }
            case 3:
                {
                    img_icon1.color = Color.white;
                    img_icon2.color = Color.white;
                    img_icon3.color = Color.white;

                    img_highlight1.gameObject.SetActive(true);
                    img_highlight2.gameObject.SetActive(true);
                    img_highlight3.gameObject.SetActive(true);

                    img_link1.gameObject.SetActive(true);
                    img_link2.gameObject.SetActive(true);

                    break;
                }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The van upgrades bought in the workshop, as the player meets them in a level: the saved
// "build efficiency" level gives extra scrap at the start of each level.
public class VanUpgradesTests : EngineTest
{
    [Fact]
    public void AVanWithBuildEfficiencyStartsTheLevelWithExtraScrapOnTheHud()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        GameSaveDataController save = Scenes.Make<GameSaveDataController>("GameSaveDataController");
        save.RestartSaveData(0);
        save.gameSaveData.vanData.buildEfficiency = 2;
        save.SaveData();
        Engine.Step();

        // A later session continues the slot; the van controller takes its levels from it.
        save.gameSaveData = new GameSaveData();
        save.LoadSaveData(0);
        Scenes.Make<VanUpgradeController>("VanUpgradeController", v => v.buildEfficiencyPerLevel = 0.1f);
        Assert.Equal(2, VanUpgradeController.instance.GetUpgradeLevel(VanUpgradeCategories.buildEfficiency));

        Text scrap = new GameObject("ScrapText").AddComponent<Text>();
        Scenes.Make<GeneralUI>("GeneralUI", u => u.txt_scrap = scrap);
        GameController level = Scenes.Make<GameController>("GameController", g => g.initialScrap = 100);
        Engine.Step();

        Assert.Equal("120", scrap.text);
        Assert.True(level.CheckAvailableScrap(120));
        Assert.False(level.CheckAvailableScrap(121));
    }
}

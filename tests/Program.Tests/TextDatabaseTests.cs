using UnityEngine;
using Xunit;

public class TextDatabaseTests : EngineTest
{
    static TextContent Entry(string id, string text) => new TextContent { ID = id, text = text };

    // As the inspector holds it: every list present, most of them empty.
    static GameTextContent Language(Language language, string hello) => new GameTextContent
    {
        language = language,
        details = new WorldDetailsTextContent[0],
        worlds = new WorldDialogueTextContent[0],
        cutscenes = new WorldDialogueTextContent[0],
        dogs = new[] { new DescriptionTextContent { name = "dog", texts = new[] { Entry("DOG_NAME", language + " dog") } } },
        turrets = new DescriptionTextContent[0],
        van = new DescriptionTextContent[0],
        enemies = new DescriptionTextContent[0],
        humans = new DescriptionTextContent[0],
        guides = new DescriptionTextContent[0],
        tips = new TextContent[0],
        achievements = new DescriptionTextContent[0],
        screens = new DescriptionTextContent[0],
        commons = new[] { Entry("HELLO", hello) },
    };

    [Fact]
    public void GetTextGivesTheCurrentLanguagesTextAndBlankForAnUnknownKey()
    {
        TextDatabase db = Scenes.Make<TextDatabase>("TextDatabase", t =>
        {
            t.texts = new[] { Language(global::Language.English, "Hello"), Language(global::Language.Spanish, "Hola") };
            t.currentLanguage = global::Language.English;
        });

        Assert.Equal("Hello", TextDatabase.GetText("[HELLO]"));
        Assert.Equal("English dog", TextDatabase.GetText("[DOG_NAME]"));
        Assert.Equal("plain", TextDatabase.GetText("plain"));

        db.SetLanguage(global::Language.Spanish);
        Assert.Equal("Hola", TextDatabase.GetText("[HELLO]"));

        Assert.Equal("", TextDatabase.GetText("[NOPE]"));
        Assert.Contains("Missing Text Key: NOPE", output.ToString());
    }
}

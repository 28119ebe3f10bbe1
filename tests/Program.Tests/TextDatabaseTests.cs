/*
 * Builds a TextDatabase holding English and Spanish texts and checks how GetText resolves
 * bracketed keys, follows SetLanguage, and answers a key no list holds.
 */
using UnityEngine;
using Xunit;
using static Scenes;

public class TextDatabaseTests : EngineTest
{
    // As the inspector holds it: every list present, most of them empty.
    static GameTextContent Language(Language language, string hello) => Texts(language,
        commons: new[] { Entry("HELLO", hello) },
        dogs: new[] { new DescriptionTextContent { name = "dog", texts = new[] { Entry("DOG_NAME", language + " dog") } } });

    [Fact]
    public void GetTextGivesTheCurrentLanguagesTextAndBlankForAnUnknownKey()
    {
        TextDatabase db = Scenes.Make<TextDatabase>("TextDatabase", t =>
        {
            t.texts = new[] { Language(global::Language.English, "Hello"), Language(global::Language.Spanish, "Hola") };
            t.currentLanguage = global::Language.English;
        });

        Assert.Equal("Hello", TextDatabase.GetText("[HELLO]"));
        // DOG_NAME lives in the dogs list, not commons, so lookup reaches every list of the
        // current language.
        Assert.Equal("English dog", TextDatabase.GetText("[DOG_NAME]"));
        // Text without brackets comes back unchanged.
        Assert.Equal("plain", TextDatabase.GetText("plain"));

        db.SetLanguage(global::Language.Spanish);
        Assert.Equal("Hola", TextDatabase.GetText("[HELLO]"));

        Assert.Equal("", TextDatabase.GetText("[NOPE]"));
        // The unknown key yields an empty string, and the missing key name appears in the captured
        // output.
        Assert.Contains("Missing Text Key: NOPE", output.ToString());
    }
}

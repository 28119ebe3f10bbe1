/*
 * Defines the per-language tree of localized texts edited in the inspector, plus TextDatabase, a
 * persistent singleton that flattens the tree for lookup. On Awake, BuildDictionary walks every
 * category of each GameTextContent and puts all TextContent entries into one TextContentDictionary
 * keyed by ID, stored under that language. GetText pulls a bracketed key out of a string, and
 * GetTextContent resolves it in the dictionary for currentLanguage, which SetLanguage changes. All
 * languages stay loaded, so switching language needs no rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameTextContent {
    /// <summary>
    /// BuildDictionary keys each entry by the language field. languageName is not read here.
    /// </summary>
    public string languageName;
    public Language language;

    [Header("Level Description and details / Objectives")]
    public WorldDetailsTextContent[] details;

    [Header("Level Dialogues")]
    public WorldDialogueTextContent[] worlds;

    [Header("Cutscenes and world specific dialogues")]
    public WorldDialogueTextContent[] cutscenes;

    [Header("Dogs")]
    public DescriptionTextContent[] dogs;

    [Header("Turrets")]
    public DescriptionTextContent[] turrets;

    [Header("Van")]
    public DescriptionTextContent[] van;

    [Header("Enemies")]
    public DescriptionTextContent[] enemies;

    [Header("Humans")]
    public DescriptionTextContent[] humans;

    [Header("Guides / Tutorials")]
    public DescriptionTextContent[] guides;

    [Header("Tips")]
    public TextContent[] tips;

    [Header("Achievements")]
    public DescriptionTextContent[] achievements;

    [Header("Screens / Menus")]
    public DescriptionTextContent[] screens;

    [Header("Names and commons")]
    public TextContent[] commons;


}

[System.Serializable]
public class WorldDetailsTextContent {
    public string worldName;

    public TextContent[] worldDetail;

    public LevelDialogueTextContent[] levels;
}

[System.Serializable]
public class WorldDialogueTextContent {
    public string worldName;

    public LevelDialogueTextContent[] levels;
}

[System.Serializable]
public class LevelDialogueTextContent {
    public string levelName;
    public TextContent[] dialogues;
}

[System.Serializable]
public class DescriptionTextContent {
    public string name;
    public TextContent[] texts;
}

[System.Serializable]
public class TextContent {
    /// <summary>
    /// Must be unique across all categories of one language, since they share a single dictionary.
    /// </summary>
    public string ID;

    [TextArea]
    public string text;
}

public class TextDatabase : MonoBehaviour {
    public static TextDatabase instance;

    public GameTextContent[] texts;

    /// <summary>
    /// Holds every language at once, and is built only in the surviving instance's Awake.
    /// </summary>
    private Dictionary<Language, TextContentDictionary> languageDictionary;

    [Header("Current Language")]
    public Language currentLanguage;


    /// <summary>
    /// A duplicate returns before building, as KeyboardGraphics does.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else {
            Destroy(gameObject);
            return;
        }
        BuildDictionary();
    }

    public void SetLanguage(Language language) {
        currentLanguage = language;
    }

    private void BuildDictionary() {
        languageDictionary = new Dictionary<Language, TextContentDictionary>();

        // Dictionary.Add throws if two GameTextContent entries share a language or one language
        // repeats an ID. A null category array throws on Length. Either failure stops the build,
        // leaving out the current language and all later ones.
        for(int i = 0; i < texts.Length; i++) {
            TextContentDictionary temp = new TextContentDictionary();
            
            LoadLanguageDetailsTexts(temp, texts[i].details);
            LoadLanguageWorldTexts(temp, texts[i].worlds);
            LoadLanguageWorldTexts(temp, texts[i].cutscenes);
            LoadLanguageCategoryTexts(temp, texts[i].dogs);
            LoadLanguageCategoryTexts(temp, texts[i].van);
            LoadLanguageCategoryTexts(temp, texts[i].turrets);
            LoadLanguageCategoryTexts(temp, texts[i].enemies);
            LoadLanguageCategoryTexts(temp, texts[i].humans);
            LoadLanguageCategoryTexts(temp, texts[i].guides);
            LoadSimpleTexts(temp, texts[i].tips);
            // Achievements and screens go through LoadCategoryTexts, which adds the same entries
            // LoadLanguageCategoryTexts would.
            LoadCategoryTexts(temp, texts[i].achievements);
            LoadCategoryTexts(temp, texts[i].screens);
            LoadSimpleTexts(temp, texts[i].commons);
            
            languageDictionary.Add(texts[i].language, temp);
        }
    }

    /// <summary>
    /// Takes both the world-level detail texts and each level's dialogues.
    /// </summary>
    private void LoadLanguageDetailsTexts(TextContentDictionary temp, WorldDetailsTextContent[] details) {
        for (int i = 0; i < details.Length; i++) {
            LoadTextsFromArray(temp, details[i].worldDetail);
            LoadLanguageLevelTexts(temp, details[i].levels);
        }
    }

    private void LoadLanguageWorldTexts(TextContentDictionary temp, WorldDialogueTextContent[] worlds) {
        for (int i = 0; i < worlds.Length; i++) {
            LoadLanguageLevelTexts(temp, worlds[i].levels);
        }
    }

    private void LoadLanguageLevelTexts(TextContentDictionary temp, LevelDialogueTextContent[] levels) {
        for (int i = 0; i < levels.Length; i++) {
            LoadTextsFromArray(temp, levels[i].dialogues);
        }
    }

    private void LoadLanguageCategoryTexts(TextContentDictionary temp, DescriptionTextContent[] categories) {
        for (int i = 0; i < categories.Length; i++) {
            LoadTextsFromArray(temp, categories[i].texts);
        }
    }

    private void LoadTextsFromArray(TextContentDictionary temp, TextContent[] texts) {
        for (int i = 0; i < texts.Length; i++) {
            temp.texts.Add(texts[i].ID, texts[i]);
        }
    }
    /// <summary>
    /// Has the same effect as LoadTextsFromArray.
    /// </summary>
    private void LoadSimpleTexts(TextContentDictionary temp, TextContent[] texts) {
        for (int i = 0; i < texts.Length; i++) {
            temp.texts.Add(texts[i].ID, texts[i]);
        }
    }

    private void LoadCategoryTexts(TextContentDictionary temp, DescriptionTextContent[] categories) {
        for (int i = 0; i < categories.Length; i++) {
            for (int j = 0; j < categories[i].texts.Length; j++) {
                temp.texts.Add(categories[i].texts[j].ID, categories[i].texts[j]);
            }
        }
    }

    /// <summary>
    /// The method is static, but the lookup goes through instance, so it needs a live TextDatabase
    /// whenever the input contains a bracket. Null, empty or whitespace input returns an empty
    /// string without touching instance.
    /// </summary>
    public static string GetText(string txt) {
        string result = "";
        if(string.IsNullOrWhiteSpace(txt)) {
            return result;
        }
        if(txt.IndexOf('[') != -1) {
            // Takes the text between the first '[' and the last ']', so "[menu_play]" gives the
            // key menu_play. Any text outside the brackets is dropped from the result.
            result = txt.Substring(txt.IndexOf('[') + 1, txt.LastIndexOf(']') - txt.IndexOf('[') - 1);
            result = instance.GetTextContent(result);
        }
        else {
            // A string without '[' is treated as literal text and returned unchanged.
            result = txt;
        }
        return result;
    }

    public string GetTextContent(string id) {
        string text = "";
        // Any failure, whether the language has no dictionary or the ID is missing, is caught,
        // logged with the key, and answered with an empty string.
        try {
            text = languageDictionary[currentLanguage].texts[id].text;
        } catch (System.Exception) {
            Debug.LogError("Missing Text Key: " + id);
        }
        return text;
    }
}

/*
 * Switches a UI Text's font and size to match the current language in TextDatabase. Awake maps
 * languages from the inspector list. OnEnable applies the match and starts a coroutine that checks
 * for a language change every half second of real time, and OnDisable stops it. A language without
 * an entry keeps the previous font.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITextLanguageFont : MonoBehaviour
{
    UnityEngine.UI.Text txt;

    public LanguageFont[] languages;
    Dictionary<Language, LanguageFont> dictionary;

    Coroutine checkLanguage;
    Language currentSetLanguage;

    private void Awake()
    {
        txt = GetComponent<UnityEngine.UI.Text>();

        dictionary = new Dictionary<Language, LanguageFont>();
        for (int i = 0; i < languages.Length; i++)
        {
            // Dictionary.Add throws on a repeated language, so each language may appear only once
            // in languages.
            dictionary.Add(languages[i].language, languages[i]);
        }
    }

    private void OnEnable()
    {
        SetFont();
        checkLanguage = StartCoroutine(CheckLangueageChange());
    }

    void SetFont()
    {
        currentSetLanguage = TextDatabase.instance.currentLanguage;
        if (dictionary.ContainsKey(currentSetLanguage))
        {
            txt.font = dictionary[currentSetLanguage].font;
            txt.fontSize = dictionary[currentSetLanguage].fontSize;
        }
    }

    IEnumerator CheckLangueageChange()
    {
        while(true)
        {
            // A real-time wait, so checking continues while timeScale is zero.
            yield return new WaitForSecondsRealtime(.5f);
            if(currentSetLanguage != TextDatabase.instance.currentLanguage)
            {
                SetFont();
            }
        }
    }

    private void OnDisable()
    {
        StopCoroutine(checkLanguage);
    }
}

/// <summary>
/// One inspector entry pairing a language with its font and font size.
/// </summary>
[System.Serializable]
public class LanguageFont
{
    public Language language;
    public Font font;
    public int fontSize;
}

/*
 * Holds a list of fonts and a map of text entries keyed by string, both starting empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextContentDictionary
{
    public List<Font> fonts = new List<Font>();

    public Dictionary<string, TextContent> texts = new Dictionary<string, TextContent>()
    {
    };
}

/// <summary>
/// Effects of a dialogue line: the text size and typing speed set when the line starts, and the
/// shakes applied while it shows.
/// </summary>
public enum DialogueEffect
{
    smallText,
    bigText,
    slowText,
    instantText,
    inShake,
    permaShake,
    outShake,
}

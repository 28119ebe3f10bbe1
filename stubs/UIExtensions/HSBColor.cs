// Stand-in for the community HSBColor struct (hue, saturation, brightness colour; not available here).
using System;
using UnityEngine;

/// <summary>A colour as hue, saturation and brightness (each 0 to 1) and alpha.</summary>
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(float h, float s, float b, float a = 1f)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    /// <summary>The RGB colour: the hue picks one of six sectors of the colour wheel, between
    /// two of red, yellow, green, cyan, blue and magenta; saturation mixes it towards grey and
    /// brightness scales it.</summary>
    public Color ToColor()
    {
        float sat = Clamp01(s);
        float v = Clamp01(b);
        if (sat <= 0f)
            return new Color(v, v, v, a);

        float hue = h - MathF.Floor(h);            // hue wraps: 1 is red again
        float scaled = hue * 6f;
        int sector = (int)scaled;
        float f = scaled - sector;                  // position inside the sector
        float p = v * (1f - sat);                   // the weakest channel
        float q = v * (1f - sat * f);               // falling channel
        float t = v * (1f - sat * (1f - f));        // rising channel

        switch (sector)
        {
            case 0: return new Color(v, t, p, a);   // red to yellow
            case 1: return new Color(q, v, p, a);   // yellow to green
            case 2: return new Color(p, v, t, a);   // green to cyan
            case 3: return new Color(p, q, v, a);   // cyan to blue
            case 4: return new Color(t, p, v, a);   // blue to magenta
            default: return new Color(v, p, q, a);  // magenta to red
        }
    }

    static float Clamp01(float x)
    {
        return x < 0f ? 0f : x > 1f ? 1f : x;
    }
}

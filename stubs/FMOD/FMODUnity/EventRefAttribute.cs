// Stand-in for FMOD for Unity's EventRef attribute (the FMOD integration is not available here).
using System;

namespace FMODUnity
{
    /// <summary>Marks a string field as holding an FMOD event path; it changes nothing at run time.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventRefAttribute : Attribute
    {
    }
}

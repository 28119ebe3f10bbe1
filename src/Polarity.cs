/*
 * Charge sign; neutral is first, so it is the default value.
 */
using UnityEngine;

#region POLARITY
public enum Polarity
{
    neutral, positive, negative
}
#endregion

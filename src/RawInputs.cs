/*
 * Holds one stick angle and magnitude pair, like CommandInput's raw fields.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RawInputs {
    public float rawDirAng;
    public float rawDirMag;
}

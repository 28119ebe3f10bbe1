/*
 * Serializable top path tier: tiles, end marker and second-tier branches.
 */
using System;
using UnityEngine;

[Serializable]
public class PathToOpen
{
	public GameObject[] path;

	public GameObject pathEnd;

	public PathToOpen2[] separations;

	[HideInInspector]
	public int indexToShow = -1;
}

/*
 * Serializable second path tier, branching into third-tier separations.
 */
using System;
using UnityEngine;

[Serializable]
public class PathToOpen2
{
	public GameObject[] path;

	public GameObject pathEnd;

	public PathToOpen3[] separations;

	[HideInInspector]
	public int indexToShow = -1;
}

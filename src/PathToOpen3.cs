/*
 * Serializable third path tier with tiles and end marker.
 */
using System;
using UnityEngine;

[Serializable]
public class PathToOpen3
{
	public GameObject[] path;

	public GameObject pathEnd;

	[HideInInspector]
	public int indexToShow = -1;
}

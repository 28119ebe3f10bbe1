/*
 * Serializable post-level event: an object to activate and its duration.
 */
using System;
using UnityEngine;

[Serializable]
public class OverworldEvent
{
	public GameObject eventToHappen;

	public float eventDuration;

	public float eventDurationSum { get; set; }
}

/*
 * Runs an endless conveyor of randomly chosen prefabs. Objects start at originPoint, measured from
 * this transform, and move along travelDirection each physics step. Once an object is more than
 * distanceToTravel from the origin it is switched off. A new one spawns behind the newest whenever
 * that newest one has drifted more than separation away. objectsInScroll is kept oldest first,
 * which both MoveObjectsInScroll and CleanScroll rely on, and instances are reused through a
 * per-prefab pool of children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScrollingObjects : MonoBehaviour
{		
	public GameObject[] objectsToScroll;

	[Space(10)]
	public float scrollSpeed;
	public float separation;
	public Vector3 separationVariation;
	public float distanceToTravel;
	public Vector3 travelDirection;

	[Tooltip("Based on local point")]
	public Vector3 originPoint;


	public bool prewarm;

	/// <summary>
	/// Active objects, with the oldest (farthest along) at index 0 and the newest at the end.
	/// </summary>
	private List<Transform> objectsInScroll = new List<Transform>();
	/// <summary>
	/// One entry per prefab, holding every instance ever made of it.
	/// </summary>
	private List<ScrollObjects> pool = new List<ScrollObjects>();

	private void Start()
	{
		// Prewarm fills the whole travel distance at start, so the conveyor does not begin empty.
		if (prewarm)
		{
			PrewarmScroll();
			return;
		}
		SpawnObject();
	}

	private void FixedUpdate()
	{
		if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
		{
			return;
		}
		MoveObjectsInScroll();
		CleanScroll();
	}

	private void MoveObjectsInScroll()
	{
		for (int i = 0; i < objectsInScroll.Count; i++)
		{
			// The spawn check runs on the newest object before it moves. Count is re-read on each
			// pass, so an object spawned here is also moved in this same step.
			if (i == objectsInScroll.Count - 1 && (objectsInScroll[i].position - (base.transform.position + originPoint)).magnitude > separation)
			{
				SpawnObject();
			}
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so speed is in units per
			// second scaled by the length of travelDirection.
			objectsInScroll[i].position += travelDirection * scrollSpeed * Time.deltaTime;
		}
	}

	private void SpawnObject()
	{
		int index = UnityEngine.Random.Range(0, objectsToScroll.Length);
		GameObject availableObject = GetAvailableObject(objectsToScroll[index]);
		Transform transform = availableObject.transform;
		if (objectsInScroll.Count > 0)
		{
			// Places the new object one separation behind the newest, opposite travelDirection,
			// plus an optional random jitter of up to ±separationVariation on each axis.
			transform.position = objectsInScroll[objectsInScroll.Count - 1].position + travelDirection * -separation;
			if (separationVariation != Vector3.zero)
			{
				transform.position += new Vector3(UnityEngine.Random.Range(-separationVariation.x, separationVariation.x), UnityEngine.Random.Range(-separationVariation.y, separationVariation.y), UnityEngine.Random.Range(-separationVariation.z, separationVariation.z));
			}
		}
		else
		{
			transform.position = base.transform.position + originPoint;
		}
		availableObject.SetActive(value: true);
		objectsInScroll.Add(transform);
	}

	private void PrewarmScroll()
	{
		// The count is ceil(distanceToTravel / separation). With distance 10 and separation 3 that
		// gives 4 objects at offsets 9, 6, 3 and 0 along travelDirection, added farthest first so
		// the list stays oldest first.
		for (int num = Mathf.CeilToInt(distanceToTravel / separation) - 1; num >= 0; num--)
		{
			int index = UnityEngine.Random.Range(0, objectsToScroll.Length);
			GameObject availableObject = GetAvailableObject(objectsToScroll[index]);
			Transform transform = availableObject.transform;
			transform.position = base.transform.position + originPoint + travelDirection * separation * num;
			availableObject.SetActive(value: true);
			objectsInScroll.Add(transform);
		}
	}

	/// <summary>
	/// Reuses the first instance of identifier that is inactive in the hierarchy, or else
	/// instantiates a new child and records it. A prefab seen for the first time gets its own
	/// ScrollObjects entry.
	/// </summary>
	private GameObject GetAvailableObject(GameObject identifier)
	{
		GameObject gameObject = null;
		for (int i = 0; i < pool.Count; i++)
		{
			if (pool[i].identifier == identifier)
			{
				for (int j = 0; j < pool[i].available.Count; j++)
				{
					if (!pool[i].available[j].activeInHierarchy)
					{
						gameObject = pool[i].available[j];
						break;
					}
				}
				if (gameObject == null)
				{
					gameObject = UnityEngine.Object.Instantiate(identifier, base.transform);
					pool[i].available.Add(gameObject);
				}
				break;
			}
		}
		if (gameObject == null)
		{
			ScrollObjects scrollObjects = new ScrollObjects();
			scrollObjects.identifier = identifier;
			gameObject = UnityEngine.Object.Instantiate(identifier, base.transform);
			scrollObjects.available.Add(gameObject);
			pool.Add(scrollObjects);
		}
		return gameObject;
	}

	private void CleanScroll()
	{
		// Only the oldest object is tested, so at most one is removed per step; deactivating it
		// makes it reusable by GetAvailableObject.
		if (objectsInScroll.Count > 0 && (objectsInScroll[0].position - (base.transform.position + originPoint)).magnitude > distanceToTravel)
		{
			objectsInScroll[0].gameObject.SetActive(value: false);
			objectsInScroll.RemoveAt(0);
		}
	}

	private class ScrollObjects
	{
		public GameObject identifier;

		public List<GameObject> available = new List<GameObject>();
	}
}

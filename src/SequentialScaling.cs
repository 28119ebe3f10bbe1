/*
 * A staggered scaling effect. FixedUpdate starts one transform every framesPerObject+1 physics
 * steps. Update then eases each started transform from its original scale to targetScale over
 * timeTaken seconds, using that transform's own timer. The lists built in Awake run parallel to
 * objects, by index, and may deactivate a transform once it finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SequentialScaling : MonoBehaviour
{
	public int framesPerObject;
	public float timeTaken;
	public Vector3 targetScale;
	public EaseTransition easeTransition;
	public bool deactivateObjectOnComplete = false;
	public Transform[] objects;

	private float timeCounter;
	/// <summary>
	/// Parallel to objects: each transform's starting scale, whether it is scaling now, and its
	/// elapsed time.
	/// </summary>
	private List<Vector3> originalScales;
	private List<bool> activeTransforms;
	private List<float> times;

	int index = 0;
	bool activate = false;
	bool activeScaling = false;
	float perc;
	int frameCount = 0;

	private void Awake()
	{
		originalScales = new List<Vector3>();
		activeTransforms = new List<bool>();
		times = new List<float>();
		for (int i = 0; i < objects.Length; i++)
		{
			// Original scales are captured once in Awake, so every run scales from these values.
			originalScales.Add(objects[i].localScale);
			activeTransforms.Add(false);
			times.Add(0f);
		}
	}

	private void OnEnable()
	{
		if (index == 0)
		{
			activate = true;
		}
	}

	void FixedUpdate()
	{
		if (activate)
		{
			frameCount++;
			if (frameCount > framesPerObject)
			{
				activeTransforms[index] = true;
				index++;
				frameCount = 0;
				// This switches on the Update loop, which may have switched itself off between
				// starts.
				activeScaling = true;

				if (index >= objects.Length)
				{
					activate = false;
				}
			}
		}
	}

	void Update()
	{
		if (activeScaling)
		{
			bool check = false;
			for (int i = 0; i < activeTransforms.Count; i++)
			{
				if (activeTransforms[i])
				{
					times[i] += Time.deltaTime;
					// For example, timeTaken 0.5 gives raw progress 0.5 after 0.25 s, before
					// easing.
					perc = times[i] / timeTaken;
					perc = Easing.Ease(perc, easeTransition);
					objects[i].localScale = Vector3.Lerp(originalScales[i], targetScale, perc);
					// When the eased value reaches 1, the scale snaps to the target and the entry
					// stops.
					if(perc >= 1)
					{
						objects[i].localScale = targetScale;
						activeTransforms[i] = false;
						if(deactivateObjectOnComplete)
						{
							objects[i].gameObject.SetActive(false);
						}
					}
					// check is also set on the frame a transform finishes, so Update turns itself
					// off on the next frame in which no transform is active.
					check = true;
				}
			}

			if (!check)
			{
				activeScaling = false;
			}
		}
	}
}

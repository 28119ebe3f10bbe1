using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every 0.05 seconds, instantiates a new line-renderer bolt between two transforms.
/// LightningFractal splits the segment in half recursively, moving each midpoint by a random offset
/// scaled to the segment's length, and collects the final segments in order. LightningArray then
/// turns those segments into divisions + 1 line points.
/// </summary>
public class LightningEffect : MonoBehaviour
{
	public GameObject lightning;
	public Transform startPoint;
	public Transform endPoint;
	public int divisions = 16;

	List<LightningPath> lightningPath;

	float rand1;
	float rand2;
	float rand3;
	int randCount;

	// Start is called before the first frame update
	void Start()
	{
		lightningPath = new List<LightningPath>();
		StartCoroutine(LightningAttack());
	}

	IEnumerator LightningAttack()
	{
		while (true)
		{
			CreateLighning(startPoint.position, endPoint.position);
			yield return new WaitForSeconds(.05f);
		}
	}

	// Update is called once per frame
	void Update()
	{
		switch (randCount)
		{
			case 0:
				break;
			case 1:
				break;
			case 2:
				break;
		}

		randCount++;

		if (randCount > 2)
		{
			randCount = 0;
		}
	}

	void CreateLighning(Vector3 startPoint, Vector3 endPoint)
	{
		lightningPath.Clear();
		LightningFractal(startPoint, endPoint, divisions);

		LineRenderer line = Instantiate(lightning).GetComponent<LineRenderer>();

		// divisions must be a power of two for the recursion to produce exactly that many
		// segments; 16 halves to 8, 4, 2 and 1, giving 16 segments.
		line.positionCount = divisions + 1;
		line.SetPositions(LightningArray());
	}

	Vector3[] LightningArray()
	{
		Vector3[] arr = new Vector3[divisions + 1];

		for (int j = 0; j < arr.Length; j++)
		{
			if (j == arr.Length - 1)
			{
				// The last point is the end of the final segment; every other point is a segment's
				// start.
				arr[j] = lightningPath[divisions - 1].endPoint;
			}
			else
			{
				arr[j] = lightningPath[j].startPoint;
			}
		}
		return arr;
	}

	void LightningFractal(Vector3 startPoint, Vector3 endPoint, int divisions)
	{
		if (divisions == 1)
		{
			LightningPath lPath = new LightningPath();
			lPath.startPoint = startPoint;
			lPath.endPoint = endPoint;
			lightningPath.Add(lPath);
		}
		else
		{
			// The offset per axis is at most length / divisions / 2; a length of 8 with 16
			// divisions allows up to 0.25.
			float randomRangeScale = Vector3.Distance(startPoint, endPoint) / divisions / 2;
			Vector3 randomPos = Vector3.Lerp(startPoint, endPoint, .5f) + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * randomRangeScale;
			int divisions2 = divisions / 2;

			LightningFractal(startPoint, randomPos, divisions2);
			LightningFractal(randomPos, endPoint, divisions2);
		}
	}
}

public class LightningPath
{
	public Vector3 startPoint;
	public Vector3 endPoint;
}

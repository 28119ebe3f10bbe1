using UnityEngine;

/// <summary>
/// Draws the same jagged line between two transforms, reading both positions again on every
/// recalculation. Update redraws every framesToChange frames, and skips frames while the game
/// controller reports any kind of pause. CalculatePoints is public, so a redraw can also be forced
/// from outside.
/// </summary>
public class LineRendererLightningOnPoints : MonoBehaviour
{
	public LineRenderer lineRenderer;
	public Transform startTransform;
	public Transform endTransform;
	public int divisions;
	public int subDivisions;
	public bool calculateZAxis;

	Vector3[] lightningPoints;
	int pointIndex;
	Vector3 source;
	Vector3 originalEndPoint;

	[Header("Effect Options")]
	public int framesToChange = 4;
	[Range(0f, 1f)]
	public float divisionJitter = .25f;
	[Range(0f, 1f)]
	public float subDivisionJitter = .25f;

	Vector3 endPoint;

	float endDistance;
	int frameCounter;

	// Start is called before the first frame update
	void Start()
	{
		originalEndPoint = endTransform.position;
		CalculatePoints();
	}

	// Update is called once per frame
	void Update()
	{
		if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) return;

		frameCounter++;
		if (frameCounter >= framesToChange)
		{
			frameCounter = 0;
			CalculatePoints();
		}
	}

	void OnDisable()
	{
		// Hides the line object while this component is off.
		lineRenderer.gameObject.SetActive(false);
	}

	public void CalculatePoints()
	{

		source = startTransform.position;
		endPoint = endTransform.position;

		endDistance = Vector3.Distance(source, endPoint);

		// The array is rebuilt at each recalculation, so changes to divisions or subDivisions take
		// effect on the next redraw; divisions 3 and subDivisions 2 give 11 points.
		lightningPoints = new Vector3[2 + divisions + (divisions * subDivisions)];
		lineRenderer.positionCount = lightningPoints.Length;

		lightningPoints[0] = source;//Add the first element as the source
		lightningPoints[lightningPoints.Length - 1] = endPoint;//Add the last element as end point

		pointIndex = 1;

		Vector3 middlePoint = source;
		Vector3 randomPoint = middlePoint;
		float posX, posY, posZ = 0;
		// One segment length: endpoints 8 apart with divisions 3 give 2, scaling the jitter.
		float divisionFactor = endDistance / (divisions + 1);

		for (int j = 0; j < divisions; j++)
		{
			middlePoint = Vector3.Lerp(source, endPoint, (1f / (divisions + 1)) * (j + 1));
			// Subtracting one uniform draw from another gives an offset centred on zero, within
			// ±divisionJitter segment lengths.
			posX = middlePoint.x + Random.Range(0, divisionJitter) * divisionFactor - Random.Range(0, divisionJitter) * divisionFactor;
			posY = middlePoint.y + Random.Range(0, divisionJitter) * divisionFactor - Random.Range(0, divisionJitter) * divisionFactor;
			posZ = middlePoint.z;
			if (calculateZAxis)
			{
				posZ = middlePoint.z + Random.Range(0, divisionJitter) * divisionFactor - Random.Range(0, divisionJitter) * divisionFactor;
			}
			randomPoint = new Vector3(posX, posY, posZ);
			lightningPoints[pointIndex] = randomPoint;
			pointIndex++;

			// Each sub-point wanders from the previous point, not from the straight line.
			for (int i = 0; i < subDivisions; i++)
			{
				posX = randomPoint.x + Random.Range(0, subDivisionJitter) * divisionFactor - Random.Range(0, subDivisionJitter) * divisionFactor;
				posY = randomPoint.y + Random.Range(0, subDivisionJitter) * divisionFactor - Random.Range(0, subDivisionJitter) * divisionFactor;
				// Without calculateZAxis, sub-points keep the z of the straight-line point.
				posZ = middlePoint.z;
				if (calculateZAxis)
				{
					posZ = randomPoint.z + Random.Range(0, subDivisionJitter) * divisionFactor - Random.Range(0, subDivisionJitter) * divisionFactor;
				}
				randomPoint = new Vector3(posX, posY, posZ);
				lightningPoints[pointIndex] = randomPoint;
				pointIndex++;
			}
		}
		lineRenderer.SetPositions(lightningPoints);
	}
}

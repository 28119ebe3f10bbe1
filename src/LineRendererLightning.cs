using UnityEngine;

/// <summary>
/// Redraws a jagged line from this object to an end point every framesToChange physics steps, and
/// skips steps while the game controller reports any kind of pause. The end point is endPoint as
/// set, or, if it is zero and targetDown is on, a raycast hit below this object with random
/// variation. With parented on, it is an offset from this object. The points are the source, then
/// for each division a jittered point on the straight line followed by subDivisions points that
/// each wander from the previous one, then the end point.
/// </summary>
public class LineRendererLightning : MonoBehaviour
{
	public LineRenderer lineRenderer;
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

	[Header("End Point Options")]
	[Tooltip("Leave at (0, 0, 0) for further options")]
	public Vector3 endPoint;
	public bool parented;
	[Tooltip("Turn on to proyect directly down")]
	public bool targetDown;
	public Vector3 targetVariation;
	public float minDistanceToTarget = 10;
	public LayerMask raycastMask;

	float endDistance;
	int frameCounter;

	// Start is called before the first frame update
	void Start()
	{
		// Keeping the configured value lets the zero test and the parented offset ignore end
		// points computed later.
		originalEndPoint = endPoint;
		CalculatePoints();
	}

	void FixedUpdate()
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
		// CalculatePoints turns the line object back on, so hiding it here is undone by the next
		// redraw.
		lineRenderer.gameObject.SetActive(false);
	}

	void CalculatePoints()
	{
		if (!lineRenderer.gameObject.activeInHierarchy)
		{
			lineRenderer.gameObject.SetActive(true);
		}

		source = transform.position;
		// If the raycast misses, endPoint keeps its last value.
		if (originalEndPoint == Vector3.zero && targetDown)
		{
			CalculateDown();
		}

		if (parented)
		{
			// When both parented and targetDown are set, this replaces the raycast result.
			endPoint = originalEndPoint + transform.position;
		}

		endDistance = Vector3.Distance(source, endPoint);

		// One slot for each end, one per division and one per sub-division; divisions 3 and
		// subDivisions 2 give 2 + 3 + 6 = 11.
		lightningPoints = new Vector3[2 + divisions + (divisions * subDivisions)];
		lineRenderer.positionCount = lightningPoints.Length;

		lightningPoints[0] = source;//Add the first element as the source
		lightningPoints[lightningPoints.Length - 1] = endPoint;//Add the last element as end point

		pointIndex = 1;

		Vector3 middlePoint = source;
		Vector3 randomPoint = middlePoint;
		float posX, posY, posZ = 0;
		// One segment length: a distance of 8 with divisions 3 gives 2, so a jitter of 0.25 moves
		// a point by less than 0.5 either way.
		float divisionFactor = endDistance / (divisions + 1);

		for (int j = 0; j < divisions; j++)
		{
			middlePoint = Vector3.Lerp(source, endPoint, (1f / (divisions + 1)) * (j + 1));
			// Subtracting one uniform draw from another gives an offset centred on zero.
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

	void CalculateDown()
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.down, out hit, minDistanceToTarget, raycastMask))
		{
			// Each axis moves by less than its variation either way, centred on the hit point.
			endPoint = new Vector3(hit.point.x + Random.Range(0, targetVariation.x) - Random.Range(0, targetVariation.x),
				hit.point.y + Random.Range(0, targetVariation.y) - Random.Range(0, targetVariation.y),
				hit.point.z + Random.Range(0, targetVariation.z) - Random.Range(0, targetVariation.z));
		}
	}
}

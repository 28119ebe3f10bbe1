using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Summons summoningCount objects at grid cells chosen from a seed. They appear one every
/// summoningInterval physics frames after initialDelay.
/// </summary>
public class SummonRandomlyInGrid : MonoBehaviour {
	public int randomSeed;
	[Header("GridArea")]
	public Vector2Int minGridArea;
	public Vector2Int maxGridArea;
	public float height;
	[Header("Summoning")]
	[Tooltip("What will appear")]
	public GameObject objectToSummon;
	public int initialDelay;
	[Tooltip("Frames between summoning")]
	public int summoningInterval;
	[Tooltip("Amount to summon")]
	public int summoningCount;
	[Tooltip("What will appear before")]
	public GameObject preSummonEffect;
	[Tooltip("preSummon frames before summon")]
	public int preSummoningFrames;

	private int frameCount;
	private int delayFrameCount;
	private int summoningIndex;

	private List<Vector3> coordsToSummon;

	private void OnEnable() {
		StartCoroutine(WaitOneFrame());
	}
	private IEnumerator WaitOneFrame() {
		yield return new WaitForEndOfFrame();
		// Waiting two frames lets SummonInGridSetup's one-frame wait write the seed and area
		// first.
		yield return new WaitForEndOfFrame();
		randomSeed *= Random.Range(1, 5);
		frameCount = 0;
		summoningIndex = 0;
		coordsToSummon = new List<Vector3>();
		for (int i = 0; i < summoningCount; i++) {
			// Every position is chosen up front, so a given seed fixes the whole layout.
			coordsToSummon.Add(ChooseGridPos());
		}
		delayFrameCount = initialDelay;
	}

	private void FixedUpdate() {
		if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) {
			return;
		}
		if (delayFrameCount > 0) {
			delayFrameCount--;
			return;
		}
		// Exceptions here are swallowed, for example when FixedUpdate runs before coordsToSummon
		// exists.
		try {
			if (summoningIndex < summoningCount) {
				frameCount++;
				// The preview appears preSummoningFrames before the object does. For example,
				// interval 30 with 10 pre-frames shows it on frame 20.
				if (frameCount == summoningInterval - preSummoningFrames && preSummonEffect != null) {
					if (coordsToSummon == null) {
						return;
					}
					if (summoningIndex < coordsToSummon.Count) {
						SummonPreSummon(coordsToSummon[summoningIndex]);
					}
				}
				if (frameCount == summoningInterval) {
					SummonObject(coordsToSummon[summoningIndex]);
					summoningIndex++;
					frameCount = 0;
				}
			}
		}
		catch (System.Exception) {
		}
	}

	private Vector3 ChooseGridPos() {
		// Reseeding Unity's global random state for each pick also changes later Random calls
		// elsewhere.
		Random.InitState(randomSeed);
		randomSeed += 1;
		// The maximum is exclusive, so maxGridArea itself is never chosen.
		Vector2Int gridPos = new Vector2Int(Random.Range(minGridArea.x, maxGridArea.x), Random.Range(minGridArea.y, maxGridArea.y));
		return GridSystem.instance.TrueCoords(gridPos);
	}

	public void SummonObject(Vector3 posToSummon) {
		GameObject summ = Instantiate(objectToSummon, posToSummon, Quaternion.identity);
		summ.transform.position += Vector3.up * height;
	}

	public void SummonPreSummon(Vector3 posToSummon) {
		GameObject summ = EffectsPool.instance.GetEffect(preSummonEffect);
		summ.transform.position = posToSummon;
		summ.transform.position += Vector3.up * height;
		summ.SetActive(true);
	}
}

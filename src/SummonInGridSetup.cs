using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets up a sibling SummonRandomlyInGrid with positions relative to where this object sits on the
/// grid.
/// </summary>
public class SummonInGridSetup : MonoBehaviour {
	public SummonRandomlyInGrid summonInGrid;
	public Vector2Int sourceCoord;
	public Vector2Int minAddFromSource;
	public Vector2Int maxAddFromSource;
	public Vector2Int delayRange;
	public Vector2Int intervalRange;

    private void OnEnable() {
		StartCoroutine(WaitOneFrame());
    }

	private IEnumerator WaitOneFrame() {
		// The wait gives the grid time to be ready. SummonRandomlyInGrid waits two frames, so it
		// reads these values after they are written.
		yield return new WaitForEndOfFrame();
		Vector3 foundCoord = GridSystem.instance.CheckGridCoords(transform.position);
		sourceCoord = new Vector2Int((int)foundCoord.x, (int)foundCoord.y);

		// The seed mixes the grid cell with the game time. For example, cell (2, 3) at 12.34 s
		// gives 3·4·1234 = 14808.
		summonInGrid.randomSeed = (sourceCoord.x + 1) * (sourceCoord.y + 1) * (int) (GameController.instance.gameTimer*100);
		summonInGrid.minGridArea = new Vector2Int(sourceCoord.x + minAddFromSource.x, sourceCoord.y + minAddFromSource.y);
		// Only y is clamped to the grid, to the range 0 through gridSize.y. x is left as computed.
		if (summonInGrid.minGridArea.y < 0) {
			summonInGrid.minGridArea = new Vector2Int(summonInGrid.minGridArea.x, 0);
		}
		summonInGrid.maxGridArea = new Vector2Int(sourceCoord.x + maxAddFromSource.x, sourceCoord.y + maxAddFromSource.y);
		if (summonInGrid.maxGridArea.y > GridSystem.instance.gridSize.y) {
			summonInGrid.maxGridArea = new Vector2Int(summonInGrid.maxGridArea.x, (int)GridSystem.instance.gridSize.y);
		}
		// The integer Random.Range excludes its maximum, so delayRange (10, 20) yields 10 to 19.
		summonInGrid.initialDelay = Random.Range(delayRange.x, delayRange.y);
		summonInGrid.summoningInterval = Random.Range(intervalRange.x, intervalRange.y);
	}
}

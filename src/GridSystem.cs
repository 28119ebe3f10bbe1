/*
 * Lays a rectangular grid of cells on the XZ plane from this object's position, converts world
 * positions to cell coordinates and back, and keeps a list of objects per cell. Awake sizes every
 * per-cell structure from gridSize and spawns one hidden tile per cell, so it must run before any
 * other call here. Each unpaused frame, Update re-applies the display options and advances the
 * reveal animation. ShowGrid marks the player's cell and starts tiles appearing one ring at a time
 * around it. HideGrid hides and resets every tile again. Coloring and upgrade markers are
 * coordinated with ConstructionGrid, and other code reaches the grid through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridSystem : MonoBehaviour
{
    /// <summary>
    /// Set in both Awake and OnEnable, so the most recently awakened or enabled grid is the one
    /// other code reaches.
    /// </summary>
    public static GridSystem instance;

    /// <summary>
    /// World size of one cell: x runs along world X, y along world Z.
    /// </summary>
    public Vector2 squareSize;
    /// <summary>
    /// Cell counts along X (x) and Z (y); every matrix here is indexed [x][y].
    /// </summary>
    public Vector2 gridSize;

    /// <summary>
    /// One object list per cell, indexed [x][y], maintained by AddObjectToGrid and
    /// RemoveObjectFromGrid.
    /// </summary>
    public List<List<List<GameObject>>> objectsInGridSquare;

    public List<List<GridSquare>> gridSquaresMatrix;
    /// <summary>
    /// True once a cell's reveal has started.
    /// </summary>
    List<List<bool>> gridSquareMatrixShow;
    /// <summary>
    /// True once a cell has already revealed its neighbours, so it does not spread a second time.
    /// </summary>
    List<List<bool>> gridSquareMatrixShowAdj;
    /// <summary>
    /// Seconds since a cell's reveal started; -1 while it is hidden.
    /// </summary>
    List<List<float>> gridSquareMatrixAnim;

    public GridSquare gridSquarePrefab;
    public float animTimePerSquare = 0.1f;

    public GameObject gridVerticalLinesPrefab;

    public GameObject gridContainer;
    public GameObject laneLinesContainer;
    public GameObject gridLinesContainer;

    /// <summary>
    /// True while the reveal animation runs; Update only animates while it is set.
    /// </summary>
    bool showGridSquares;
    /// <summary>
    /// Time counted after every cell is shown, used to let the last hops finish.
    /// </summary>
    float finalAnimTime;

    public bool debugDrawLines;
    public bool drawLanes;
    public bool drawGrid;
    public bool drawHighlight;

    /// <summary>
    /// Keeps BuildGridLines from spawning lines more than once, even though CheckOptions runs every
    /// frame.
    /// </summary>
    bool gridBuilt;

    /*CONSTRUCTION*/
    GridSquare playerHighlight;
    /// <summary>
    /// Position cached in Awake; tile placement, TrueCoords and the debug lines use this copy,
    /// whereas CheckGridCoords reads the current transform.
    /// </summary>
    Vector3 myPos;
    /// <summary>
    /// Cell marked as the player's during the construction view; (-1,-1) means none.
    /// </summary>
    Vector2Int playerLocation;

    [Header("Basic Grid Colors")] 
    // Basic Grid Default Colors
    public Color color_baseGridSquaresColor = Color.white;
    public Color color_playerLocationColor = Color.green;
    public Color color_playerLocationHighlightColor = Color.yellow;
    /// <summary>
    /// Color the player's cell had before it was recolored, kept so HideGrid can put it back.
    /// </summary>
    Color color_originalPlayerLocationColor;

    void Awake()
    {
        instance = this;

        myPos = transform.position;
        objectsInGridSquare = new List<List<List<GameObject>>>();
        for (int i = 0; i < gridSize.x; i++)
        {
            List<List<GameObject>> row = new List<List<GameObject>>();
            for (int j = 0; j < gridSize.y; j++)
            {
                row.Add(new List<GameObject>());
            }

            objectsInGridSquare.Add(row);
        }

        gridSquaresMatrix = new List<List<GridSquare>>();
        gridSquareMatrixShow = new List<List<bool>>();
        gridSquareMatrixShowAdj = new List<List<bool>>();
        gridSquareMatrixAnim = new List<List<float>>();

        for (int i = 0; i < gridSize.x; i++)
        {
            List<GridSquare> rowSquares = new List<GridSquare>();
            List<bool> rowShow = new List<bool>();
            List<bool> rowShowAdj = new List<bool>();
            List<float> rowAnim = new List<float>();

            for (int j = 0; j < gridSize.y; j++)
            {
                GridSquare aux = Instantiate(gridSquarePrefab);
                // Centres the tile in its cell and lifts it 0.02 above the grid; with myPos at the
                // origin and squareSize (2,2), cell (1,0) lands at (3, 0.02, 1).
                aux.transform.position = new Vector3(myPos.x + squareSize.x/2 + i * squareSize.x, myPos.y + 0.02f, myPos.z + squareSize.y/2 + j * squareSize.y);
               
                // With no container assigned, one is created for the first tile, and the later
                // tiles reuse it because gridContainer is no longer null.
                if (gridContainer != null)
                    aux.transform.SetParent(gridContainer.transform);
                else
                {
                    GameObject auxGameObj = new GameObject();
                    auxGameObj.name = "Grid Container";
                    auxGameObj.transform.parent = transform;
                    gridContainer = auxGameObj;
                    aux.transform.parent = gridContainer.transform;
                }

                // Tiles start hidden; ShowSquare activates them during the reveal.
                aux.gameObject.SetActive(false);

                rowSquares.Add(aux);
                rowShow.Add(false);
                rowShowAdj.Add(false);
                rowAnim.Add(-1);
            }

            gridSquaresMatrix.Add(rowSquares);
            gridSquareMatrixShow.Add(rowShow);
            gridSquareMatrixShowAdj.Add(rowShowAdj);
            gridSquareMatrixAnim.Add(rowAnim);
        }

        playerLocation = Vector2Int.one * -1;
        // A separate tile with a clear rim and a highlight fill, which follows the player's actor
        // when position highlighting is on.
        playerHighlight = Instantiate(gridSquarePrefab);

        playerHighlight.transform.SetParent(transform);
        playerHighlight.ChangeRimColor(Color.clear);
        playerHighlight.ChangeFillColor(color_playerLocationHighlightColor, true);
        // Starts at the world origin; CheckOptions moves it to the actor's cell.
        playerHighlight.transform.position = new Vector3 (0, transform.position.y + 0.02f, 0);
        playerHighlight.gameObject.SetActive(false);

        // Applies the display options once at startup, before the first Update.
        CheckOptions();
    }

    /// <summary>
    /// Takes the three display flags from the options controller when one exists, or keeps the
    /// inspector values, then shows or hides the lane lines, the grid lines and the player
    /// highlight to match.
    /// </summary>
    public void CheckOptions()
    {
        if (OptionsController.instance != null)
        {
            drawLanes = OptionsController.instance.showLane;
            drawGrid = OptionsController.instance.showGrid;
            drawHighlight = OptionsController.instance.highlightPosition;
        }

        if (drawLanes)
            laneLinesContainer.SetActive(true);
        else
            laneLinesContainer.SetActive(false);

        if (drawGrid)
        {
            // Called in both branches so the lines exist before their container is ever shown;
            // after the first call it returns at once.
            BuildGridLines();

            // Turning the grid on also shows the lane lines, whatever drawLanes says.
            laneLinesContainer.SetActive(true);
            gridLinesContainer.SetActive(true);
        }
        else
        {
            BuildGridLines();

            gridLinesContainer.SetActive(false);

            if (!drawLanes)
                laneLinesContainer.SetActive(false);
        }

        if (drawHighlight)
        {
            // Without a player actor, the highlight keeps its last visibility and position.
            if (Player.instance != null && Player.instance.actor != null)
            {
                playerHighlight.gameObject.SetActive(true);

                playerHighlight.transform.position = new Vector3(myPos.x + squareSize.x / 2 + Player.instance.actor.gridCoords.x * squareSize.x, myPos.y + 0.02f, myPos.z + squareSize.y / 2 + Player.instance.actor.gridCoords.y * squareSize.y);
            }
        }
        else
        {
            playerHighlight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns gridSize.x + 1 vertical lines, one at each column boundary along X; for example, 3
    /// columns give lines at offsets 0, s, 2s and 3s, each at z 0 and keeping the prefab's own
    /// height offset.
    /// </summary>
    void BuildGridLines()
    {
        if (gridBuilt)
            return;

        float gridXPos = transform.position.x;

        if (gridSize.x > 0)
        {
            for (int i = 0; i < gridSize.x + 1; i++)
            {
                GameObject aux = Instantiate(gridVerticalLinesPrefab);
                Vector3 originalAuxPos = aux.transform.position;
                aux.transform.position = new Vector3(gridXPos + i * squareSize.x, transform.position.y + originalAuxPos.y, 0);
                aux.transform.SetParent(gridLinesContainer.transform);
            }
        }

        gridBuilt = true;
    }
    
    void OnEnable()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        // While paused, the debug lines, the reveal animation and the option refresh are all
        // skipped.
        if (GeneralGameController.instance.IsPaused())
            return;

        if (debugDrawLines)
            DrawDebugLines();

        if (showGridSquares)
            AnimateShowGrid();

        CheckOptions();
    }

    /// <summary>
    /// Checks to which square this position belongs
    /// </summary>
    /// <param name="pos"></param>
    public Vector2 CheckGridCoords(Vector3 pos)
    {
        // For example, with the grid at x 0 and a square width of 2, pos.x 3.9 gives 1.95, which
        // floors to column 1; positions outside the grid give indices outside 0..gridSize with no
        // clamping.
        float gridPosX = (pos.x - transform.position.x) / squareSize.x;
        float gridPosY = (pos.z - transform.position.z) / squareSize.y;

        return new Vector2(Mathf.Floor(gridPosX), Mathf.Floor(gridPosY));
    }

    /// <summary>
    /// Returns the centre of a cell at the grid's cached height; with the grid at the origin and
    /// squareSize (2,2), cell (1,2) maps to (3, 0, 5).
    /// </summary>
    public Vector3 TrueCoords(Vector2 gridCoords)
    {
        return new Vector3(myPos.x + gridCoords.x * squareSize.x + squareSize.x / 2, myPos.y + 0, myPos.z + gridCoords.y * squareSize.y + squareSize.y / 2);
    }

    public void CheckNewGridPos(Vector3 newPos, Vector2 oldGridPos)
    {
    }

    public void ChangeGridPos(GameObject gameObject, Vector2 oldGridPos, Vector2 newGridPos)
    {
    }

    /// <summary>
    /// Ignores cells at or past gridSize and truncates the coordinates to ints for indexing; adding
    /// the same object twice stores it twice.
    /// </summary>
    public void AddObjectToGrid(GameObject gameObject, Vector2 gridPos)
    {
        if (gridPos.x < gridSize.x && gridPos.y < gridSize.y)
        {
            objectsInGridSquare[(int)gridPos.x][(int)gridPos.y].Add(gameObject);
        }
    }

    /// <summary>
    /// List.Remove drops only the first matching entry, so an object added twice needs two calls.
    /// </summary>
    public void RemoveObjectFromGrid(GameObject gameObject, Vector2 gridPos)
    {
        if (gridPos.x < gridSize.x && gridPos.y < gridSize.y)
        {
            objectsInGridSquare[(int)gridPos.x][(int)gridPos.y].Remove(gameObject);
        }
    }

    /// <summary>
    /// Draws gridSize.y + 1 lines along X and gridSize.x + 1 lines along Z at the cached height,
    /// outlining every cell in the scene view.
    /// </summary>
    void DrawDebugLines()
    {
        //ROWS
        for (int i = 0; i < gridSize.y + 1; i++)
        {
            Debug.DrawLine(new Vector3(myPos.x, myPos.y, myPos.z + i * squareSize.y), new Vector3(gridSize.x * squareSize.x + myPos.x, myPos.y, myPos.z + i * squareSize.y), Color.green);
        }

        //COLUMNS
        for (int i = 0; i < gridSize.x + 1; i++)
        {
            Debug.DrawLine(new Vector3(myPos.x + i * squareSize.x, myPos.y, myPos.z), new Vector3(myPos.x + i * squareSize.x, myPos.y, gridSize.y * squareSize.y + myPos.z), Color.green);
        }
    }

    /*CONSTRUCTION*/
    public void ShowGrid(Vector2 startSquare)
    {
        // A start cell outside the grid skips the reveal, but the upgrade markers below are still
        // refreshed.
        if (startSquare.x >= 0 && startSquare.x < gridSize.x && startSquare.y >= 0 && startSquare.y < gridSize.y)
        {
            showGridSquares = true;
            finalAnimTime = 0;
            // ColorGrid runs before the player's fill is saved and replaced, so the saved value is
            // whatever fill the cell has after it.
            ConstructionGrid.instance.ColorGrid();

            playerLocation = new Vector2Int((int)startSquare.x, (int)startSquare.y);
            color_originalPlayerLocationColor = gridSquaresMatrix[playerLocation.x][playerLocation.y].squareFill.color;
            gridSquaresMatrix[playerLocation.x][playerLocation.y].ChangeFillColor(color_playerLocationColor, true);
            // The reveal begins with this cell alone; the other cells appear through
            // ShowAdjacentSquare as the animation runs.
            ShowSquare(new Vector2Int((int)startSquare.x, (int)startSquare.y));
        }

        ConstructionGrid.instance.CheckUpgradables();
        ConstructionGrid.instance.ShowUpgradables();
    }

    /// <summary>
    /// Each shown cell hops with height sin(pi * t) * 0.5, where t is its elapsed time divided by
    /// animTimePerSquare, peaking at 0.5 when t is 0.5. Halfway through its hop a cell reveals its
    /// neighbours, so with animTimePerSquare at 0.1 each ring starts 0.05 s after the one before
    /// it.
    /// </summary>
    public void AnimateShowGrid()
    {
        bool finished = true;
        for (int i = 0; i < gridSize.x; i++)
        {
            for (int j = 0; j < gridSize.y; j++)
            {
                if (gridSquareMatrixShow[i][j])
                {
                    gridSquareMatrixAnim[i][j] += Time.deltaTime;
                    float t = gridSquareMatrixAnim[i][j] / animTimePerSquare;

                    if (t <= 1)
                    {
                        if (!gridSquareMatrixShowAdj[i][j] && gridSquareMatrixAnim[i][j] > animTimePerSquare / 2)
                        {
                            ShowAdjacentSquare(new Vector2Int(i, j));
                        }                    
                    
                        gridSquaresMatrix[i][j].transform.position = new Vector3(gridSquaresMatrix[i][j].transform.position.x, transform.position.y + 0.02f + (Mathf.Sin(Mathf.PI * t) * 0.5f), gridSquaresMatrix[i][j].transform.position.z);
                    }
                    else
                    {
                        // Covers a cell whose hop ran past its halfway point in a single long
                        // frame, so the spreading still goes on.
                        if (!gridSquareMatrixShowAdj[i][j])
                        {
                            ShowAdjacentSquare(new Vector2Int(i, j));
                        }

                        // Puts the tile back at rest height once its hop is over.
                        gridSquaresMatrix[i][j].transform.position = new Vector3(gridSquaresMatrix[i][j].transform.position.x, transform.position.y + 0.02f, gridSquaresMatrix[i][j].transform.position.z);
                    }
                }
                else
                {
                    // Any cell not yet revealed keeps the animation running.
                    finished = false;
                }
            }
        }

        // Once every cell is shown, waits one more animTimePerSquare so the last hops can finish
        // before the animation stops.
        if (finished)
        {
            finalAnimTime += Time.deltaTime;
            if (finalAnimTime >= animTimePerSquare)
                showGridSquares = false;
        }
    }

    /// <summary>
    /// Sets the cell's timer to 0 and activates its tile; AnimateShowGrid starts the cell's hop
    /// from the next frame.
    /// </summary>
    public void ShowSquare(Vector2Int squareCoord)
    {
        gridSquareMatrixShow[squareCoord.x][squareCoord.y] = true;
        gridSquareMatrixAnim[squareCoord.x][squareCoord.y] = 0;

        gridSquaresMatrix[squareCoord.x][squareCoord.y].gameObject.SetActive(true);
    }

    /// <summary>
    /// Reveals the four edge neighbours (not the diagonals) that lie inside the grid and are not
    /// shown yet; the flag set first keeps AnimateShowGrid from calling this again for the same
    /// cell.
    /// </summary>
    public void ShowAdjacentSquare(Vector2Int squareCoord)
    {
        gridSquareMatrixShowAdj[squareCoord.x][squareCoord.y] = true;

        if (squareCoord.x - 1 >= 0)
        {
            if (!gridSquareMatrixShow[squareCoord.x - 1][squareCoord.y])
                ShowSquare(new Vector2Int(squareCoord.x - 1, squareCoord.y));
        }

        if (squareCoord.y + 1 < gridSize.y)
        {
            if (!gridSquareMatrixShow[squareCoord.x][squareCoord.y + 1])
                ShowSquare(new Vector2Int(squareCoord.x, squareCoord.y + 1));
        }

        if (squareCoord.x + 1 < gridSize.x)
        {
            if (!gridSquareMatrixShow[squareCoord.x + 1][squareCoord.y])
                ShowSquare(new Vector2Int(squareCoord.x + 1, squareCoord.y));
        }

        if (squareCoord.y - 1 >= 0)
        {
            if (!gridSquareMatrixShow[squareCoord.x][squareCoord.y - 1])
                ShowSquare(new Vector2Int(squareCoord.x, squareCoord.y - 1));
        }
    }

    /// <summary>
    /// Tiles, flags and timers are reset only when a player cell is set; the player cell is cleared
    /// and the upgrade markers are hidden in every case.
    /// </summary>
    public void HideGrid()
    {
        if (playerLocation.x >= 0 && playerLocation.x < gridSize.x && playerLocation.y >= 0 && playerLocation.y < gridSize.y)
        {
            showGridSquares = false;

            for (int i = 0; i < gridSize.x; i++)
            {
                for (int j = 0; j < gridSize.y; j++)
                {
                    gridSquaresMatrix[i][j].gameObject.SetActive(false);

                    gridSquareMatrixShow[i][j] = false;
                    gridSquareMatrixShowAdj[i][j] = false;
                    gridSquareMatrixAnim[i][j] = -1;
                }
            }

            gridSquaresMatrix[playerLocation.x][playerLocation.y].ChangeRimColor(color_originalPlayerLocationColor);
        }

        playerLocation = Vector2Int.one * -1;

        ConstructionGrid.instance.HideUpgradables();
    }

    /// <summary>
    /// Sets the rim and fill of every cell except the player's to the base color.
    /// </summary>
    public void ResetGridColor()
    {
        for (int i = 0; i < gridSize.x; i++)
        {
            for (int j = 0; j < gridSize.y; j++)
            {
                if (playerLocation.x != i || playerLocation.y != j)
                {
                    gridSquaresMatrix[i][j].ChangeRimColor(color_baseGridSquaresColor);
                    gridSquaresMatrix[i][j].ChangeFillColor(color_baseGridSquaresColor, false);
                }
            }
        }
    }

    /// <summary>
    /// Bounds are checked against the list counts. If this is the player's cell, the requested rim
    /// color is saved for later restoring and the player color is painted over it, so the player
    /// marker stays visible.
    /// </summary>
    public void ColorSquare(Vector2 squareCoord, Color color)
    {
        if (squareCoord.x >= 0 && squareCoord.x < gridSquaresMatrix.Count && squareCoord.y >= 0 && squareCoord.y < gridSquaresMatrix[0].Count)
        {
            gridSquaresMatrix[(int)squareCoord.x][(int)squareCoord.y].ChangeRimColor(color);

            if (squareCoord == (Vector2)playerLocation)
            {
                color_originalPlayerLocationColor = gridSquaresMatrix[playerLocation.x][playerLocation.y].squareRim.color;
                gridSquaresMatrix[playerLocation.x][playerLocation.y].ChangeRimColor(color_playerLocationColor);
            }
        }
    }

    /// <summary>
    /// Does nothing when no player cell is set; otherwise saves the current rim color and replaces
    /// it with the player color.
    /// </summary>
    public void ColorPlayerSquare()
    {
        if (playerLocation.x >= 0 && playerLocation.x < gridSize.x && playerLocation.y >= 0 && playerLocation.y < gridSize.y)
        {
            color_originalPlayerLocationColor = gridSquaresMatrix[playerLocation.x][playerLocation.y].squareRim.color;
            gridSquaresMatrix[playerLocation.x][playerLocation.y].ChangeRimColor(color_playerLocationColor);
        }
    }

    /// <summary>
    /// Indexes the matrix directly, so callers must pass a cell inside the grid.
    /// </summary>
    public void FillSquare(Vector2 squareCoord, Color color)
    {
        gridSquaresMatrix[(int)squareCoord.x][(int)squareCoord.y].ChangeFillColor(color, true);
    }
}

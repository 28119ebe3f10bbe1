/*
 * Moves the overworld player marker across a graph of road segments. Start places it on a segment
 * chosen through WorldDatabase. While idle, Update reads a direction from the first input buffer
 * to choose a neighbouring segment. While moving, it advances one segment every timePerSegment
 * seconds and follows the road on its own until it reaches a stop point or a segment that changes
 * scene. Arrow graphics show the heading, and trigger contacts with overworld elements set or
 * clear OverworldHandler's selected level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using UnityEngine.SceneManagement;

public class OverworldGridMovement : MonoBehaviour {

    #region Instance
    public static OverworldGridMovement instance;
    #endregion
    #region Graphics
    [Header("Graphics")]
    public GameObject graphic_up;
    public GameObject graphic_down;
    public GameObject graphic_left;
    public GameObject graphic_right;
    #endregion
    #region Functionality
    [Header("Functionality")]
    public float timePerSegment = 0.5f;
    public bool move;
    public bool changinScene;
    public EaseTransition outOfStopEase;
    public EaseTransition onRoadEase;
    public EaseTransition toStopEase;

    public OverworldRoadSegment prevSegment;
    public OverworldRoadSegment currentSegment;
    public OverworldRoadSegment nextSegment;
    #endregion

    #region SFX
    [Header("Sfx")]
    [EventRef]
    public string arriveAtPlace;
    [EventRef]
    public string sfx_moveVan;
    #endregion

    private float timeCounter;
    private float perc;
    #region Unity Functions

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // The inspector-assigned segment is kept as a fallback for when the database lookup finds
        // nothing.
        OverworldRoadSegment prevCache = currentSegment;

        // A stored segment index takes precedence and is used up by resetting it to -1, so it
        // affects one Start only. Otherwise the key segment of the current overworld level is
        // used.
        if (WorldDatabase.instance.roadSegmentIndex != -1)
        {
            currentSegment = OverworldRoadGrid.instance.GetRoadSegment(WorldDatabase.instance.roadSegmentIndex);
            WorldDatabase.instance.roadSegmentIndex = -1;
        }
        else
        {
            currentSegment = OverworldRoadGrid.instance.GetRoadSegment(WorldDatabase.instance.GetOverworldLevel());
        }

        if (currentSegment == null && prevCache != null)
        {
            currentSegment = prevCache;
        }

        // A segment is required at this point, so the lookups and the inspector value must not all
        // be null.
        if (currentSegment.stopPoint)
        {
            move = false;
            UIOverworld.instance.EnableCamp();
        }
        transform.position = currentSegment.transform.position;
        prevSegment = currentSegment;

        StartCoroutine(EnableActivationTrigger());
    }

    private IEnumerator EnableActivationTrigger()
    {
        // Until this collider is enabled, one second after Start, no trigger contacts reach
        // OnTriggerEnter.
        yield return new WaitForSeconds(1);
        GetComponent<BoxCollider>().enabled = true;
    }

    private void Update()
    {
        // Any of these four flags freezes the marker completely, including mid-segment travel,
        // because MoveToNextSegment is skipped as well.
        if (OverworldInteraction.instance.interacting || UIOverworldMessagesHandler.instance.readingMessage || OverworldElementHandler.instance.showingUnlocks || OverworldHandler.instance.enteringLevel)
        {
            return;
        }
        else if(!move && !changinScene)
        {
            // With zero players, the direction stays Neutral and nothing moves.
            CommandDirections dir = CommandDirections.Neutral;
            if(InputBuffer.instance.numPlayers == 1)
            {
                dir = InputBuffer.instance.buffer[0].direction;
            }
            else if(InputBuffer.instance.numPlayers > 1)
            {
                dir = InputBuffer.instance.buffers[0][0].direction;
            }
            

            if(dir == CommandDirections.Up)
            {
                SetDirectionSegment(CardinalDirections.North);
            }
            if (dir == CommandDirections.Down)
            {
                SetDirectionSegment(CardinalDirections.South);
            }
            if (dir == CommandDirections.Left)
            {
                SetDirectionSegment(CardinalDirections.West); 
            }
            if (dir == CommandDirections.Right)
            {
                SetDirectionSegment(CardinalDirections.East);
            }
        }
        else
        {
            // When no segment has been chosen, any neighbour is taken, with east preferred over
            // west, then south, then north; this may be the segment just left.
            if (nextSegment == null)
            {
                nextSegment = currentSegment.GetNextSegment(null);
            }
            MoveToNextSegment();
            ShowMoveDirection();
        }
    }
    #endregion

    #region Segments
    private void SetDirectionSegment(CardinalDirections direction)
    {
        nextSegment = currentSegment.GetDirectionalSegment(direction);
        if (nextSegment != null)
        {
            move = true;
            UIOverworld.instance.DisableCamp();
            UIOverworld.instance.DisableEnter();
        }
    }

    private void MoveToNextSegment()
    {
        if (!move && changinScene)
        {
            return;
        }
        // Scene-change records act as soon as their segment becomes nextSegment, before any travel
        // toward it. While endingScene is set, the fade is not requested again.
        if (nextSegment.changeScene.Length > 0 && !SceneFadeInOut.instance.endingScene)
        {
            GeneralGameController.instance.SetScenes(nextSegment.changeScene[0].SceneToChange);
            SceneFadeInOut.instance.EndScene(nextSegment.changeScene[0].SceneToChange);
            WorldDatabase.instance.SetOverworldPosition(nextSegment.changeScene[0].level);
            move = false;
            changinScene = true;
        }
        else if (nextSegment.stopPoint)
        {
            // Arrival is decided by elapsed time. For example, with a timePerSegment of 0.5, perc
            // is 0.5 after 0.25 s, and at 0.5 s or later the segment becomes current and movement
            // stops.
            timeCounter += Time.deltaTime;
            perc = timeCounter / timePerSegment;
            transform.position = Vector3.Lerp(currentSegment.transform.position, nextSegment.transform.position, Easing.Ease(perc, toStopEase));

            if (timeCounter >= timePerSegment)
            {
                prevSegment = currentSegment;
                currentSegment = nextSegment;
                nextSegment = null;
                move = false;
                UIOverworld.instance.EnableCamp();
                timeCounter = 0;
                currentSegment.ActivateOnSegment();
            }
        }
        else
        {
            // On a pass-through segment the position moves linearly. On arrival, GetNextSegment
            // excludes the segment just left so the road continues forward. At a dead end it
            // returns null, and Update then picks any neighbour on the next frame.
            timeCounter += Time.deltaTime;
            perc = timeCounter / timePerSegment;
            transform.position = Vector3.Lerp(currentSegment.transform.position, nextSegment.transform.position, perc);

            if (timeCounter >= timePerSegment)
            {
                prevSegment = currentSegment;
                currentSegment = nextSegment;
                nextSegment = currentSegment.GetNextSegment(prevSegment);

                timeCounter = 0;
                currentSegment.ActivateOnSegment();

            }
        }


    }

    private void ShowMoveDirection()
    {
        // The arrows are cleared, and the one whose neighbour field equals nextSegment is shown.
        // With no next segment, the arrows keep their last state.
        if (nextSegment != null)
        {
            graphic_up.SetActive(false);
            graphic_down.SetActive(false);
            graphic_left.SetActive(false);
            graphic_right.SetActive(false);

            if (nextSegment == currentSegment.north)
            {
                graphic_up.SetActive(true);
            }
            if (nextSegment == currentSegment.south)
            {
                graphic_down.SetActive(true);
            }
            if (nextSegment == currentSegment.west)
            {
                graphic_left.SetActive(true);
            }
            if (nextSegment == currentSegment.east)
            {
                graphic_right.SetActive(true);
            }
        }
    }

    #endregion

    #region Check Collision
    private void OnTriggerEnter(Collider other)
    {
        OverworldElement oe = other.GetComponentInParent<OverworldElement>();
        if (oe != null)
        {

            StartCoroutine(SetSelectedLevel(oe));
        }
    }

    private IEnumerator SetSelectedLevel(OverworldElement oe)
    {
        // The selection is deferred to the end of the frame, so it lands after a clear made by
        // OnTriggerExit in the same physics step.
        yield return new WaitForEndOfFrame();

        OverworldHandler.instance.SetSelectedLevel(WorldDatabase.instance.GetLevelRecord(oe.world, oe.level));

        if (!string.IsNullOrWhiteSpace(arriveAtPlace))
        {
            SoundEffectsHandler.instance.PlaySfx(arriveAtPlace);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // An exit from any element clears the selection, whichever level is selected at that
        // moment.
        if (other.GetComponentInParent<OverworldElement>() != null)
        {
            OverworldHandler.instance.SetSelectedLevel(null);
        }
    }
    #endregion
}

/*
 * Runs a boss super move in which the owning actor is hidden and made untouchable while a clash
 * attack lands once on every lane, in shuffled lane order, at the target's x position. Awake
 * detaches this object from the actor. Start builds one clash instance per lane plus the shuffled
 * order, then hides the actor. FixedUpdate waits initialDelay ticks, then spawns one clash every
 * framesBetweenAttack ticks through SpawnAttack. After the last clash, FinishAttack waits half a
 * second, puts the actor back at the last clash point, restores its state and destroys this
 * object; OnDestroy repeats that restoration whenever FinishAttack has not cleared failSafe.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CEO_supermove : MonoBehaviour
{
    public GameObject attackToSpawn;
    public int initialDelay;
    private int initialDelayCounter;
    public int framesBetweenAttack;
    private int framesCounter;
    public GameObject[] projections;

    public Vector3 positionToHideTo = new Vector3(20, 1, 0);
    /// <summary>
    /// Stays true until FinishAttack completes, so OnDestroy restores the actor only when the move
    /// ends some other way.
    /// </summary>
    private bool failSafe = true;
    public Vector3 failsafePosition = new Vector3(8.5f, 10, 0);

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;

    /// <summary>
    /// Lane indices 0 to gridSize.y - 1 in shuffled order; clashIndex is the next position in it
    /// and also indexes attacks.
    /// </summary>
    private List<int> clashOrder;
    private int clashIndex;
    private List<GameObject> attacks;

    private Transform target;
    /// <summary>
    /// Position of the most recent clash; the actor is returned here when the move ends.
    /// </summary>
    private Vector3 prevClashPoint;

    private bool attacking;

    private void Awake()
    {
        // Both lookups must run before the unparenting below, because GetComponentInParent needs
        // the actor hierarchy.
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();

        //unparent myself
        transform.parent = null;
    }

    private void Start()
    {
        //show running animation in background
        characterBehaviour.animationHandler.PlayWalk();

        // Without a clash prefab the move only hides the running sprite; FixedUpdate then returns
        // early on every tick and nothing is spawned.
        if(attackToSpawn == null)
        {
            //hide inner running sprite too
            characterBehaviour.animationHandler.spriteRenderer.gameObject.SetActive(false);
            return;
        }

        clashOrder = new List<int>();
        List<int> ints = new List<int>();
        attacks = new List<GameObject>();

        //generate squence for clash spawining
        for (int x = 0; x < GridSystem.instance.gridSize.y; x++)
        {
            ints.Add(x);
            GameObject go = Instantiate(attackToSpawn, transform);
            go.transform.localPosition = Vector3.zero;
            attacks.Add(go);
        }
        // Each pass draws one remaining index at random and removes it, so clashOrder becomes a
        // permutation. With three lanes, ints starts as [0,1,2]; a draw of 1 adds lane 1 and
        // leaves [0,2], and this repeats until ints is empty.
        for (int x = ints.Count - 1; x >= 0; x--)
        {
            int random = Random.Range(0, ints.Count);
            clashOrder.Add(ints[random]);
            ints.RemoveAt(random);
        }

        clashIndex = 0;
        // The default target is this detached object, so without an AI target the clashes land at
        // this object's x.
        target = transform;

        //hide body
        actor.visualObject.SetActive(false);
        actor.intangible = true;
        actor.invulnerable = true;

        //move to side on level to hide it
        actor.transform.position = positionToHideTo;

        // The AI is switched off for the whole move and switched back on in FinishAttack or
        // OnDestroy.
        CharacterAiStateManager ai = actor.GetComponent<CharacterAiStateManager>();
        if(ai != null)
        {
            ai.enabled = false;

            //clash on actor ai target if it has one
            if(ai.targetActor != null)
            {
                SetTarget(ai.targetActor.transform);
            }
        }
    }

    public void SetTarget(Transform tartetPos)
    {
        target = tartetPos;
    }

    private void FixedUpdate()
    {
        if (attackToSpawn == null)
        {
            return;
        }

        // Counts FixedUpdate ticks up to initialDelay; an initialDelay of 0 starts attacking on
        // the first tick. The counter stops once attacking has begun or every clash has been used.
        if(initialDelayCounter < initialDelay || initialDelay == 0)
        {
            if (!attacking && clashIndex < clashOrder.Count)
            {
                initialDelayCounter++;
                if (initialDelayCounter >= initialDelay)
                {
                    attacking = true;

                    //hide projections
                    for (int x = 0; x < projections.Length; x++)
                    {
                        projections[x].SetActive(false);
                    }
                }
            }
        }    

        // With framesBetweenAttack 10 and 5 lanes, clashes land on attacking ticks 10, 20, ...,
        // 50, and the fifth one starts FinishAttack. Clearing attacking stops further spawns, and
        // the clashIndex guard above keeps the attack from starting again.
        if (attacking)
        {
            framesCounter++;
            if (framesCounter >= framesBetweenAttack)
            {
                SpawnAttack();
                framesCounter = 0;

                //finish attack when it's over
                if (clashIndex >= clashOrder.Count)
                {
                    StartCoroutine(FinishAttack());
                    attacking = false;
                }
            }
        }

        // Set on every tick so the hidden actor's walk animation keeps playing in the background.
        characterBehaviour.animationHandler.PlayWalk();
    }

    IEnumerator FinishAttack()
    {
        yield return new WaitForSeconds(0.5f);

        // Puts the actor at the last clash position, undoing the move to positionToHideTo done in
        // Start.
        actor.transform.position = prevClashPoint;

        characterBehaviour.RefreshLane();
        characterBehaviour.inSuper = false;
        characterBehaviour.animationHandler.PlayIdle();
        actor.visualObject.SetActive(true);
        actor.intangible = false;
        actor.invulnerable = false;
        actor.inSuper = false;

        CharacterAiStateManager ai = actor.GetComponent<CharacterAiStateManager>();
        if (ai != null)
        {
            ai.enabled = true;
        }

        characterBehaviour.animationHandler.UnfoceAnimation();

        // Cleared before Destroy so OnDestroy skips its duplicate restoration.
        failSafe = false;
        
        Destroy(gameObject);
    }

    private void SpawnAttack()
    {
        //spawn continous clash over the target's position. Spawn at lane the clash
        attacks[clashIndex].transform.position = new Vector3(target.transform.position.x, 0, LevelLaneCoords.instance.laneCoords[clashOrder[clashIndex]]);
        prevClashPoint = attacks[clashIndex].transform.position;
        attacks[clashIndex].gameObject.SetActive(true);
        clashIndex++;
    }

    private void OnDestroy()
    {
        // Restores the same actor state as FinishAttack and also moves the character to
        // failsafePosition.
        if (failSafe)
        {
            actor.transform.position = prevClashPoint;

            characterBehaviour.RefreshLane();
            characterBehaviour.inSuper = false;
            characterBehaviour.animationHandler.PlayIdle();
            actor.visualObject.SetActive(true);
            actor.intangible = false;
            actor.invulnerable = false;
            actor.inSuper = false;

            CharacterAiStateManager ai = actor.GetComponent<CharacterAiStateManager>();
            if (ai != null)
            {
                ai.enabled = true;
            }

            characterBehaviour.animationHandler.UnfoceAnimation();

            characterBehaviour.transform.position = failsafePosition;
        }
    }
}

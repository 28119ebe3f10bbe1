/*
 * Tracks whether one side of a character's box is touching something, and turns that into movement
 * flags and state changes on the parent's ActorCharacterBehaviour and Actor. OnTriggerEnter
 * records one contact object and blocks that side; down lands the actor. OnTriggerExit, Update and
 * FixedUpdate release the side again when that object leaves, is disabled or destroyed, or no
 * longer overlaps by CheckCollisionWith. Only one contact is held at a time, so a second entering
 * object replaces the first. The direction field picks which switch arm applies, and up has no
 * effect in any handler.
 */
using UnityEngine;

public class CollisionDirections : MonoBehaviour
{
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    public Player player;
    /// <summary>
    /// Set per sensor object in the inspector; every handler switches on this value.
    /// </summary>
    public SetCollisionDirection direction;

    /// <summary>
    /// The single object counted as touching. Only leaving this exact object through OnTriggerExit
    /// releases the side.
    /// </summary>
    GameObject collidingWith;
    bool colliding;

    /// <summary>
    /// Flipped on every physics step, so FixedUpdate's cleanup acts on alternate steps.
    /// </summary>
    bool check;

    Collider[] cols;
    BoxCollider myBoxCollider;
    /// <summary>
    /// Scratch values filled by CheckCollisionWith on each call; they carry nothing between calls.
    /// </summary>
    Vector3 posA;
    Vector3 posB;

    Vector3 sizeA;
    Vector3 sizeB;

    /// <summary>
    /// Fills any reference left empty in the inspector from the parent chain. It takes the
    /// BoxCollider on this same object, which Update later compares with the contact's box.
    /// </summary>
    void Awake()
    {
        if (actor == null)
        {
            actor = GetComponentInParent<Actor>();
        }
        if (characterBehaviour == null)
        {
            characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        }
        if (player == null)
        {
            player = GetComponentInParent<Player>();
        }

        myBoxCollider = GetComponent<BoxCollider>();
    }

    void Update()
    {
        if (colliding)
        {
            // The contact is dropped when it is destroyed (Unity's null), inactive, or has a
            // BoxCollider that no longer overlaps this one. A contact without a BoxCollider is
            // kept until it exits or disappears.
            if (collidingWith == null || !collidingWith.activeInHierarchy || (collidingWith.GetComponent<BoxCollider>() != null && !CheckCollisionWith(myBoxCollider, collidingWith.GetComponent<BoxCollider>())))
            {
                colliding = false;
                collidingWith = null;

                // Same release as OnTriggerExit: down makes the actor aerial and unable to jump,
                // and left or right unblock movement on that side.
                switch (direction)
                {
                    case (SetCollisionDirection.up):
                        break;

                    case (SetCollisionDirection.down):
                        characterBehaviour.canJump = false;
                        characterBehaviour.isAerial = true;
                        actor.TrySetState(Global.ActorStates.state_aerial);
                        break;

                    case (SetCollisionDirection.left):
                        characterBehaviour.canMoveLeft = true;
                        break;

                    case (SetCollisionDirection.right):
                        characterBehaviour.canMoveRight = true;
                        break;
                }
            }
        }
        
        // Runs every frame while nothing is held, including right after the release above. The
        // free-side flags are therefore reasserted each frame for as long as this side stays
        // clear.
        if(!colliding)
        {
            switch (direction)
            {
                case (SetCollisionDirection.up):
                    break;

                case (SetCollisionDirection.down):
                    characterBehaviour.canJump = false;
                    characterBehaviour.isAerial = true;
                    actor.TrySetState(Global.ActorStates.state_aerial);
                    break;

                case (SetCollisionDirection.left):
                    characterBehaviour.canMoveLeft = true;
                    break;

                case (SetCollisionDirection.right):
                    characterBehaviour.canMoveRight = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Overlap test using each transform's position as the box center and size times lossyScale as
    /// the full extent. On each axis it compares the faces that point at each other, chosen by
    /// which center is smaller. Faces that only touch do not count. Example on x: A at 0 with width
    /// 2 and B at 1.5 with width 2 gives 0 + 1 &gt; 1.5 - 1, so x overlaps and y and z are tested
    /// the same way.
    /// </summary>
    bool CheckCollisionWith(BoxCollider a, BoxCollider b)
    {
        // A null on either side counts as no overlap.
        if(a == null || b == null)
        {
            return false;
        }

        posA = a.transform.position;
        posB = b.transform.position;

        // Half of each scaled size is the distance from the center to a face on that axis.
        sizeA = new Vector3(a.size.x * a.transform.lossyScale.x, a.size.y * a.transform.lossyScale.y, a.size.z * a.transform.lossyScale.z);
        sizeB = new Vector3(b.size.x * b.transform.lossyScale.x, b.size.y * b.transform.lossyScale.y, b.size.z * b.transform.lossyScale.z);
       

        // Equal x centers fall into the else branch, which compares A's left face with B's right
        // face.
        if (posA.x < posB.x)
        {
            //Under A
            if (posA.x + sizeA.x / 2f > posB.x - sizeB.x / 2f)
            {
                //Quadrant 1
                if (posA.y > posB.y)
                {
                    // A is higher, so its bottom face must lie below B's top face.
                    if (posA.y - sizeA.y / 2f < posB.y + sizeB.y / 2f)
                    {
                        // The same choice is made on z: the two nearer faces are compared
                        // depending on which center is smaller.
                        if (posA.z < posB.z)
                        {
                            if (posA.z + sizeA.z / 2f > posB.z - sizeB.z / 2f)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (posA.z - sizeA.z / 2f < posB.z + sizeB.z / 2f)
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // A is at or below B, so its top face must reach above B's bottom face.
                    if (posA.y + sizeA.y / 2f > posB.y - sizeB.y / 2f)
                    {
                        if (posA.z < posB.z)
                        {
                            if (posA.z + sizeA.z / 2f > posB.z - sizeB.z / 2f)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (posA.z - sizeA.z / 2f < posB.z + sizeB.z / 2f)
                            {
                                return true;
                            }
                        }
                    }
                }

            }
        }
        else
        {
            //Under B
            if (posA.x - sizeA.x / 2f < posB.x + sizeB.x / 2f)
            {
                //Quadrant 3
                if (posA.y > posB.y)
                {
                    if (posA.y - sizeA.y / 2f < posB.y + sizeB.y / 2f)
                    {
                        if (posA.z < posB.z)
                        {
                            if (posA.z + sizeA.z / 2f > posB.z - sizeB.z / 2f)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (posA.z - sizeA.z / 2f < posB.z + sizeB.z / 2f)
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    if (posA.y + sizeA.y / 2f > posB.y - sizeB.y / 2f)
                    {
                        if (posA.z < posB.z)
                        {
                            if (posA.z + sizeA.z / 2f > posB.z - sizeB.z / 2f)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (posA.z - sizeA.z / 2f < posB.z + sizeB.z / 2f)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }

        // Reached when any one axis fails to overlap.
        return false;
    }

    /// <summary>
    /// Clears colliding when the held object is gone, but only on steps where check has just turned
    /// true, which is every second physics step.
    /// </summary>
    void FixedUpdate()
    {
        check = !check;
        if (colliding && check && collidingWith == null)
        {
            colliding = false;
        }
    }

    /// <summary>
    /// The whole enter handling is skipped while the actor has ignoreCollisionOnTumble set.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(actor.ignoreCollisionOnTumble)
        {
            return;
        }

        Actor otherActor = other.GetComponentInParent<Actor>();
        // A trigger collider only blocks if it belongs to an Actor that is a building or a shield.
        // That actor must also be in another faction, or be tagged playerCollision while this
        // sensor has a Player. A playerCollision actor never blocks a sensor without a Player.
        if (other.isTrigger && otherActor != null)
        {
            if (otherActor.building || otherActor.shield)
            {
                if(otherActor.faction != characterBehaviour.actor.faction || (player != null && otherActor.faction == Global.Factions.playerCollision))
                {
                    if (player == null && otherActor.faction == Global.Factions.playerCollision)
                    {
                        return;
                    }

                    colliding = true;
                    collidingWith = other.gameObject;
                    // Blocking a side: down puts the actor back in the normal state, and left or
                    // right forbid movement that way. canJump is not touched here.
                    switch (direction)
                    {
                        case (SetCollisionDirection.up):
                            break;

                        case (SetCollisionDirection.down):
                            characterBehaviour.isAerial = false;
                            this.actor.TrySetState(Global.ActorStates.state_normal);
                            break;

                        case (SetCollisionDirection.left):
                            characterBehaviour.canMoveLeft = false;
                            break;

                        case (SetCollisionDirection.right):
                            characterBehaviour.canMoveRight = false;
                            break;
                    }
                }
            }
        }

        // Any solid (non-trigger) collider blocks the side, whatever it belongs to. isTrigger
        // decides between the two branches, so a single collider never runs both.
        if (!other.isTrigger)
        {
            colliding = true;
            collidingWith = other.gameObject;
            switch (direction)
            {
                case (SetCollisionDirection.up):
                    break;

                case (SetCollisionDirection.down):
                    characterBehaviour.isAerial = false;
                    this.actor.TrySetState(Global.ActorStates.state_normal);
                    break;

                case (SetCollisionDirection.left):
                    characterBehaviour.canMoveLeft = false;
                    break;

                case (SetCollisionDirection.right):
                    characterBehaviour.canMoveRight = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Only the held contact releases the side. Leaving an object that a later contact has already
    /// replaced changes nothing.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if(other.gameObject == collidingWith)
        {
            collidingWith = null;
            colliding = false;
            switch (direction)
            {
                case (SetCollisionDirection.up):
                    break;

                case (SetCollisionDirection.down):
                    characterBehaviour.canJump = false;
                    characterBehaviour.isAerial = true;
                    this.actor.TrySetState(Global.ActorStates.state_aerial);
                    break;

                case (SetCollisionDirection.left):
                    characterBehaviour.canMoveLeft = true;
                    break;

                case (SetCollisionDirection.right):
                    characterBehaviour.canMoveRight = true;
                    break;
            }
        }
    }
}

/*
 * Keeps a drone skill's turret on the side its character faces. It slides the turret between two
 * local x positions over timeToTurn and mirrors the turret art once it arrives. Update watches the
 * character's facing flags, sizes the slide by how far the turret still has to go, and pins the
 * drone to droneHeight. Disabling the component starts the skill's cooldown in the menu.
 */
using UnityEngine;

public class Skill_Drone : MonoBehaviour
{
    public ExtraSkillId id;

    public Actor actor;

    public ActorCharacterBehaviour characterBehaviour;

    public ActorTowerBehaviour turret;

    public float facingLeftPosX;

    public float facingRightPosX;

    public float timeToTurn = 0.1f;

    public float droneHeight = 1;

    private float facingTransitionTime;

    private bool facingLeft;

    private bool facingRight;

    Vector3 finalLeftFacingPos;
    Vector3 finalRightFacingPos;

    private void Awake()
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();

        // Both targets sit one unit below the drone on local y.
        finalLeftFacingPos = new Vector3(facingLeftPosX, -1, 0);
        finalRightFacingPos = new Vector3(facingRightPosX, -1, 0);

        // Snaps to the current facing at once, so the first Update sees no change and starts no
        // slide.
        if (characterBehaviour.facingLeft)
        {
            TurretFaceLeft();
        }
        if (characterBehaviour.facingRight)
        {
            TurretFaceRight();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (characterBehaviour.facingLeft && !facingLeft)
        {
            facingLeft = true;
            facingRight = false;

            // Triggers only on a change of facing, so holding a direction does not restart the
            // slide.
            SetTransitionTimeDifference();
        }

        if (characterBehaviour.facingRight && !facingRight)
        {
            facingRight = true;
            facingLeft = false;

            SetTransitionTimeDifference();
        }

        if (facingTransitionTime > 0)
        {
            facingTransitionTime -= Time.deltaTime;

            if (facingLeft)
            {
                // Lerp goes from the left end at t 0 to the right end at t 1. As the counter falls
                // from timeToTurn toward 0, the turret ends on the left. The counter is divided by
                // timeToTurn so the factor stays between 0 and 1.
                turret.gameObject.transform.localPosition = Vector3.Lerp(finalLeftFacingPos, finalRightFacingPos, facingTransitionTime / timeToTurn);

                // Once the counter runs out, the turret snaps to the exact end and its art is
                // mirrored.
                if (facingTransitionTime <= 0)
                {
                    TurretFaceLeft();
                }
            }
            if (facingRight)
            {
                // Same as the left case with the ends swapped.
                turret.gameObject.transform.localPosition = Vector3.Lerp(finalRightFacingPos, finalLeftFacingPos, facingTransitionTime / timeToTurn);

                if (facingTransitionTime <= 0)
                {
                    TurretFaceRight();
                }
            }
        }

        // Overrides world y every frame, whatever the parent's height.
        this.transform.position = new Vector3(this.transform.position.x, droneHeight, this.transform.position.z);
    }

    /// <summary>
    /// Scales slide time by the distance still to cover. With ends at -1 and 1, timeToTurn 0.1 and
    /// the turret at x 0, turning left takes 0.05 s, and the Lerp in Update starts from x 0 without
    /// a jump.
    /// </summary>
    private void SetTransitionTimeDifference()
    {
        if (facingLeft)
        {
            facingTransitionTime = timeToTurn * Mathf.InverseLerp(facingLeftPosX, facingRightPosX, turret.gameObject.transform.localPosition.x);
        }
        if (facingRight)
        {
            facingTransitionTime = timeToTurn * Mathf.InverseLerp(facingRightPosX, facingLeftPosX, turret.gameObject.transform.localPosition.x);
        }
    }

    private void TurretFaceLeft()
    {
        turret.gameObject.transform.localPosition = finalLeftFacingPos;
        facingLeft = true;
        facingRight = false;

        // A negative x scale mirrors the turret's art to face left.
        turret.TowerObject.transform.localScale = new Vector3(-1, 1, 1);
        turret.facingRight = false;
    }

    private void TurretFaceRight()
    {
        turret.gameObject.transform.localPosition = finalRightFacingPos;
        facingRight = true;
        facingLeft = false;

        turret.TowerObject.transform.localScale = Vector3.one;
        turret.facingRight = true;
    }

    private void OnDisable()
    {
        if (ExtraSkillsUI.instance != null)
            ExtraSkillsUI.instance.SetCooldown(id);
    }
}

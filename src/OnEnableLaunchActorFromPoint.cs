/*
 * On enable, moves actor to this object's position and, when proyectionForce is nonzero, launches
 * it at proyectionAngle. If the actor has an ActorCharacterBehaviour and the force is positive, it
 * is first turned to face the launch side.
 */
using UnityEngine;

public class OnEnableLaunchActorFromPoint : MonoBehaviour
{
    public Actor actor;
    public float proyectionAngle;
    public float proyectionForce;
    public float zProyectionForce;
    private void OnEnable()
    {
        ActorCharacterBehaviour charBeh = actor.GetComponent<ActorCharacterBehaviour>();
        actor.transform.position = transform.position;
        if (charBeh != null && proyectionForce > 0)
        {
            // Only angles strictly between 90 and 270 face left. For example, 135 faces left,
            // while 90 and 270 face right. A negative force skips the facing step but still
            // launches.
            if (proyectionAngle > 90 && proyectionAngle < 270)
            {
                charBeh.FaceLeft();
            }
            else
            {
                charBeh.FaceRight();
            }
        }

        if (proyectionForce != 0)
        {
            actor.Launch(proyectionForce, proyectionAngle, false);
        }
    }
}

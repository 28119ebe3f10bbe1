/*
 * On enable, sends the referenced character to a target point, with facing options and an object
 * to enable on arrival; on disable, it cancels that movement. When the character has a player and
 * a multiplayer controller exists, each player from index 1 onward gets the same order.
 */
using UnityEngine;

public class OnEnableMoveActorController : MonoBehaviour
{
    public ActorCharacterBehaviour characterBehaviour;
    public Transform pointToMoveTo;
    public bool faceLeftOnEnd;
    public bool faceRightOnEnd;
    public GameObject enableOnEnd;

    void OnEnable()
    {
        characterBehaviour.GoToPoint(pointToMoveTo.position, faceLeftOnEnd, faceRightOnEnd, enableOnEnd);

        if (characterBehaviour.player != null && MultiplayerController.instance != null)
        {
            for (int i = 1; i < MultiplayerController.instance.players.Count; i++)
            {
                // The other players are sent to a point two units toward negative z from the
                // target.
                MultiplayerController.instance.players[i].characterBehaviour.GoToPoint(pointToMoveTo.position + Vector3.back * 2, faceLeftOnEnd, faceRightOnEnd, enableOnEnd);
            }
        }
    }

    void OnDisable()
    {
        characterBehaviour.CancelGoToPoint();

        if (characterBehaviour.player != null && MultiplayerController.instance != null)
        {
            for (int i = 1; i < MultiplayerController.instance.players.Count; i++)
            {
                MultiplayerController.instance.players[i].characterBehaviour.CancelGoToPoint();
            }
        }
    }
}

/*
 * On enable, places gameObjectToMove at coodsToMoveTo, as a local or world position depending on
 * parented. If that object has a Player component and a MultiplayerController exists, every entry
 * in its players list is moved to the same coordinates, so all of them end up on one point.
 */
using UnityEngine;

public class OnEnableMoveObject : MonoBehaviour
{
    public GameObject gameObjectToMove;
    public Vector3 coodsToMoveTo;
    public bool parented;
    private void OnEnable()
    {
        if (parented)
        {
            gameObjectToMove.transform.localPosition = coodsToMoveTo;
        }
        else
        {
            gameObjectToMove.transform.position = coodsToMoveTo;
        }

        // The player loop uses the same parented choice, so with parented set each player's
        // localPosition is assigned relative to its own parent.
        if(gameObjectToMove.GetComponent<Player>() != null && MultiplayerController.instance != null)
        {
            for(int i =0; i < MultiplayerController.instance.players.Count; i++)
            {
                if (parented)
                {
                    MultiplayerController.instance.players[i].transform.localPosition = coodsToMoveTo;
                }
                else
                {
                    MultiplayerController.instance.players[i].transform.position = coodsToMoveTo;
                }
            }
        }
    }
}

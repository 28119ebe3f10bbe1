// Stand-in for Rewired's UI input module (Rewired is not available here): it turns player 0's UI
// actions into EventSystem navigation, submit and cancel, as the scene's EventSystem object does.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired
{
    public class RewiredStandaloneInputModule : MonoBehaviour
    {
        public string horizontalAxis = "UIHorizontal";
        public string verticalAxis = "UIVertical";
        public string submitButton = "UISubmit";
        public string cancelButton = "UICancel";

        Vector2 lastMove;

        void Update()
        {
            EventSystem system = EventSystem.current;
            if (system == null) return;
            Player player = ReInput.players.GetPlayer(0);

            Vector2 move = new Vector2(Mathf.Round(player.GetAxisRaw(horizontalAxis)), Mathf.Round(player.GetAxisRaw(verticalAxis)));
            if (move != lastMove)
            {
                if (move.x > 0) system.Move(MoveDirection.Right);
                else if (move.x < 0) system.Move(MoveDirection.Left);
                else if (move.y > 0) system.Move(MoveDirection.Up);
                else if (move.y < 0) system.Move(MoveDirection.Down);
            }
            lastMove = move;

            if (player.GetButtonDown(submitButton)) system.Submit();
            if (player.GetButtonDown(cancelButton)) system.Cancel();
        }
    }
}

/*
 * On enable, pushes the enable flag to the player: it clears InputBuffer's buffer when disabling,
 * sets the actor's canChargeSuper, and calls InputEnable or InputDisable, skipping each step whose
 * guarding reference is null.
 */
using UnityEngine;

public class InputBufferEnabler : MonoBehaviour {
    public bool enable = true;

    private void OnEnable() {
        if(InputBuffer.instance != null && !enable) {
            InputBuffer.instance.ClearBuffer();
        }
        if (Player.instance != null) {
            if(Player.instance.actor != null) {
                Player.instance.actor.canChargeSuper = enable;
            }
            if(Player.instance.characterStateManager != null) {
                if(enable) {
                    Player.instance.InputEnable();
                }
                else {
                    Player.instance.InputDisable();
                }
            }
        }
    }
}

/*
 * Polls the assigned button each frame and invokes the event once, on the first frame it reports
 * filled.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIIngameButtonFillCheck : MonoBehaviour {
    public UIIngameButtons button;
    public UnityEvent EventToExecute;

    private bool executed;

    // Update is called once per frame
    void Update() {
        if(button.filled && !executed) {
            EventToExecute.Invoke();
            executed = true;
        }
    }
}

/*
 * Every frame, checks whether buttonToHold is in the entry at index 0 of InputBuffer's buffer and
 * applies either the holding lists or the release lists with SetActive.
 */
using UnityEngine;

public class InputHoldActivateDeactivate : MonoBehaviour {
    public ControllerButtons buttonToHold;
    public GameObject[] stuffToActivateWhileHolding;
    public GameObject[] stuffToDeactivateWhileHolding;
    public GameObject[] stuffToActivateWhileRelease;
    public GameObject[] stuffToDeactivateWhileRelease;


    // Update is called once per frame
    void Update() {
        if (InputBuffer.instance.buffer[0].Contains(buttonToHold)) {
            // In both branches deactivation runs before activation, so an object in both lists of
            // a branch ends the frame active. Because the lists are reapplied every frame, they
            // override other changes to these objects.
            for (int i = 0; i < stuffToDeactivateWhileHolding.Length; i++) {
                stuffToDeactivateWhileHolding[i].SetActive(false);
            }
            for (int i = 0; i < stuffToActivateWhileHolding.Length; i++) {
                stuffToActivateWhileHolding[i].SetActive(true);
            }
        }
        else {
            for (int i = 0; i < stuffToDeactivateWhileRelease.Length; i++) {
                stuffToDeactivateWhileRelease[i].SetActive(false);
            }
            for (int i = 0; i < stuffToActivateWhileRelease.Length; i++) {
                stuffToActivateWhileRelease[i].SetActive(true);
            }
        }
    }
}

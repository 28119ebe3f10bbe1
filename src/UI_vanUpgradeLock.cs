/*
 * Lock overlay for an upgrade tier. A soft lock can show a star requirement, a hard lock hides it,
 * and a separate object plays when the tier unlocks.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_vanUpgradeLock : MonoBehaviour
{
    public GameObject softLock;
    public GameObject hardLock;
    public GameObject requirementContainer;
    public Text txt_starRequired;

    public GameObject unlockAnim;

    public void SetLockState(bool state)
    {
        // The true branch leaves requirementContainer alone; callers show it through
        // setStarRequirement.
        if (state)
        {
            softLock.SetActive(true);
            hardLock.SetActive(false);
        }
        else
        {
            softLock.SetActive(false);
            hardLock.SetActive(true);
            requirementContainer.SetActive(false);
        }
    }

    public void setStarRequirement(int requirement)
    {
        requirementContainer.SetActive(true);
        txt_starRequired.text = requirement.ToString();
    }

    public void Unlock()
    {
        unlockAnim.SetActive(true);
    }
}

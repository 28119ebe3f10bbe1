/*
 * When the object is enabled, sends one command, picked by choice, to the TKilla_Controller on
 * this object or a parent.
 */
using UnityEngine;

public class TKilla_attackChoice : MonoBehaviour
{
    public tKillaAttackChoices choice;
    TKilla_Controller controller;
    private void Awake() {
        controller = GetComponentInParent<TKilla_Controller>();
    }
    /// <summary>
    /// Runs on every enable, so disabling and re-enabling the object sends its command again.
    /// </summary>
    private void OnEnable() {
        // Retries the lookup when Awake found no controller.
        if(controller == null) {
            controller = GetComponentInParent<TKilla_Controller>();
        }
        // The fire and reinforcement commands always pass a count of 1; any choice value not
        // listed sends nothing.
        switch (choice) {
            case tKillaAttackChoices.granade:
                controller.FireGranades(1);
                break;
            case tKillaAttackChoices.rocket:
                controller.FireRockets(1);
                break;
            case tKillaAttackChoices.speaker:
                controller.CallReinforcements(1);
                break;
            case tKillaAttackChoices.laserStart:
                controller.TransformToLaser();
                break;
            case tKillaAttackChoices.laserCharge:
                controller.LaserCharge();
                break;
            case tKillaAttackChoices.laserShoot:
                controller.LaserFire();
                break;
            case tKillaAttackChoices.laserCooldown:
                controller.LaserCooldown();
                break;
            case tKillaAttackChoices.laserEnd:
                controller.LaserEnd();
                break;
            case tKillaAttackChoices.shield:
                controller.SummonShieldSet();
                break;
            case tKillaAttackChoices.stun:
                controller.Stun();
                break;
        }

    }

}

using UnityEngine;

/// <summary>
/// Plays a tower's or a trap's animations on its Animator. Each animator state is named after its
/// TowerBasicActions value (build, idle, fire...).
/// </summary>
public class TowerAnimations : MonoBehaviour
{
    public Animator animator;

    void Awake()
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
    }

    public void PlayBuild()
    {
        Play(TowerBasicActions.build);
    }

    public void PlayIdle()
    {
        Play(TowerBasicActions.idle);
    }

    public void PlayIdleLowLife()
    {
        Play(TowerBasicActions.idleLowLife);
    }

    public void PlayUnenergized()
    {
        Play(TowerBasicActions.unenergized);
    }

    public void PlayEnergized()
    {
        Play(TowerBasicActions.energized);
    }

    public void PlayCharge()
    {
        Play(TowerBasicActions.charge);
    }

    public void PlayFire()
    {
        Play(TowerBasicActions.fire);
    }

    public void PlayReload()
    {
        Play(TowerBasicActions.reload);
    }

    public void PlayGetHit()
    {
        Play(TowerBasicActions.getHit);
    }

    public void PlayDestroyed()
    {
        Play(TowerBasicActions.destroyed);
    }

    /// <summary>
    /// Switches to the action's state. A state that is already playing goes on from where it is,
    /// so the calls made every frame while charging do not restart the charge.
    /// </summary>
    void Play(TowerBasicActions action)
    {
        if (animator != null)
        {
            animator.Play(action.ToString());
        }
    }
}

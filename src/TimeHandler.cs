using UnityEngine;

/// <summary>
/// Freeze frames: a heavy hit, a counter or an unskippable animation stops the game for a few
/// frames. The game's time stands still (timeScale 0) for that many fixed steps of real time, then
/// runs again at the scale it had.
/// </summary>
public class TimeHandler : MonoBehaviour
{
    public static TimeHandler instance;

    private float freezeTimeLeft;
    private float timeScaleBeforeFreeze = 1f;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A freeze asked for while another runs lasts as long as the longer of the two.
    /// </summary>
    public void SetFreezeFrames(int frames)
    {
        if (frames <= 0)
        {
            return;
        }

        if (freezeTimeLeft <= 0f)
        {
            timeScaleBeforeFreeze = Time.timeScale;
        }

        float freezeTime = frames * Time.fixedDeltaTime;
        if (freezeTime > freezeTimeLeft)
        {
            freezeTimeLeft = freezeTime;
        }

        Time.timeScale = 0f;
    }

    private void Update()
    {
        if (freezeTimeLeft <= 0f)
        {
            return;
        }

        // The pause menu owns the time scale while the game is paused; the freeze waits.
        if (GeneralGameController.instance.IsPaused())
        {
            return;
        }

        freezeTimeLeft -= Time.unscaledDeltaTime;
        if (freezeTimeLeft <= 0f)
        {
            freezeTimeLeft = 0f;
            Time.timeScale = timeScaleBeforeFreeze;
        }
    }
}

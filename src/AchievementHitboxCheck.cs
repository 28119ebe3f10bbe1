/*
 * When the hitbox object is disabled, adds its successful hit count to one achievement if it hit,
 * or one to another achievement if it missed.
 */
using UnityEngine;

public class AchievementHitboxCheck : MonoBehaviour
{
    public Hitbox hitbox;

    public string onHitAddToAchievement;
    public string onMissAddToAchievement;

    // Start is called before the first frame update
    void Start()
    {
        if (hitbox == null)
        {
            // Uses a Hitbox on the same object when none was assigned.
            hitbox = GetComponent<Hitbox>();
        }
    }

    private void OnDisable()
    {
        if (AchievementsDatabase.instance != null)
        {
            //Successful attacks
            if (!string.IsNullOrWhiteSpace(onHitAddToAchievement) && hitbox.hit)
            {
                AchievementsDatabase.instance.AddAchievementProgress(onHitAddToAchievement, hitbox.successfulHitCount);
            }

            //Bad aims
            if (!string.IsNullOrWhiteSpace(onMissAddToAchievement) && hitbox.hit == false)
            {
                // A blank id skips that branch, so either achievement can be left unset.
                AchievementsDatabase.instance.AddAchievementProgress(onMissAddToAchievement, 1);
            }
        }
    }
}

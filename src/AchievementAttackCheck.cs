/*
 * When its attack object is disabled, reports how the attack went. A hit raises the game
 * controller's successful-hit count, adds life-absorb progress and adds the hitbox's hit count to
 * one configured achievement. A miss adds one to another achievement.
 */
using UnityEngine;

public class AchievementAttackCheck : MonoBehaviour
{
    public Attack attack;

    public string onHitAddToAchievement;
    public string onMissAddToAchievement;

    // Start is called before the first frame update
    void Start()
    {
        if (attack == null)
        {
            // Falls back to an Attack on the same object when none is assigned in the inspector.
            attack = GetComponent<Attack>();
        }
    }

    private void OnDisable()
    {
        // Nothing is counted when no achievements database exists, and that includes the game
        // controller's hit total.
        if (AchievementsDatabase.instance != null)
        {
            if (attack.hitbox.hit)
            {
                if (GameController.instance != null)
                {
                    GameController.instance.AddAttacksHitSuccessful();
                }

                //Dobermann
                if (attack.lifeAbsorb > 0)
                {
                    // Progress is damage times lifeAbsorb, truncated to int; for example, 10
                    // damage at 0.25 absorb adds 2.
                    AchievementsDatabase.instance.AddAchievementProgress("achieve_dogs_doberman", (int)(attack.hitbox.damage * attack.lifeAbsorb));
                }
            }

            //Successful attacks
            if (!string.IsNullOrWhiteSpace(onHitAddToAchievement) && attack.hitbox.hit)
            {
                // Adds the hitbox's successfulHitCount, so one swing that connects several times
                // adds several.
                AchievementsDatabase.instance.AddAchievementProgress(onHitAddToAchievement, attack.hitbox.successfulHitCount);
            }            

            //Bad aims
            if (!string.IsNullOrWhiteSpace(onMissAddToAchievement) && attack.hitbox.hit == false)
            {
                // A miss always adds exactly one.
                AchievementsDatabase.instance.AddAchievementProgress(onMissAddToAchievement, 1);
            }
        }
    }
}

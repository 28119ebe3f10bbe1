/*
 * On disable, counts a successful hit with the game controller and adds life-absorb progress to
 * the Doberman achievement.
 */
using UnityEngine;

public class AddToSuccessfulAttacks : MonoBehaviour
{
    public Attack attack;

    private void OnDisable()
    {
        if (GameController.instance != null)
        {
            if (attack != null)
            {
                if (attack.hitbox.hit)
                {
                    GameController.instance.AddAttacksHitSuccessful();
                }

                //Dobermann
                if (attack.lifeAbsorb > 0 && AchievementsDatabase.instance != null)
                {
                    // Added whether or not the attack hit; damage times lifeAbsorb is truncated,
                    // so 7 × 0.5 = 3.5 adds 3.
                    AchievementsDatabase.instance.AddAchievementProgress("achieve_dogs_doberman", (int)(attack.hitbox.damage * attack.lifeAbsorb));
                }
            }
            else
            {
                // With no attack assigned, every disable counts as a successful hit.
                GameController.instance.AddAttacksHitSuccessful();
            }
        }
    }
}

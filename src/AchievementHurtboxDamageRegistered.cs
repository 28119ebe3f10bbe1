/*
 * Decides from a hitbox id whether a registered hit adds one progress to an achievement, using an
 * allow list and a deny list.
 */
using UnityEngine;

public class AchievementHurtboxDamageRegistered : MonoBehaviour
{
    public string achievementToUnlock;
    [Tooltip("Non for all")]
    public string[] hitboxesToHit;
    public string[] hitboxesToNotHit;

    public void RegisterHit(Hitbox hit)
    {
        // Hitboxes with a blank id never count.
        if (!string.IsNullOrWhiteSpace(hit.hitboxId))
        {
            // An empty allow list accepts every id. The deny list is checked afterwards and always
            // wins, so an id in both lists is rejected.
            bool add = hitboxesToHit.Length == 0;

            for (int i = 0; i < hitboxesToHit.Length; i++)
            {
                if (hitboxesToHit[i] == hit.hitboxId)
                {
                    add = true;
                }
            }
            for (int i = 0; i < hitboxesToNotHit.Length; i++)
            {
                if (hitboxesToNotHit[i] == hit.hitboxId)
                {
                    add = false;
                }
            }

            if (add && AchievementsDatabase.instance != null)
            {
                AchievementsDatabase.instance.AddAchievementProgress(achievementToUnlock);
            }
        }
    }
}

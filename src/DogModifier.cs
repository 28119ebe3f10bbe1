/*
 * Maps a skill level to one of four configured objects, falling back to level 1.
 */
using UnityEngine;

public class DogModifier : MonoBehaviour
{
    [Header("Skill levels")]
    public GameObject skillLevel1;
    public GameObject skillLevel2;
    public GameObject skillLevel3;
    public GameObject skillLevel4;

    [Header("Skill Effect")]
    public GameObject skillEffect;

    /// <summary>
    /// Levels 1 to 4 pick the matching field. Any other level, or a level whose field is unset,
    /// returns skillLevel1; for example, GetSkill(7), or GetSkill(3) with skillLevel3 empty.
    /// </summary>
    public GameObject GetSkill(int level)
    {
        GameObject ret = null;
        switch (level)
        {
            case 1:
                ret = skillLevel1;
                break;
            case 2:
                ret = skillLevel2;
                break;
            case 3:
                ret = skillLevel3;
                break;
            case 4:
                ret = skillLevel4;
                break;
            default:
                break;
        }

        if(ret == null)
        {
            ret = skillLevel1;
        }

        return ret;
    }
}

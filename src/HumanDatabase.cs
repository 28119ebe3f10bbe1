using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton holding the humans of the Doggopedia as the inspector fills "humans". The one
/// caller does not test the result for null, so an id no record holds gives an empty record (a
/// blank entry).
/// </summary>
public class HumanDatabase : MonoBehaviour
{
    public static HumanDatabase instance;

    public List<HumanRecord> humans;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    public HumanRecord GetHumanRecord(string humanId)
    {
        for (int i = 0; i < humans.Count; i++)
        {
            if (humans[i].humanId == humanId)
            {
                return humans[i];
            }
        }
        HumanRecord empty = new HumanRecord();
        empty.humanId = humanId;
        empty.name = "";
        empty.title = "";
        empty.description = "";
        empty.flavorText = "";
        return empty;
    }
}

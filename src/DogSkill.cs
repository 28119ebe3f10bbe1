using UnityEngine;

/// <summary>
/// Holds a description and an object for each of four skill levels. Level 4 starts locked.
/// </summary>
public class DogSkill : MonoBehaviour
{
    public string lvl1SkillDesc;
    public GameObject lvl1Skill;

    public string lvl2SkillDesc;
    public GameObject lvl2Skill;

    public string lvl3SkillDesc;
    public GameObject lvl3Skill;

    public string lvl4SkillDesc;
    public GameObject lvl4Skill;
    public bool lvl4Locked = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

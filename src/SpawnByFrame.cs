/*
 * Plays a timed list of pooled effects. Each physics tick raises a counter, and when it reaches
 * the next entry's frame, the effect is taken from EffectsPool, placed and oriented, handed to the
 * SpawnPoint for launching, then activated. Only the entry at index is checked, so entries must be
 * sorted by frame. Enabling restarts the sequence, and without loop the component disables itself
 * after the last entry.
 */
using UnityEngine;

public class SpawnByFrame : MonoBehaviour
{
    public EffectFrames[] spawnObjects;
    public SpawnPoint spawnPoint;
    private Actor actor;
    public bool orientSpawn = true;
    public bool loop = false;

    private int frameCounter = 0;
    private int index = 0;
    private int maxFrame = 0;

    private void Start()
    {
        for (int i = 0; i < spawnObjects.Length; i++)
        {
            if (spawnObjects[i].frame > maxFrame)
            {
                maxFrame = spawnObjects[i].frame;
            }
        }

        actor = this.GetComponentInParent<Actor>();
    }

    private void OnEnable()
    {
        frameCounter = 0;
        index = 0;
    }

    private void FixedUpdate()
    {
        // The counter rises before the check, so the first tick is frame 1 and an entry at frame 0
        // never fires.
        frameCounter++;

        if (spawnObjects[index].frame == frameCounter)
        {
            GameObject go = EffectsPool.instance.GetEffect(spawnObjects[index].effect);
            go.transform.position = this.transform.position;

            if (actor != null && actor.visualObject != null)
            {
                go.transform.localScale = actor.visualObject.transform.localScale;
            }

            if (spawnPoint != null)
            {
                go.transform.position = spawnPoint.transform.position;

                if (spawnPoint != null)
                {
                    if (this.transform.localScale.x >= 0)
                    {
                        spawnPoint.Spawn(go, 0);
                    }
                    else
                    {
                        // When this object is mirrored, the launch angle is reflected about the
                        // vertical, so a point angle of 30 becomes 150 and the object flies left.
                        // Passing 0 makes SpawnPoint fall back to its own angle.
                        spawnPoint.Spawn(go, 180-spawnPoint.proyectionAngle);
                    }
                }
            }

            SummonInGridSetup summon = go.GetComponent<SummonInGridSetup>();
            if(summon != null && this.transform.localScale.x < 0)
            {
                summon.minAddFromSource = new Vector2Int(summon.minAddFromSource.x*-1,summon.minAddFromSource.y);
                summon.maxAddFromSource = new Vector2Int(summon.maxAddFromSource.x*-1,summon.maxAddFromSource.y);
            }
            
            if (!orientSpawn)
            {
                go.transform.localScale = Vector3.one;
            }

            go.SetActive(true);

            index++;
            if(index >= spawnObjects.Length && !loop)
            {
                this.enabled = false;
            }
        }

        // Example with frames 3 and 5: tick 3 spawns the first entry, and tick 5 spawns the second
        // and, being maxFrame, resets both counters in the same tick.
        if(loop && frameCounter >= maxFrame)
        {
            frameCounter = 0;
            index = 0;
        }
    }
}

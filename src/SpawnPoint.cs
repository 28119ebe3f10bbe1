/*
 * Launches freshly spawned objects from this point and plays its spawn effect. Both Spawn
 * overloads start a coroutine that waits for the end of the frame, pushes the object along
 * proyectionAngle with proyectionForce, and shows effectOnSpawn from EffectsPool at this position.
 * PreSpawnEffect is a separate hook that shows a warning effect and object once its frame count
 * matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{    
    public float proyectionAngle;
    public float proyectionForce;
    public float zProyectionForce;

    public GameObject effectOnSpawn;

    public int framesPreSpawnEffect;
    public GameObject effectPreSpawn;
    public GameObject activatePreSpawn;

    public void Spawn(ActorCharacterBehaviour spawnObject)
    {
        StartCoroutine(SpawnEvent(spawnObject));
    }

    IEnumerator SpawnEvent(ActorCharacterBehaviour spawnObject)
    {
        yield return new WaitForEndOfFrame();
        // With a positive force, the object turns toward its flight: angles strictly between 90
        // and 270 degrees face left, so 180 faces left while 90 or 270 face right.
        if (proyectionForce > 0)
        {
            if (proyectionAngle > 90 && proyectionAngle < 270)
            {
                spawnObject.FaceLeft();
            }
            else
            {
                spawnObject.FaceRight();
            }
        }
        // Launch and ZLaunch need the actor component; without it, only facing and the effect
        // apply.
        if (spawnObject.actor != null)
        {
            if (proyectionForce != 0)
            {
                spawnObject.actor.Launch(proyectionForce,proyectionAngle,false);
            }
            if(zProyectionForce != 0)
            {
                spawnObject.actor.ZLaunch(zProyectionForce);
            }
        }

        if (effectOnSpawn != null)
        {
            GameObject hitVfx = EffectsPool.instance.GetEffect(effectOnSpawn);
            hitVfx.transform.position = this.transform.position;
            hitVfx.SetActive(true);
        }
    }

    public void Spawn(GameObject spawnObject, float projectionAngle = 0)
    {
        StartCoroutine(SpawnEvent(spawnObject, projectionAngle));
    }

    IEnumerator SpawnEvent(GameObject spawnObject, float projectionAngle = 0)
    {
        yield return new WaitForEndOfFrame();
        Rigidbody rb = spawnObject.GetComponent<Rigidbody>();
        if (rb != null)
        {
            // A non-zero angle argument overrides the field, but an argument of 0 cannot be told
            // from none, so the field is used. Example: angle 150 and force 10 give direction
            // (-0.87, 0.5, 0) and an impulse of about (-8.7, 5, 0).
            float projectionRad = Mathf.Deg2Rad * proyectionAngle;
            if (projectionAngle != 0)
            {
                projectionRad = Mathf.Deg2Rad * projectionAngle;
            }
            Vector3 projectionDirection = new Vector3(Mathf.Cos(projectionRad), Mathf.Sin(projectionRad), 0);
            // Clearing velocity first keeps any leftover motion from adding to the launch.
            rb.velocity = Vector3.zero;
            rb.AddForce(projectionDirection * proyectionForce, ForceMode.Impulse);
        }

        if (effectOnSpawn != null)
        {
            GameObject hitVfx = EffectsPool.instance.GetEffect(effectOnSpawn);
            hitVfx.transform.position = this.transform.position;
            hitVfx.SetActive(true);
        }
    }

    /* Pre Spawn Effect */
    public void PreSpawnEffect(int framesBeforeSpawn)
    {
        // A framesPreSpawnEffect of 0 turns the hook off. Otherwise it fires only on the call
        // whose framesBeforeSpawn equals it, and calls with other counts do nothing.
        if (framesPreSpawnEffect != 0)
        {
            if (framesPreSpawnEffect == framesBeforeSpawn)
            {
                if (effectPreSpawn != null)
                {
                    GameObject hitVfx = EffectsPool.instance.GetEffect(effectPreSpawn);
                    hitVfx.transform.position = this.transform.position;
                    hitVfx.SetActive(true);
                }
                if (activatePreSpawn != null)
                {
                    activatePreSpawn.SetActive(true);
                }
            }
        }
    }
}

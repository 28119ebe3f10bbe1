/*
 * After an initial wait, a coroutine started in Start destroys the listed objects one at a time,
 * with a fixed interval between them.
 */
using UnityEngine;
using System.Collections;

public class QueueToDestroy : MonoBehaviour
{
    public float waitForDestroy = 1f;
    public float timePerDestroys = .1f;
    private int index=0;
    public GameObject[] thingsToDestroy;

	void Start()
	{
        StartCoroutine(EachDestroy());
	}

    IEnumerator EachDestroy()
    {
        // With 5 objects, waitForDestroy 1 and timePerDestroys 0.1, the destructions happen at
        // 1.0, 1.1, 1.2, 1.3 and 1.4 seconds.
        yield return new WaitForSeconds(waitForDestroy);
        while(true)
        {
            if(index>=thingsToDestroy.Length)
            {
                break;
            }
            Destroy(thingsToDestroy[index]);
            // index is a field, so progress is kept for the component's lifetime.
            index++;
            yield return new WaitForSeconds(timePerDestroys);
        }
        
    }
}

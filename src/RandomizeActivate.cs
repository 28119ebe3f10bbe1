/*
 * On each enable, every listed object is independently shown or hidden at random, according to its
 * own chance.
 */
using UnityEngine;

public class RandomizeActivate : MonoBehaviour
{
    [System.Serializable]
    public struct objectToActivate
    {
        public GameObject objeto;
        [Range(0, 1)]
        public float chances;
    }
    public objectToActivate[] objects;

	void OnEnable()
	{
        for (int i = 0; i < objects.Length; i++)
        {
            // Each object is hidden first, so its result depends only on this roll.
            objects[i].objeto.SetActive(false);
            // With chances 0.3, the object shows on about 30% of enables. A chance of 0 never
            // shows it.
            if (Random.Range(0f, 1f) < objects[i].chances)
            {
                objects[i].objeto.SetActive(true);
            }
        }
	}
}

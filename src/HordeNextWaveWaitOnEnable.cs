/*
 * On enable, calls the spawner's DisableNextWave and destroys itself. With no spawner it stays and
 * does nothing.
 */
using UnityEngine;

public class HordeNextWaveWaitOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        if (HordeSpawner.instance != null)
        {
            HordeSpawner.instance.DisableNextWave();
            Destroy(gameObject);
        }
    }
}

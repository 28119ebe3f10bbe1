/*
 * On enable, calls the spawner's EnableNextWave and destroys itself. With no spawner it stays and
 * does nothing.
 */
using UnityEngine;

public class HordeNextWaveReadyOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        if (HordeSpawner.instance != null)
        {
            HordeSpawner.instance.EnableNextWave();
            Destroy(gameObject);
        }
    }
}

/*
 * On enable, calls the spawner's NextWaveGo and destroys itself. With no spawner it stays and does
 * nothing.
 */
using UnityEngine;

public class HordeWaveOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        if (HordeSpawner.instance != null)
        {
            HordeSpawner.instance.NextWaveGo();
            Destroy(gameObject);
        }
    }
}

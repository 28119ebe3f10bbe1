using UnityEngine;

/// <summary>
/// The enemies a crate or a vehicle carries; ReleaseContent lets them out where it stands.
/// </summary>
public class MiniWaveContent : MonoBehaviour
{
    /// <summary>
    /// Prefabs of the enemies inside.
    /// </summary>
    public GameObject[] enemies;

    /// <summary>
    /// Spawns a copy of each enemy at this object's position. Each call spawns them again, so the
    /// callers release the content once.
    /// </summary>
    public void ReleaseContent()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            GameObject enemy = Instantiate(enemies[i], transform.position, Quaternion.identity);
            enemy.SetActive(true);
        }
    }
}

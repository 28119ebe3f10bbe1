/*
 * Shows the new-enemy panel for the set world and enemy type while holding a real-time pause.
 * After pauseTime seconds it lifts the pause and disables itself, which also hides the panel.
 */
using UnityEngine;

public class EnemyCallPresentation : MonoBehaviour
{
    public float pauseTime = 3.5f;

    public GameWorlds world;
    public EnemyType enemy;

    private float timeCounter;

    private void OnEnable()
    {
        timeCounter = 0;
        if(enemy != EnemyType.none && UINewEnemy.instance != null)
        {
            GeneralGameController.instance.RealTimePause(true);
            UINewEnemy.instance.SetEnemy(world, enemy);
            UINewEnemy.instance.Show();
        }
    }

    private void Update()
    {
        timeCounter += Time.deltaTime;
        // OnDisable repeats the unpause, so the pause is released whether the object ends here or
        // is disabled elsewhere.
        if(timeCounter> pauseTime)
        {
            GeneralGameController.instance.RealTimePause(false);

            //hide ourselves
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        GeneralGameController.instance.RealTimePause(false);
        UINewEnemy.instance.Hide();
    }
}

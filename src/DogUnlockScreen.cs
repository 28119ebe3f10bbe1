/*
 * On start, records the current scene with SceneProgress and unlocks the configured dog, skipping
 * either step whose singleton is missing. ToNextLevel loads the scene SceneProgress names as next,
 * or does nothing without it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DogUnlockScreen : MonoBehaviour
{
    public DogRace dogToUnlock;

    private void Start()
    {
        if (SceneProgress.instance != null)
        {
            SceneProgress.instance.SetCurrentScene();
        }

        if (DogDataSave.instance != null)
        {
            DogDataSave.instance.UnlockDog(dogToUnlock);
        }
    }

    public void ToNextLevel()
    {
        if (SceneProgress.instance != null)
        {
            SceneManager.LoadScene(SceneProgress.instance.GetNextScene());
        }
    }
}

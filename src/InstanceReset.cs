/*
 * When this object wakes, replaces the WorldDatabase, DogEquipHandler and VanUpgradeController
 * singletons with fresh copies of stored prefabs. It also resets DogOrder, achievements and
 * equips, and destroys NewStickerQueue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstanceReset : MonoBehaviour {
    public static InstanceReset instance;

    public WorldDatabase originalWorldDatabase;
    public DogEquipHandler originalDogEquipHandler;
    public VanUpgradeController originalVanUpgradeController;

    private void Awake() {
        instance = this;
        if(DogOrder.instance != null) {
            DogOrder.instance.ResetValues();
        }
        ResetInstances();
    }

    public void ResetInstances() {
        if(WorldDatabase.instance != null) {
            Destroy(WorldDatabase.instance.gameObject);
        }
        if (DogEquipHandler.instance != null) {
            Destroy(DogEquipHandler.instance.gameObject);
        }
        if (VanUpgradeController.instance != null) {
            Destroy(VanUpgradeController.instance.gameObject);
        }

        // Destroy is deferred until later in the frame, so the copies are made in the coroutine
        // after WaitForEndOfFrame, once the old objects are gone.
        StartCoroutine(ContResetInstances());

        // NewStickerQueue is destroyed with no replacement. The coroutine has already yielded at
        // this point, so this line still runs in the same call.
        if (NewStickerQueue.instance != null) {
            Destroy(NewStickerQueue.instance.gameObject);
        }
    }
    IEnumerator ContResetInstances() {
        yield return new WaitForEndOfFrame();
        Instantiate(originalWorldDatabase.gameObject);
        Instantiate(originalDogEquipHandler.gameObject);
        Instantiate(originalVanUpgradeController.gameObject);
        if(AchievementsDatabase.instance != null) {
            AchievementsDatabase.instance.ResetDatabase();
        }
        // Called on whatever DogEquipHandler.instance refers to after the three copies are
        // instantiated.
        DogEquipHandler.instance.ResetEquips();
    }
}

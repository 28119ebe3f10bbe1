using UnityEngine;

/// <summary>
/// Has no effect beyond setting a flag: itemToDrop is never used.
/// </summary>
public class ItemDrop : MonoBehaviour {
    private bool check = true;
    private Actor actor;
    public GameObject itemToDrop;

	// Use this for initialization
	void Start () {
        actor = GetComponent<Actor>();
	}

    private void OnEnable() {
        // Re-arms the one-shot check each time the object is enabled, as happens when it is
        // reused.
        check = true;
    }

    // Update is called once per frame
    void Update () {
        // check goes false once, at the first frame HP reaches 0 or below.
        if(actor.HP <= 0 && check == true) {
            check = false;
        }
    }
}

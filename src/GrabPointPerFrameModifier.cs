/*
 * Animates the character's grab point along scripted paths. FrameByFramePivotChange describes one
 * path in local space from pointStart to pointEnd, between frameStart and frameEnd, with an easing
 * curve. GrabPointPerFrameModifier counts unpaused physics steps and, for each change whose window
 * has begun, places the grab point on that path. OnDisable returns the point to where Start found
 * it and resets the count, so the sequence replays when re-enabled.
 */
using UnityEngine;

[System.Serializable]
public class FrameByFramePivotChange
{
    [Tooltip("Scale of hurtbox")]
    public Vector2 pointStart;
    public Vector2 pointEnd;

    [Tooltip("First frame of movement")]
    public int frameStart;

    [Tooltip("Last frame of transition")]
    public int frameEnd;

    [Tooltip("Transition ease")]
    public EaseTransition ease;
    public bool done { get; set; }
}
 
public class GrabPointPerFrameModifier : MonoBehaviour
{
    public FrameByFramePivotChange[] pointChanges;
    Vector3 originalPointPos;
    Vector3 currentPointPos;

    public Actor actor { get; set; }
    public ActorCharacterBehaviour characterBehaviour { get; set; }
    int frameCounter;

    void Start()
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();

        originalPointPos = characterBehaviour.grabPoint.transform.localPosition;
        currentPointPos = originalPointPos;
    }

    void FixedUpdate()
    {
        if (GeneralGameController.instance.IsPaused())
            return;

        frameCounter++;

        // Changes are applied in array order, so when windows overlap, the later entry decides the
        // position.
        for (int i = 0; i < pointChanges.Length; i++)
        {
            if (frameCounter >= pointChanges[i].frameStart && !pointChanges[i].done)
            {
                if (frameCounter == pointChanges[i].frameStart)
                {
                    currentPointPos = characterBehaviour.grabPoint.transform.position;
                }

                if (!pointChanges[i].done)
                {
                    // Normalised progress before easing: with frameStart 10 and frameEnd 20,
                    // frameCounter 15 gives 0.5. When frameStart equals frameEnd this is 0/0, but
                    // the snap below still sets pointEnd.
                    float increment = (float)(frameCounter - pointChanges[i].frameStart) / (float)(pointChanges[i].frameEnd - pointChanges[i].frameStart);
                    increment = Easing.Ease(increment, pointChanges[i].ease);

                    characterBehaviour.grabPoint.transform.localPosition = new Vector3(Mathf.Lerp(pointChanges[i].pointStart.x, pointChanges[i].pointEnd.x, increment), Mathf.Lerp(pointChanges[i].pointStart.y, pointChanges[i].pointEnd.y, increment), 0);

                }

                // From frameEnd on, the point is set exactly to pointEnd.
                if (frameCounter >= pointChanges[i].frameEnd)
                {
                    characterBehaviour.grabPoint.transform.localPosition = new Vector3(pointChanges[i].pointEnd.x, pointChanges[i].pointEnd.y, 0);
                }
            }
        }
    }

    private void OnDisable()
    {
        if (characterBehaviour != null)
            characterBehaviour.grabPoint.transform.localPosition = originalPointPos;
        frameCounter = 0;
    }
}

/*
 * Plays a list of timed moves on a RectTransform. Each step starts once unscaled time since enable
 * reaches its time, then eases position and rotation over transitionTime from wherever the
 * transform is at that moment to the step's target. Awake picks the transform and records its
 * position, and OnEnable puts it back there, resets each step and applies steps with zero time and
 * zero duration at once. With parented set, positions are anchoredPosition values; otherwise they
 * are world positions. Update does no work once every step is done, until the next enable.
 */
using UnityEngine;

public class UIControlledTimedMovement : MonoBehaviour
{
    [System.Serializable]
    public class TimedMovementInstance
    {
        /// <summary>
        /// Seconds after enable, in unscaled time, at which this step begins.
        /// </summary>
        public float time;
        public float transitionTime;
        public float transitionTimeCounter { get; set; }
        public Vector3 position = Vector3.zero;
        public Vector3 rotation = Vector3.zero;
        public EaseTransition ease;
        /// <summary>
        /// Pose captured on the step's first active frame and used as the start of the lerp.
        /// </summary>
        public Vector3 startingPos { get; set; }
        public Vector3 startingRot { get; set; }
        public bool done;
        public bool started { get; set; }
    }

    [Tooltip("self will be target if nothing is selected")]
    public RectTransform target;
    public TimedMovementInstance[] timedMovements;
    public bool parented;

    private float timeCounter;
    private float transitionTimeCounter;
    private Vector3 oriPos;
    private Vector3 oriRot;

    private Vector3 newPos;
    private Vector3 newRot;
    private float transitionTime;
    private EaseTransition ease;

    private RectTransform rectTransform;
    private bool move;

    private bool finished;

    private void Awake()
    {
        if (target == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        else
        {
            rectTransform = target;
        }

        if (parented)
        {
            // Recorded once, so every enable returns the transform to the position it had at
            // Awake.
            oriPos = rectTransform.anchoredPosition;
        }
        else
        {
            oriPos = rectTransform.position;
        }
    }

    private void OnEnable()
    {
        timeCounter = 0;
        transitionTimeCounter = 0;
        finished = false;
        if (parented)
        {
            rectTransform.anchoredPosition = oriPos;
        }
        else
        {
            rectTransform.position = oriPos;
        }

        for (int i = 0; i < timedMovements.Length; i++)
        {
            timedMovements[i].done = false;
            timedMovements[i].transitionTimeCounter = 0;
            // Steps with both times at 0 are applied instantly here and never reach the
            // interpolation in Update.
            if (timedMovements[i].transitionTime == 0 && timedMovements[i].time == 0)
            {
                if (parented)
                {
                    // anchoredPosition takes only the x and y of the stored Vector3.
                    rectTransform.anchoredPosition = timedMovements[i].position;
                }
                else
                {
                    rectTransform.position = timedMovements[i].position;
                }
                rectTransform.eulerAngles = timedMovements[i].rotation;
                timedMovements[i].done = true;
            }
        }
    }

    private void OnDisable()
    {
        timeCounter = 0;
        transitionTimeCounter = 0;
        for (int i = 0; i < timedMovements.Length; i++)
        {
            timedMovements[i].done = false;
        }
    }

    private void Update()
    {
        if (finished)
        {
            return;
        }

        timeCounter += Time.unscaledDeltaTime;
        // Assumed finished until an undone step is found; once all steps are done, Update returns
        // early.
        finished = true;
        // Steps are processed in array order; when active ones overlap, the later step's writes
        // win for that frame.
        for (int i = 0; i < timedMovements.Length; i++)
        {
            if (!timedMovements[i].done)
            {
                finished = false;
                if (timeCounter >= timedMovements[i].time)
                {
                    if (!timedMovements[i].started)
                    {
                        timedMovements[i].started = true;
                        if (parented)
                        {
                            timedMovements[i].startingPos = rectTransform.anchoredPosition;
                        }
                        else
                        {
                            timedMovements[i].startingPos = rectTransform.position;
                        }
                        timedMovements[i].startingRot = rectTransform.localEulerAngles;
                    }
                    timedMovements[i].transitionTimeCounter += Time.unscaledDeltaTime;
                    // Example: transitionTime 0.5 and 0.25 s into the step give animTime 0.5. A
                    // transitionTime of 0 divides a positive counter by zero, which yields
                    // infinity, so the step snaps on its first active frame.
                    float animTime = timedMovements[i].transitionTimeCounter / timedMovements[i].transitionTime;
                    if (parented)
                    {
                        // The ease set on the step is used here.
                        rectTransform.anchoredPosition = Vector3.Lerp(timedMovements[i].startingPos, timedMovements[i].position, Easing.Ease(animTime, timedMovements[i].ease));
                    }
                    else
                    {
                        rectTransform.position = Vector3.Lerp(timedMovements[i].startingPos, timedMovements[i].position, Easing.Ease(animTime, timedMovements[i].ease));
                    }
                    rectTransform.localEulerAngles = Vector3.Lerp(timedMovements[i].startingRot, timedMovements[i].rotation, Easing.Ease(animTime, timedMovements[i].ease));
                    // Sets the target pose exactly before marking the step done, instead of
                    // relying on the last eased lerp.
                    if (animTime >= 1f)
                    {
                        if (parented)
                        {
                            rectTransform.anchoredPosition = timedMovements[i].position;
                        }
                        else
                        {
                            rectTransform.position = timedMovements[i].position;
                        }
                        rectTransform.localEulerAngles = timedMovements[i].rotation;
                        timedMovements[i].done = true;
                    }
                }
            }
        }
    }
}

/*
 * Moves this object by translation a set number of times, each move starting from wherever the
 * object currently is. It waits delayPerMove before each move and eases over timeTakenToMove.
 * Nothing happens while the game controller reports a pause or once repeats reaches 0. At the
 * start of each move, ManageEnableDisable switches the listed objects off and on.
 */
using UnityEngine;

public class ContinuousTranslation : MonoBehaviour
{
    public Vector3 translation;
    public float timeTakenToMove;
    public float delayPerMove;
    public EaseTransition easeTransition;
    public int repeats;
    public GameObject[] enableOnMove;
    public GameObject[] disableOnMove;

    float timeCounter;
    float delayTimeCounter;
    bool move;
    Vector3 originPerStop;
    float perc;

    void Start()
    {
        move = false;
        timeCounter = 0;
        // Loading the delay here means the first move also waits delayPerMove.
        delayTimeCounter = delayPerMove;
        originPerStop = transform.position;
    }

    void Update()
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
        {
            return;
        }

        if (repeats > 0)
        {
            if (!move)
            {
                if (delayTimeCounter > 0f)
                {
                    delayTimeCounter -= Time.deltaTime;
                }
                else
                {
                    move = true;
                    // Capturing the position at each start makes the moves add up: translation
                    // (1,0,0) with repeats 3 ends 3 units from the start.
                    originPerStop = transform.position;
                    ManageEnableDisable();
                }
            }

            if (move)
            {
                timeCounter += Time.deltaTime;
                perc = Mathf.Clamp01(timeCounter / timeTakenToMove);
                // perc is clamped before easing, so on the final frame it stops at 1 and lands
                // on the target.
                perc = Easing.Ease(perc, easeTransition);
                transform.position = originPerStop + (translation * (perc));
                if (timeCounter >= timeTakenToMove)
                {
                    timeCounter = 0f;
                    delayTimeCounter = delayPerMove;
                    repeats -= 1;
                    move = false;
                }
            }
        }
    }

    void ManageEnableDisable()
    {
        // disableOnMove runs first, so an object in both lists ends up active; null entries are
        // skipped.
        for (int i = 0; i < disableOnMove.Length; i++)
        {
            if (disableOnMove[i] != null)
            {
                disableOnMove[i].SetActive(false);
            }
        }
        for (int i = 0; i < enableOnMove.Length; i++)
        {
            if (enableOnMove[i] != null)
            {
                enableOnMove[i].SetActive(true);
            }
        }       
    }
}

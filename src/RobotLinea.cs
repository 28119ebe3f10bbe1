/*
 * Alternates between moving and waiting phases on a timer, firing an animator trigger at each
 * switch and moving the object along its local x axis while it moves. Once localPosition.x passes
 * endPos, the object snaps back to startPos.
 */
using UnityEngine;

public class RobotLinea : MonoBehaviour
{
    public Animator anim;
    public float startPos;
    public float endPos;
    public float speed;
    bool moving;
    public float timer;
    public float moveTime;
    public float waitTime;

    // Update is called once per frame
    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            // When the timer runs out, the phase flips on that same frame, so a timer of 0 at
            // start begins moving on the first frame.
            moving = !moving;
            if (moving)
            {
                anim.SetTrigger("startMoving");
                timer = moveTime;
            }
            else
            {
                anim.SetTrigger("stopMoving");
                timer = waitTime;
            }
        }

        if (moving)
        {
            // With a speed of 2 and a moveTime of 3, the object covers about 6 units per moving
            // phase.
            transform.Translate(new Vector3(speed, 0, 0) * Time.deltaTime);
        }

        // Checked on every frame, including while waiting.
        if (transform.localPosition.x > endPos)
        {
            transform.localPosition = new Vector3(startPos, transform.localPosition.y, transform.localPosition.z);
        }
    }
}

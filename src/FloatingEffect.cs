/*
 * Offsets the object from its parent's position along one of three small BezierPaths, each with
 * Vector3.zero as its first and last point, completing one pass every frequency seconds. Start
 * builds all three paths once from jump and effectMultiplier, so changing either later has no
 * effect. Update advances a timer, samples each enabled path and resets the timer at the end of a
 * cycle. Awake saves the starting upDown and leftRight flags, and OnEnable restores them and
 * zeroes the timer, so a non-repeating effect plays again when re-enabled. The object needs a
 * parent transform.
 */
using UnityEngine;

public class FloatingEffect : MonoBehaviour
{
    public bool upDown = true;
    public bool leftRight = false;
    public bool rightLeft = false;

    public bool jump;
    public float frequency;

    private BezierPath upDownBezier;
    private BezierPath leftRightBezier;
    private BezierPath rightLeftBezier;

    public float effectMultiplier = 1f;

    private float internalTimer;
    
    public bool repeating = true;

    bool originalUpDown = false;
    bool originalLeftRight = false;
    private void Awake()
    {
        originalUpDown = upDown;
        originalLeftRight = leftRight;
    }
    void OnEnable()
    {
        upDown = originalUpDown;
        leftRight = originalLeftRight;
        internalTimer = 0;
    }
    // Use this for initialization
    void Start () {
		
        upDownEffect();
        leftRightEffect();
        rightLeftEffect();
	}
	
	// Update is called once per frame
	void Update () {

        internalTimer += Time.deltaTime;

        // Fraction of the cycle elapsed: with frequency 2 and internalTimer 0.5, currentT is 0.25.
        float currentT = internalTimer / frequency;

        // The blocks run in order and each one assigns position, so if several flags are set the
        // last one wins: rightLeft over leftRight over upDown.
        if (upDown)
        {
            Vector3 originPosition = upDownBezier.GetPointAtTime(currentT);
            transform.position = originPosition + transform.parent.transform.position;
        }


        if (leftRight)
        {
            Vector3 originPosition = leftRightBezier.GetPointAtTime(currentT);
            transform.position = originPosition + transform.parent.transform.position;
        }

        if (rightLeft)
        {
            Vector3 originPosition = rightLeftBezier.GetPointAtTime(currentT);
            transform.position = originPosition + transform.parent.transform.position;
        }

        // At the end of a cycle the position snaps to the upDown path at t = 1, whichever path was
        // playing. The timer then restarts, and when repeating is off upDown and leftRight are
        // cleared.
        if (internalTimer >= frequency)
        {
            Vector3 originPosition= upDownBezier.GetPointAtTime(1);
            transform.position = originPosition + transform.parent.transform.position;
            internalTimer = 0f;

            if(!repeating)
            {
                leftRight = false;
                upDown = false;
            }
        }
        
	}

    void upDownEffect()
    {
        if (jump)
        {

            // With jump, both middle points are up, on the same side. Otherwise they are up then
            // down, on opposite sides. The same pattern is used for the left and right paths
            // below.
            upDownBezier = new BezierPath(Vector3.zero, Vector3.up * effectMultiplier, Vector3.up * effectMultiplier, Vector3.zero);
        }
        else
        {
            upDownBezier = new BezierPath(Vector3.zero, Vector3.up * effectMultiplier, Vector3.down * effectMultiplier, Vector3.zero);
        }
    }

    void leftRightEffect()
    {
        if (jump)
        {
            leftRightBezier = new BezierPath(Vector3.zero, Vector3.left * effectMultiplier, Vector3.left * effectMultiplier, Vector3.zero);
        }
        else
        {
            leftRightBezier = new BezierPath(Vector3.zero, Vector3.left * effectMultiplier, Vector3.right * effectMultiplier, Vector3.zero);
        }
    }

    void rightLeftEffect()
    {
        if (jump)
        {
            rightLeftBezier = new BezierPath(Vector3.zero, Vector3.right * effectMultiplier, Vector3.right * effectMultiplier, Vector3.zero);
        }
        else
        {
            rightLeftBezier = new BezierPath(Vector3.zero, Vector3.right * effectMultiplier, Vector3.left * effectMultiplier, Vector3.zero);
        }
    }
}

using UnityEngine;

/// <summary>
/// Adds the path's height to the current position every frame instead of setting it, so the offsets
/// accumulate over a cycle.
/// </summary>
public class Jumper : MonoBehaviour
{
    public float frequency;

    private BezierPath upDownBezier;

    public float effectMultiplier = 1f;

    private float internalTimer;

    Vector3 oriPos;
    float prevPerc = 0f;

    // Use this for initialization
    void Start () {
		
        upDownEffect();
	}
	
	// Update is called once per frame
	void Update () {

        internalTimer += Time.deltaTime;

        // At cycle end only the t = 0 point is applied; the timer restarts and that frame skips
        // the regular step.
        if (internalTimer >= frequency)
        {
            Vector3 height = upDownBezier.GetPointAtTime(0);
            transform.position = new Vector3(transform.position.x, transform.position.y + height.y, transform.position.z);
            internalTimer = 0f;
            return;
        }

        // e.g. frequency 0.5 with 0.25 s elapsed gives t = 0.5.
        float currentT = internalTimer / frequency;
            Vector3 originMov = upDownBezier.GetPointAtTime(currentT);
            transform.position = new Vector3(transform.position.x, transform.position.y + originMov.y, transform.position.z); 
        
    }

    void upDownEffect()
    {
        
            upDownBezier = new BezierPath(Vector3.zero, Vector3.up * effectMultiplier, Vector3.up * effectMultiplier, Vector3.zero);
        
    }
   
}

using UnityEngine;

/// <summary>
/// Sets the height every frame to the starting position plus the path's height, so the object
/// bobs around its origin over a cycle.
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
		
        oriPos = transform.position;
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
            transform.position = new Vector3(transform.position.x, oriPos.y + originMov.y, transform.position.z); 
        
    }

    void upDownEffect()
    {
        
            upDownBezier = new BezierPath(Vector3.zero, Vector3.up * effectMultiplier, Vector3.up * effectMultiplier, Vector3.zero);
        
    }
   
}

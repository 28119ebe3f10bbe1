/*
 * Moves a screen-space element from a start to an end point with easing over transitionTime, then
 * destroys it. SetStartPoint and SetEndPoint turn world positions into screen points; an end point
 * left at zero is replaced on the first Update by the player's screen position.
 */
using UnityEngine;

public class UIResourceCollect : MonoBehaviour
{
    public float transitionTime;
    public EaseTransition ease;

    public Vector2 startPoint; //world to screen point
    public Vector2 endPoint; //world to screen point

    float timeCounter;
    float perc; 

    private void Awake()
    {
        // Seeds startPoint with the player's world position as x and y; SetStartPoint replaces it
        // with a screen point and moves the element there.
        startPoint = Player.instance.transform.position;
    }

    public void SetStartPoint(Vector3 worldPos)
    {
        startPoint = Camera.main.WorldToScreenPoint(worldPos);
        transform.position = startPoint;
    }

    public void SetEndPoint(Vector3 worldPos)
    {
        endPoint = Camera.main.WorldToScreenPoint(worldPos);
    }

    void Update()
    {
        timeCounter += Time.deltaTime;
        perc = timeCounter / transitionTime;
        perc = Easing.Ease(perc, ease);

        // A zero end point stands for not set, so the player's current screen position is used as
        // the target.
        if (endPoint == Vector2.zero)
        {
            endPoint = Camera.main.WorldToScreenPoint(Player.instance.transform.position);
        }

        transform.position = Vector2.Lerp(startPoint, endPoint, perc);

        // The element is destroyed once the full transition time has passed.
        if(timeCounter >= transitionTime)
        {
            Destroy(gameObject);
        }
    }

}

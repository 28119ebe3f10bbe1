/*
 * Turns raw touches into one-frame gesture flags. Update clears every flag, then reads each
 * touch's phase. Began records a start time and position; Moved and Ended measure from that start
 * and call checkSwipe to pick a direction. A short, nearly still touch sets tap.
 */
using UnityEngine;

public class SwipeScript : MonoBehaviour {

    public static SwipeScript instance;

    public bool swipeLeft { get; set; }
    public bool swipeRight { get; set; }
    public bool swipeUp { get; set; }
    public bool swipeDown { get; set; }
    public bool tap { get; set; }

    Vector2 fingerStartPos = Vector2.zero;
    float fingerStartTime;
    bool isSwipe;
    float minSwipeDist = 35;
    float maxSwipeTime = 0.3f;
    float maxTapTime = 0.3f;
    float maxTapDist = 30f;

    /// <summary>
    /// The first instance is kept in instance, and any later copy destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

	// Update is called once per frame
    void Update()
    {
        // Flags hold only for the frame a gesture is seen, so scripts reading them must run after
        // this Update in that same frame.
        swipeLeft = swipeRight = swipeUp = swipeDown = tap = false;

        if (Input.touchCount > 0)
        {
            // All touches share one start record, so a second finger's Began replaces the first
            // finger's start.
            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    //When a touch has first been detected, record the starting position
                    case TouchPhase.Began:
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = touch.position;
                        break;

                    //A cancelled touch is never a swipe
                    case TouchPhase.Canceled:
                        isSwipe = false;
                        break;

                    //Determine if the touch is a moving touch
                    case TouchPhase.Moved:
                        // Determine if the touch is a swipe
                        float touchMovedDist = (touch.position - fingerStartPos).magnitude;
                        // A drag past 35 pixels is classified mid-move with no time limit; once a
                        // flag is set, isSwipe is cleared so the same drag cannot fire again when
                        // it ends.
                        if (isSwipe && touchMovedDist > minSwipeDist)
                        {
                            checkSwipe(touch, touchMovedDist);
                            isSwipe = !(swipeLeft || swipeRight || swipeUp || swipeDown);
                        }
                       
                        break;

                    //Report that a touch has ended when it ends
                    case TouchPhase.Ended:
                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touch.position - fingerStartPos).magnitude;

                        // At release a swipe also needs under 0.3 seconds; a touch that moved
                        // between 30 and 35 pixels counts as neither swipe nor tap.
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {
                            checkSwipe(touch, gestureDist);
                        }
                        else if (isSwipe && gestureTime < maxTapTime && gestureDist < maxTapDist)
                            tap = true;

                        break;
                }
            }
        }
    }

    /// <summary>
    /// Only the dominant axis counts, ties go vertical, and Mathf.Sign(0) is 1, so a movement of
    /// (50, -20) gives right. A downward swipe needs twice the minimum distance, 70 pixels, so a
    /// down drag of 50 sets no flag and stays a candidate.
    /// </summary>
    void checkSwipe(Touch touch, float dist)
    {
        Vector2 fingerDirection = touch.position - fingerStartPos;
        Vector2 directionTemp = Vector2.zero;

        //If the horizontal movement is greater than the vertical movement...
        if (Mathf.Abs(fingerDirection.x) > Mathf.Abs(fingerDirection.y))
            directionTemp = Vector2.right * Mathf.Sign(fingerDirection.x);
        else
            directionTemp = Vector2.up * Mathf.Sign(fingerDirection.y);

        if (directionTemp.x != 0) //If the swipe has a x-axis
        {
            if (directionTemp.x > 0)
                swipeRight = true;
            else
                swipeLeft = true;
        }
        if (directionTemp.y != 0)
        {
            if (directionTemp.y > 0)
                swipeUp = true;
            else
            {
                if (dist > minSwipeDist * 2)
                    swipeDown = true;
            }
        }
    }
}

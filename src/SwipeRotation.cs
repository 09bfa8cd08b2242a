using UnityEngine;

/// <summary>
/// Rotates this object 90 degrees about Y with tweenRotation, from a Q or W key release or from a
/// horizontal swipe of the first touch.
/// </summary>
public class SwipeRotation : MonoBehaviour
{
    public TweenRotation tweenRotation;
    private float startTime;
    private Vector2 startPos;
    private bool couldBeSwipe;
    public enum SwipeDirection { None, Right, Left };
    public SwipeDirection lastSwipe; //last swipe direction
    public float lastSwipeTime = 0; //time of last swipe
 
    public float comfortZone = 170.0f;
    public float minSwipeDist = 5.0f; //minimum distance for a swipe to be registered
    public float maxSwipeTime = 0.5f; //maximum time for a swipe to be valid
   
    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Q))
        {
            // The tween starts from the current angles; a turn adds to where the running turn ends,
            // or else to where the object is now. Q turns +90, W turns -90.
            tweenRotation.from = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z);
            tweenRotation.to = new Vector3(transform.eulerAngles.x,(tweenRotation.enabled ? tweenRotation.to : transform.eulerAngles).y + 90,transform.eulerAngles.z);
            // Reset rewinds the tween, so enabling it plays from 'from' again instead of staying
            // at its end.
            tweenRotation.Reset();
            tweenRotation.enabled = true;
        }
        if(Input.GetKeyUp(KeyCode.W)){
            tweenRotation.from = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z);
            tweenRotation.to = new Vector3(transform.eulerAngles.x,(tweenRotation.enabled ? tweenRotation.to : transform.eulerAngles).y - 90,transform.eulerAngles.z);
            tweenRotation.Reset();
            tweenRotation.enabled = true;
        }

        // Only the first touch is tracked; any other fingers are ignored.
        if(Input.touchCount > 0){
            Touch finger = Input.touches[0];
            switch(finger.phase)
            {
                case TouchPhase.Began:
                    //reset slide
                    lastSwipe = SwipeDirection.None;
                    // A lastSwipeTime of 0 means no swipe has been found since this touch began.
                    lastSwipeTime = 0;
             
                    //considering it might be a swipe
                    couldBeSwipe = true;
             
                    //init data
                    startPos = finger.position;
                    startTime = Time.time;
                    break;
                 
                // Only x movement counts, so vertical drags are never swipes. For example, x from
                // 100 to 103 moves 3, which is under minSwipeDist 5. The whole touch must also
                // last under maxSwipeTime.
                case TouchPhase.Ended:
             
                    //checking time
                    if (couldBeSwipe)
                    {
                        //calculating how much time it lasted
                        float swipeTime = Time.time - startTime;
             
                        //calculating distance
                        float swipeDist = (new Vector3(finger.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;
             
                        //checking if it's a swipe
                        if (swipeTime < maxSwipeTime && swipeDist > minSwipeDist)
                        {
                            //ok, it's a swipe
             
                            //checking direction
                            float swipeValue = Mathf.Sign(finger.position.x - startPos.x);
             
                            // swipeDist above minSwipeDist means x changed, so the sign here is
                            // always +1 or -1.
                            if (swipeValue > 0)
                            {
                                //right swipe
                                lastSwipe = SwipeDirection.Right;
                            }
                            else if (swipeValue < 0)
                            {
                                //left swipe
                                lastSwipe = SwipeDirection.Left;
                            }
             
                            //save time for last swipe
                            lastSwipeTime = Time.time;
                       
                            Debug.Log("Found a swipe!  Direction: " + lastSwipe);
                            // A right swipe turns -90, the same way as W. A left swipe takes the
                            // else branch and turns +90.
                            if(lastSwipe == SwipeDirection.Right){
                                tweenRotation.from = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z);
                                tweenRotation.to = new Vector3(transform.eulerAngles.x,(tweenRotation.enabled ? tweenRotation.to : transform.eulerAngles).y - 90,transform.eulerAngles.z);
                                tweenRotation.Reset();
                                tweenRotation.enabled = true;
                            }else{
                                tweenRotation.from = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z);
                                tweenRotation.to = new Vector3(transform.eulerAngles.x,(tweenRotation.enabled ? tweenRotation.to : transform.eulerAngles).y + 90,transform.eulerAngles.z);
                                tweenRotation.Reset();
                                tweenRotation.enabled = true;
                            }
                        }                 
                    }
                break;
            }
        }
       
    }
}

/*
 * Turns the primary mouse button, or the first touch on mobile platforms, into two static events,
 * down and up, raised from Update. Off mobile, only the mouse is read; on mobile, only the Began
 * and Ended phases of the first touch are used. Because the events are static, subscribers must
 * remove their handlers themselves, as GameManager does.
 */
using UnityEngine;


namespace TalroDor.JumpJumpJump
{
    public class InputTouch : MonoBehaviour
    {

        public delegate void OnTouchDown();
        public static event OnTouchDown OnTouchedDown;

        public delegate void OnTouchUp();
        public static event OnTouchUp OnTouchedUp;


        void Update()
        {

            if (!Application.isMobilePlatform)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (OnTouchedDown != null)
                    {
                        OnTouchedDown();
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    if (OnTouchedUp != null)
                    {
                        OnTouchedUp();
                    }
                }
            }
            else
            {
                if (Application.isMobilePlatform || Application.isEditor)
                {
                    if (Input.touchCount > 0)
                    {
                        Touch touch = Input.GetTouch(0);

                        // Moved, Stationary and Canceled phases raise nothing.
                        switch (touch.phase)
                        {
                            case (TouchPhase.Began):
                                if (OnTouchedDown != null)
                                {
                                    OnTouchedDown();
                                }
                                break;
                            case TouchPhase.Ended:
                                if (OnTouchedUp != null)
                                {
                                    OnTouchedUp();
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}

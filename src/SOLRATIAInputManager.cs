/*
 * Reduces mouse and touch input to simple queries. whichDirection reports Escape as BACK_BUTTOM
 * and any new click or touch as TAP, and it never returns the other directions. GetInputPosition
 * gives where that press began.
 */
using UnityEngine;

public class SOLRATIAInputManager
{
    public enum Swipe
    {
        LEFT,
        RIGHT,
        UP,
        DOWN,
        TAP,
        BACK_BUTTOM,
        NONE
    }

    public static Vector3 GetInputPosition()
    {
        if (Input.GetMouseButtonDown(0))
        {
            return Input.mousePosition;
        }

        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {
                return Input.GetTouch(i).position;
            }
        }
        // This is also returned when nothing was pressed this frame, so a press exactly at the
        // screen origin looks the same as no press.
        return Vector3.zero;
    }

    public static Swipe whichDirection()
    {
        // Escape is checked first, so it wins over a tap in the same frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            return Swipe.BACK_BUTTOM;
        }

        if (Input.GetMouseButtonDown(0))
        {
            return Swipe.TAP;
        }

        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {
                return Swipe.TAP;
            }
        }
        return Swipe.NONE;
    }
}

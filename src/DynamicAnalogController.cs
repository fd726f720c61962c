/*
 * Moves the joystick's parent to where a touch begins on the right half of the screen. When that
 * touch ends, it parks the parent far off-screen. It then runs the base stick update.
 */
using UnityEngine;

public class DynamicAnalogController : AnalogController
{
    void Update()
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).position.x > Screen.width / 2)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    transform.parent.position = Input.GetTouch(i).position;
                }
                else if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    transform.parent.position = new Vector3(10000, 10000, 10000);
                }
                // Only the first right-half touch in the list is handled each frame.
                break;
            }
        }
        base.Update();
    }
}

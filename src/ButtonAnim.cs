/*
 * Grows the object's x and y scale up to maxScale and shrinks it back to 1 at speed units per
 * second while enabled, then repeats. Each new enable starts with the scale rising again. z is
 * always written as 1 because tempScale.z is never changed.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonAnim: MonoBehaviour
{
    bool isActive;
    bool isRising;

    public float speed = 0.25f;
    public float maxScale = 1.1f;

    Vector3 tempScale = Vector3.one;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        isActive = true;
        isRising = true;
    }

    void OnDisable()
    {
        isActive = false;
        // Resetting here means the next enable starts the pulse from normal size, not from
        // mid-cycle.
        tempScale = Vector3.one;
        transform.localScale = tempScale;
        isRising = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            if (isRising)
            {
                if (tempScale.x < maxScale)
                {
                    // With the defaults (0.25 per second over a 0.1 range), each half of the pulse
                    // takes about 0.4 seconds. The last step can overshoot maxScale slightly
                    // before the direction flips.
                    tempScale.x += Time.deltaTime * speed;
                    tempScale.y = tempScale.x;
                }
                else
                {
                    isRising = false;
                }
            }
            else
            {
                if (tempScale.x > 1.0f)
                {
                    tempScale.x -= Time.deltaTime * speed;
                    tempScale.y = tempScale.x;
                }
                else
                {
                    isRising = true;
                }
            }
            transform.localScale = tempScale;
        }
    }

}

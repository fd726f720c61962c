using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public struct AnalogData
{
    public Vector2 axes; // Store stick position on joystick
    public Vector2 deltaPosition;
    public bool isActive;

    public AnalogData(Vector2 axes, Vector2 deltaPosition, bool isActive)
    {
        this.axes = axes;
        this.deltaPosition = deltaPosition;
        this.isActive = isActive;
    }
}

/// <summary>
/// Drives one on-screen stick and broadcasts its normalized position each frame through a static
/// event, tagged with analogType so listeners can tell sticks apart.
/// </summary>
public class AnalogController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler
{
    /**
     Delegate for Analog Stick Action
     @param type Analog Id
     @param data Data of Analog Input/Output
     */
    public delegate void AnalogStickAction(AnalogType type, AnalogData data);

    /** Analog invoke event called when value of analogData changes */
    public static event AnalogStickAction OnAnalogstickValueChange;

    /** Assign Analog data to this */
    public AnalogData analogData;

    [SerializeField]
    Image jsBackground; // Background of Analogstick

    [SerializeField]
    Image analogstick; // Analogstick for move


    [SerializeField]
    private AnalogType analogType; // Type of Analog L_CONTROL, R_CONTROL
    /// <summary>
    /// Set in Start, so it stays zero until then and the axis division in Update has no usable
    /// value before Start runs.
    /// </summary>
    private int MAX_DISTANCE; // Radius distance of Background and Analogstick
    private int restrictValue; // for space between analogstick and background
    private int touchIndex = -1; // Index of the tracked finger in Input.touches
    private Vector2 firstTouchPos; 
    private float currDistance;
    private Vector3 jsPos;
    private int fingerId;

    protected bool isFingerOnScreen;
    private bool prevStatus;

    void Start()
    {
        // Radius is half the background width less restrictValue; a 200 wide background with
        // restrictValue 0 gives 100.
        MAX_DISTANCE = (int)((jsBackground.rectTransform.rect.width - restrictValue) / 2); // Calculate radius distance.
    }

    void OnEnable()
    {
        // Recentres the stick and clears state each time the object is enabled, so no stale input
        // carries over.
        transform.localPosition = Vector3.zero; // Set position of Joystick.
        analogData = new AnalogData(Vector2.zero, Vector2.zero, false); // Initialize analogData
    }

    protected void Update()
    {
        // Move : stick position divided by MAX_DISTANCE.
        Vector2 newValue = new Vector2(transform.localPosition.x / MAX_DISTANCE, transform.localPosition.y / MAX_DISTANCE);

        // Axes run from -1 to 1 on each side; a stick at local x 50 with radius 100 gives 0.5.
        if(analogData.axes != newValue)
        {
            analogData.deltaPosition = newValue - analogData.axes;
            analogData.axes = newValue; // stick position on joystick
        }
           
        else
            analogData.deltaPosition = Vector2.zero;

 
        if (OnAnalogstickValueChange != null )
        {
            // prevStatus lets exactly one more event go out after release, carrying isActive
            // false, so listeners see the stick let go.
            if (analogData.isActive || prevStatus)
            {
                if (analogData.isActive == false)
                    prevStatus = analogData.isActive;
                OnAnalogstickValueChange(analogType, analogData); // Call events
            }
        }
        // If the tracked finger is no longer among the touches, the stick is released even without
        // an end-drag callback.
        if (analogData.isActive)
        {
            isFingerOnScreen = false;
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId == fingerId)
                {
                    isFingerOnScreen = true;
                    break;
                }
            }
            if (isFingerOnScreen == false)
                Deactivate();
        }
    }

    protected void Deactivate()
    {
        // Eases back to centre, then snaps to zero on completion so the tween leaves no small
        // offset.
        transform.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            transform.localPosition = Vector3.zero;
        });
        transform.DOScale(Vector3.one, 0.3f);
        touchIndex = -1; // No finger is tracked.
        prevStatus = analogData.isActive;
        analogData.isActive = false; // Analogstick is deactivated.
    }

    // Drag callback method
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (analogData.isActive)
        {
            // While active, a drag from any other finger is refused so a second touch cannot take
            // over the stick.
            if (eventData.pointerId != fingerId)
            {
                eventData.pointerDrag = null;
                return;
            }
        }
            
        // Set pointer drag object.
        eventData.pointerDrag = this.gameObject;
        prevStatus = analogData.isActive;
        analogData.isActive = true; // Activate Analogstick

        // A touch's pointer id is its finger id, which stays fixed while its index into
        // Input.touches can shift between frames.
        fingerId = eventData.pointerId;
        GameManager.instance.leftPadFingerId = fingerId;

        for (int i = 0; i < Input.touchCount; i++)
            if (Input.GetTouch(i).fingerId == fingerId) touchIndex = i; // Set touch index.
        // Origin of the drag, scaled the same way as later touch positions so offsets share one
        // space.
        firstTouchPos = Input.GetTouch(touchIndex).position * Values.instance.Scale;
    }

    // Drag status
    public void OnDrag(PointerEventData eventData)
    {
        // Finds the tracked finger's current index in the touch list before reading its position.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (fingerId == Input.GetTouch(i).fingerId)
            {
                touchIndex = i;
                break;
            }
        }

        if (analogData.isActive)
        {
            jsPos = Input.GetTouch(touchIndex).position * Values.instance.Scale - firstTouchPos;
            currDistance = Vector3.Distance(jsPos, Vector3.zero); // get distance between origin and current stick.
            // Move Clamp
            if (currDistance <= (MAX_DISTANCE)) // if stick is less than radius
                transform.localPosition = jsPos; // Move stick at current drag position
            else // if stick is outside of radius
            {
                // Atan only covers half the circle, so negative x is handled by flipping both
                // components; the stick is placed on the rim at the drag angle.
                float angle = Mathf.Atan(jsPos.y / jsPos.x);
                if (jsPos.x < 0)
                    transform.localPosition = new Vector3(MAX_DISTANCE * -Mathf.Cos(angle), MAX_DISTANCE * -Mathf.Sin(angle), 0); // Restrict stick near outside of radius
                else
                    transform.localPosition = new Vector3(MAX_DISTANCE * Mathf.Cos(angle), MAX_DISTANCE * Mathf.Sin(angle), 0); // Restrict stick near outside of radius

            }

            transform.DOScale(new Vector3(1.25f, 1.25f, 1), 0.1f);
        }
    }

    // Drag finished
    public void OnEndDrag(PointerEventData eventData)
    {
        if (analogData.isActive)
        {
            Deactivate();
            eventData.pointerDrag = null; // drag finished.
        }
    }

    // Pointer is entered
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Starts a drag when a touch slides onto the stick with nothing already being dragged.
        if (eventData.pointerId > -1)
        {
            if (eventData.pointerDrag == null)
            {
                if (eventData.pointerEnter == this.gameObject)
                    this.OnBeginDrag(eventData);
            }
        }
    }
}

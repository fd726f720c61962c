// The host's touch screen: fingers on the two sticks, sent through their handlers as Unity's
// EventSystem does, each with its finger id as its pointer id.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public static class TouchScreen
{
    static readonly List<Touch> touches = new List<Touch>();
    static readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();
    static readonly Dictionary<int, Vector2> origins = new Dictionary<int, Vector2>();

    /// <summary>
    /// A finger touches the stick (left steers, right shoots) and drags it by dx, dy pixels; a finger
    /// already on it moves there. Each step takes a frame, in which the handlers run.
    /// </summary>
    public static void Stick(bool left, float dx, float dy)
    {
        AnalogController stick = left ? SceneBuilder.leftStick : SceneBuilder.rightStick;
        int finger = left ? 0 : 1;
        if (!origins.ContainsKey(finger))
        {
            // The touch begins on the stick and enters it; the stick's own handler starts the drag.
            origins[finger] = left ? new Vector2(200, 200) : new Vector2(1600, 300);
            Set(finger, origins[finger], TouchPhase.Began);
            pointers[finger] = new PointerEventData { pointerId = finger, pointerEnter = stick.gameObject };
            Host.Frame(() => stick.OnPointerEnter(pointers[finger]));
        }
        Set(finger, origins[finger] + new Vector2(dx, dy), TouchPhase.Moved);
        Host.Frame(() => stick.OnDrag(pointers[finger]));
    }

    /// <summary>
    /// The finger on that stick is lifted.
    /// </summary>
    public static void Release(bool left)
    {
        int finger = left ? 0 : 1;
        if (!origins.ContainsKey(finger)) return;
        Set(finger, touches.Find(t => t.fingerId == finger).position, TouchPhase.Ended);
        AnalogController stick = left ? SceneBuilder.leftStick : SceneBuilder.rightStick;
        Host.Frame(() => stick.OnEndDrag(pointers[finger]));
        touches.RemoveAll(t => t.fingerId == finger);
        origins.Remove(finger);
        Host.SetTouches(touches.ToArray());
    }

    static void Set(int finger, Vector2 position, TouchPhase phase)
    {
        int index = touches.FindIndex(t => t.fingerId == finger);
        Touch touch = new Touch { fingerId = finger, position = position, phase = phase };
        if (index < 0) touches.Add(touch);
        else touches[index] = touch;
        Host.SetTouches(touches.ToArray());
    }

    /// <summary>
    /// Lifts every finger without telling the sticks: a new scene starts with none.
    /// </summary>
    public static void Clear()
    {
        touches.Clear();
        origins.Clear();
        Host.SetTouches();
    }
}

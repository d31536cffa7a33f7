// Stand-in for EasyTouch (HedgehogTeam) and EasyTouch Controls, written from this game's calls: an
// input device driven by the host. ETCJoystick takes its axes from the host's `joystick` command and
// fires its move events as the real stick does; EasyTouch.On_TouchUp fires when a touch ends.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        /// <summary>The UI element under the touch; null for a touch on the game view.</summary>
        public GameObject pickedUIElement;
    }

    public class Gesture : BaseFinger
    {
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchUpHandler(Gesture gesture);

        public static event TouchUpHandler On_TouchUp;

        /// <summary>A touch ends: on pickedUIElement, or on the game view when it is null.</summary>
        internal static void RaiseTouchUp(GameObject pickedUIElement)
        {
            TouchUpHandler handler = On_TouchUp;
            if (handler != null)
                handler(new Gesture { pickedUIElement = pickedUIElement });
        }
    }
}

/// <summary>An axis of a control; axisValue in -1..1.</summary>
public class ETCAxis
{
    public string name;
    public float axisValue;

    public ETCAxis(string name)
    {
        this.name = name;
    }
}

public class ETCJoystick : MonoBehaviour
{
    public class OnMoveStartHandler : UnityEvent { }
    public class OnMoveHandler : UnityEvent<Vector2> { }
    public class OnMoveEndHandler : UnityEvent { }

    public ETCAxis axisX = new ETCAxis("Horizontal");
    public ETCAxis axisY = new ETCAxis("Vertical");

    public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();

    // The enabled joysticks, looked up by their object's name.
    internal static readonly List<ETCJoystick> enabledJoysticks = new List<ETCJoystick>();

    // What the host set, taken at the start of the next frame.
    Vector2 input;
    bool held;
    Vector3 restPosition;

    static ETCJoystick()
    {
        EngineLoop.BeforeUpdate += TakeInput;
    }

    void OnEnable()
    {
        if (!enabledJoysticks.Contains(this))
            enabledJoysticks.Add(this);
    }

    void OnDisable()
    {
        enabledJoysticks.Remove(this);
        // A stick that goes away lets go.
        input = Vector2.zero;
        if (held)
            Release();
    }

    internal static ETCJoystick Find(string name)
    {
        foreach (ETCJoystick j in enabledJoysticks)
        {
            if (j != null && j.name == name)
                return j;
        }
        return null;
    }

    /// <summary>The host's stick: x, y in -1..1; 0 0 lets go.</summary>
    internal void SetInput(float x, float y)
    {
        input = new Vector2(Mathf.Clamp(x, -1f, 1f), Mathf.Clamp(y, -1f, 1f));
    }

    // Each frame: a new touch starts the move; while held the axes follow and onMove fires; letting
    // go zeroes the axes and ends the move and the touch.
    static void TakeInput()
    {
        foreach (ETCJoystick j in enabledJoysticks.ToArray())
        {
            if (j == null)
                continue;
            try
            {
                j.Take();
            }
            catch (System.Exception e)
            {
                // Kept and printed like a script's exception, as from the stick's own Update.
                PlayerLoopRunner.Report(e);
            }
        }
    }

    void Take()
    {
        bool down = input.x != 0f || input.y != 0f;
        if (down)
        {
            if (!held)
            {
                // A dynamic stick comes up under the finger, off its rest place, and goes back when let go.
                held = true;
                restPosition = transform.position;
                transform.position = restPosition + new Vector3(input.x, input.y, 0f);
                onMoveStart.Invoke();
            }
            axisX.axisValue = input.x;
            axisY.axisValue = input.y;
            onMove.Invoke(input);
        }
        else if (held)
        {
            Release();
        }
    }

    void Release()
    {
        held = false;
        transform.position = restPosition;
        axisX.axisValue = 0f;
        axisY.axisValue = 0f;
        onMoveEnd.Invoke();
        HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchUp(gameObject);
    }
}

public class ETCInput : MonoBehaviour
{
    /// <summary>The enabled joystick whose object has that name, else null.</summary>
    public static ETCJoystick GetControlJoystick(string ctrlName)
    {
        return ETCJoystick.Find(ctrlName);
    }
}

// Stands in for CFInput, the on-screen joystick and buttons.
using System.Collections.Generic;
using UnityEngine;

public static class CFInput
{
    static readonly HashSet<string> held = new HashSet<string>();
    static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    public static bool GetButton(string name)
    {
        return held.Contains(name);
    }

    public static bool GetButtonDown(string name)
    {
        return downFrame.TryGetValue(name, out int frame) && frame == Time.frameCount;
    }

    public static float GetAxis(string name)
    {
        return axes.TryGetValue(name, out float value) ? value : 0f;
    }

    public static void Press(string button)
    {
        held.Add(button);
        downFrame[button] = Time.frameCount + 1;
    }

    public static void Release(string button)
    {
        held.Remove(button);
    }

    public static void SetAxis(string axis, float value)
    {
        axes[axis] = value;
    }

    internal static void Reset()
    {
        held.Clear();
        downFrame.Clear();
        axes.Clear();
    }
}

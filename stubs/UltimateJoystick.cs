// Stand-in for the asset-store package UltimateJoystick: the on-screen joysticks ("Move", "Atk")
// read by name; a joystick is untouched (false, 0) until it is held.
using System.Collections.Generic;
using UnityEngine;

public class UltimateJoystick
{
    internal static readonly Dictionary<string, Vector2> held = new Dictionary<string, Vector2>();

    public static bool GetJoystickState(string joystickName) => held.ContainsKey(joystickName);
    public static float GetHorizontalAxis(string joystickName) => held.TryGetValue(joystickName, out var v) ? v.x : 0f;
    public static float GetVerticalAxis(string joystickName) => held.TryGetValue(joystickName, out var v) ? v.y : 0f;
    public static float GetDistance(string joystickName) => held.TryGetValue(joystickName, out var v) ? v.magnitude : 0f;
}

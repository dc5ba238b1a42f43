// Stand-in for the Unity engine's input (Input, Touch, TouchPhase, KeyCode). No device: no touches, no motion; the
// host moves the mouse (mousePosition) and presses or releases its buttons (SetMouseButton) and the device's keys
// (SetKey, e.g. the back key, Escape) between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }

    public sealed class Input
    {
        private static readonly bool[] s_Pressed = new bool[3];
        private static readonly int[] s_ChangeFrame = { -1, -1, -1 };

        public static Vector3 mousePosition { get; set; }

        // A press or release made between frames is seen as Down or Up during the next frame.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (s_Pressed[button] != pressed)
            {
                s_Pressed[button] = pressed;
                s_ChangeFrame[button] = Time.frameCount + 1;
            }
        }

        public static bool GetMouseButton(int button)
        {
            return s_Pressed[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Pressed[button] && s_ChangeFrame[button] == Time.frameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !s_Pressed[button] && s_ChangeFrame[button] == Time.frameCount;
        }

        private static readonly Dictionary<KeyCode, int> s_KeyChangeFrame = new Dictionary<KeyCode, int>();
        private static readonly HashSet<KeyCode> s_KeysPressed = new HashSet<KeyCode>();

        // A key pressed or released between frames is seen as Down or Up during the next frame.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? s_KeysPressed.Add(key) : s_KeysPressed.Remove(key))
            {
                s_KeyChangeFrame[key] = Time.frameCount + 1;
            }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return s_KeysPressed.Contains(key) && s_KeyChangeFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int frame;
            return !s_KeysPressed.Contains(key) && s_KeyChangeFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static Vector3 acceleration
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }
}

// Stand-in for the Unity engine's input (Input, Touch, TouchPhase, KeyCode). No device: no motion; the host moves the
// mouse (mousePosition) and presses or releases its buttons (SetMouseButton) and the device's keys (SetKey, e.g. the back
// key, Escape), or puts fingers down, moves and lifts them (SetTouch), between frames. As on the device, the first finger
// also drives the mouse.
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

        // A finger of the host's: where it is, the frame it went down or up (-1: long ago) and the frame it last moved.
        private class Finger
        {
            public bool Down;
            public Vector2 Position;
            public Vector2 Delta;
            public int ChangeFrame = -1;
            public int MoveFrame = -1;
        }

        private static readonly List<Finger> s_Fingers = new List<Finger>();

        // Puts a finger down at a point, moves it there, or lifts it; seen during the next frame as Began, Moved (then
        // Stationary) or Ended, and gone the frame after it ended.
        public static void SetTouch(int finger, bool down, Vector2 position)
        {
            while (s_Fingers.Count <= finger)
            {
                s_Fingers.Add(new Finger());
            }
            Finger f = s_Fingers[finger];
            if (down && f.Down)
            {
                f.Delta = position - f.Position;
                f.MoveFrame = Time.frameCount + 1;
            }
            else if (down != f.Down)
            {
                f.Down = down;
                f.Delta = Vector2.zero;
                f.ChangeFrame = Time.frameCount + 1;
            }
            f.Position = position;
            if (finger == 0)
            {
                mousePosition = new Vector3(position.x, position.y, 0f);
                SetMouseButton(0, down);
            }
        }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch[] touches
        {
            get
            {
                List<Touch> list = new List<Touch>();
                foreach (Finger f in s_Fingers)
                {
                    if (!f.Down && f.ChangeFrame != Time.frameCount)
                    {
                        continue;
                    }
                    Touch t = new Touch();
                    t.position = f.Position;
                    t.deltaTime = Time.deltaTime;
                    if (!f.Down)
                    {
                        t.phase = TouchPhase.Ended;
                    }
                    else if (f.ChangeFrame == Time.frameCount)
                    {
                        t.phase = TouchPhase.Began;
                    }
                    else if (f.MoveFrame == Time.frameCount)
                    {
                        t.phase = TouchPhase.Moved;
                        t.deltaPosition = f.Delta;
                    }
                    else
                    {
                        t.phase = TouchPhase.Stationary;
                    }
                    list.Add(t);
                }
                return list.ToArray();
            }
        }

        public static Touch GetTouch(int index)
        {
            Touch[] all = touches;
            if (index < 0 || index >= all.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return all[index];
        }
    }
}

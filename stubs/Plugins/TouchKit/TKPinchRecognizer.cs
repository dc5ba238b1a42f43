// Stand-in for TouchKit's TKPinchRecognizer: a two-finger pinch. deltaScale is the change of the distance
// between the fingers since the last frame, relative to the distance when the pinch began.
using System;
using UnityEngine;

public class TKPinchRecognizer
{
    public event Action<TKPinchRecognizer> gestureRecognizedEvent;
    public event Action<TKPinchRecognizer> gestureCompleteEvent;

    public float deltaScale;

    private bool m_Pinching;
    private float m_StartDistance;
    private float m_LastDistance;

    internal void Update(Touch[] touches)
    {
        Touch[] down = Array.FindAll(touches, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
        if (down.Length < 2)
        {
            if (m_Pinching)
            {
                m_Pinching = false;
                deltaScale = 0f;
                if (gestureCompleteEvent != null)
                {
                    gestureCompleteEvent(this);
                }
            }
            return;
        }
        float distance = Vector2.Distance(down[0].position, down[1].position);
        if (!m_Pinching)
        {
            m_Pinching = true;
            m_StartDistance = Math.Max(distance, 1f);
            m_LastDistance = distance;
            return;
        }
        deltaScale = (distance - m_LastDistance) / m_StartDistance;
        m_LastDistance = distance;
        if (deltaScale != 0f && gestureRecognizedEvent != null)
        {
            gestureRecognizedEvent(this);
        }
    }
}

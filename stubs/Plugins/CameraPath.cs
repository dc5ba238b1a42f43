// Stand-in for Camera Path Animator (the bezier camera-path plug-in): CameraPathBezierAnimator moves its
// animationTarget through the path's points (this object's children, in order) over pathTime seconds, raising
// AnimationPointReachedWithNumber as it passes each point (numbered from 0) and AnimationFinished at the end.
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
    public delegate void AnimationPointReachedWithNumberEventHandler(int pointNumber);
    public delegate void AnimationFinishedEventHandler();

    public event AnimationPointReachedWithNumberEventHandler AnimationPointReachedWithNumber;
    public event AnimationFinishedEventHandler AnimationFinished;

    public Transform animationTarget;
    public bool playOnStart = true;
    public float pathTime = 10f;

    private bool m_Playing;
    private bool m_Paused;
    private float m_Elapsed;
    private int m_NextPoint;

    private void Start()
    {
        if (playOnStart)
        {
            Play();
        }
    }

    public void Play()
    {
        if (!m_Paused)
        {
            m_Elapsed = 0f;
            m_NextPoint = 0;
        }
        m_Paused = false;
        m_Playing = true;
    }

    public void Pause()
    {
        m_Playing = false;
        m_Paused = true;
    }

    public void Stop()
    {
        m_Playing = false;
        m_Paused = false;
        m_Elapsed = 0f;
        m_NextPoint = 0;
    }

    private void Update()
    {
        int count = transform.childCount;
        if (!m_Playing || animationTarget == null || count == 0)
        {
            return;
        }
        m_Elapsed += Time.deltaTime;
        float along = pathTime > 0f ? m_Elapsed / pathTime * (count - 1) : count - 1;
        if (along >= count - 1)
        {
            along = count - 1;
        }
        int index = (int)along;
        Vector3 from = transform.GetChild(index).position;
        Vector3 to = index + 1 < count ? transform.GetChild(index + 1).position : from;
        // Moves in straight lines between the points, with each span taking an equal share of
        // pathTime, unlike the plug-in, which follows bezier curves between them.
        animationTarget.position = from + (to - from) * (along - index);

        while (m_Playing && m_NextPoint <= index)
        {
            int reached = m_NextPoint++;
            if (AnimationPointReachedWithNumber != null)
            {
                AnimationPointReachedWithNumber(reached);
            }
        }
        if (m_Playing && along >= count - 1)
        {
            m_Playing = false;
            if (AnimationFinished != null)
            {
                AnimationFinished();
            }
        }
    }
}

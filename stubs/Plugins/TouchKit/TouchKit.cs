// Stand-in for TouchKit (prime31's gesture library): the TouchKit object that feeds the screen's touches to the
// recognizers added to it each frame.
using System.Collections.Generic;
using UnityEngine;

public class TouchKit : MonoBehaviour
{
    private static TouchKit s_Instance;

    private List<TKPinchRecognizer> m_Recognizers = new List<TKPinchRecognizer>();

    public static void addGestureRecognizer(TKPinchRecognizer recognizer)
    {
        if (s_Instance == null)
        {
            GameObject go = new GameObject("TouchKit");
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<TouchKit>();
        }
        s_Instance.m_Recognizers.Add(recognizer);
    }

    private void Update()
    {
        Touch[] touches = Input.touches;
        foreach (TKPinchRecognizer recognizer in m_Recognizers)
        {
            recognizer.Update(touches);
        }
    }
}

/*
 * Keeps its object alive across scenes and, when Escape is released, lets the SDK handle the back
 * event if it asks for it, otherwise shows a quit message box.
 */
using UnityEngine;
using FenriVio;

public class AndroidKeyReceiver : MonoBehaviour
{
    public string prompt;

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        prompt = null;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackButtonPressed();
        }
    }

    void BackButtonPressed()
    {
        if (FenriVio.SDK.current.m_needBackEvent)
            FenriVio.SDK.current.OnBackButton();
        else
            MsgBox.Active.SetMsgBox(UpdateGameResources.downloadTextOfKey("Exit"), MsgBox.MsgBoxType.AndroidQuit);
    }
}

/*
 * Wires two NGUI buttons to the shared SoundRecordManager: one toggles recording and one plays
 * back what was captured. Awake adds the manager and a USpeaker to this object, and the added
 * manager's own Awake sets SoundRecordManager.Active.
 */
using UnityEngine;
using MoPhoGames.USpeak.Interface;
using MoPhoGames.USpeak.Core;

public class TestRecord : MonoBehaviour {

    public UIButton m_RecordButton = null;

    public UIButton m_PlayButton = null;

    void Awake()
    {
        gameObject.AddComponent<SoundRecordManager>();
        gameObject.AddComponent<USpeaker>();
        // Assigning with = replaces any earlier click handlers on these buttons.
        UIEventListener.Get(m_RecordButton.gameObject).onClick = RecordBtnClick;
        UIEventListener.Get(m_PlayButton.gameObject).onClick = PlayBtnClick;
    }

    public void RecordBtnClick(GameObject obj)
    {
        SoundRecordManager.Active.m_shouldRecord = !SoundRecordManager.Active.m_shouldRecord;
        // Starting a recording empties the buffer first, so each take starts fresh; stopping keeps
        // the bytes for playback.
        if (SoundRecordManager.Active.m_shouldRecord)
        {
            SoundRecordManager.Active.clearSound();
        }
    }

    /// <summary>
    /// A hold-to-record variant: pressing clears the buffer and records, and releasing stops. Awake
    /// does not attach it to any button.
    /// </summary>
    public void RecordBtnPress(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            SoundRecordManager.Active.m_shouldRecord = true;
            SoundRecordManager.Active.clearSound();
        }
        else
        {
            SoundRecordManager.Active.m_shouldRecord = false;
        }
    }

    public void PlayBtnClick(GameObject obj)
    {
        SoundRecordManager.Active.playSound();
    }
 
}

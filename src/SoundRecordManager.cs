/*
 * Collects encoded voice data from the USpeak speaker on the same object while m_shouldRecord is
 * true, and plays the collected bytes back through that speaker. ShouldSend gates capture,
 * USpeakOnSerializeAudio appends each chunk, playSound feeds the whole buffer back as received
 * audio, and clearSound empties it.
 */
using UnityEngine;
using MoPhoGames.USpeak.Interface;
using System.Collections.Generic;

public class SoundRecordManager : MonoBehaviour, ISpeechDataHandler, IUSpeakTalkController
{

    //---------------- Editor VAD/VAA Stuff -------------------//
    [SerializeField] // Editor Use [For Settings Page]
    [HideInInspector]
    public KeyCode TriggerKey;

    [SerializeField] // Editor Use [For Settings Page]
    [HideInInspector]
    public int ToggleMode = 0;

    //--------------- End Editor VAD/VAA Stuff ----------------//

    private bool val;

    public void OnInspectorGUI()
    {

    }

    public bool m_shouldRecord = false;
    // Use this for initialization
    void Awake()
    {
        // The first instance to wake becomes Active; later ones leave it unchanged.
        if (Active == null)
        {
            Active = this;
        }
    }

    public bool ShouldSend()
    {
        return m_shouldRecord;
    }

    public List<byte> m_sound = new List<byte>();
    public void USpeakOnSerializeAudio(byte[] data)
    {
        // Chunks are appended in arrival order and kept until clearSound, so playback replays them
        // as one continuous buffer.
        m_sound.AddRange(data);
    }

    public void USpeakInitializeSettings(int data)
    {
        USpeaker.Get(this).InitializeSettings(data);
    }

    public void playSound()
    {
        USpeaker.Get(this).ReceiveAudio(m_sound.ToArray());
    }

    public void clearSound()
    {
        m_sound.Clear();
    }

    public static SoundRecordManager Active = null;
}

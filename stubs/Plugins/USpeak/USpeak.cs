// Stand-in for USpeak (MoPhoGames' voice-chat plug-in): the two interfaces a voice script implements and the
// USpeaker component. There is no microphone here: the speaker keeps its settings and the last audio it received.
using UnityEngine;

namespace MoPhoGames.USpeak.Interface
{
    public interface ISpeechDataHandler
    {
        void USpeakOnSerializeAudio(byte[] data);

        void USpeakInitializeSettings(int data);
    }

    public interface IUSpeakTalkController
    {
        void OnInspectorGUI();

        bool ShouldSend();
    }
}

public class USpeaker : MonoBehaviour
{
    private int m_Settings;
    private byte[] m_ReceivedAudio;

    public static USpeaker Get(Object source)
    {
        return ((Component)source).GetComponent<USpeaker>();
    }

    public void InitializeSettings(int settings)
    {
        m_Settings = settings;
    }

    public void ReceiveAudio(byte[] data)
    {
        m_ReceivedAudio = data;
    }
}

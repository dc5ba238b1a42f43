/*
 * Decodes a result code and an optional description text that carries a length prefix. On result 0
 * the text is shown in the guild room and stored as the player's guild notice, but only while the
 * room panel is active. Listed nonzero codes show a label keyed by the code.
 */
using UnityEngine;
using UnityNetwork;
public class XCMjlmGUildDesc : MessageStruct
{
    public short Result;
    public string m_Des;
    public byte m_DesSize;

    public XCMjlmGUildDesc()
    { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint tmp = offset;
        uint size = 0;
        ReadShort(bytes, tmp, ref Result, out size); tmp += size;
        ReadByte(bytes, tmp, ref m_DesSize, out size); tmp += size;
        // A zero length byte means no text follows. m_Des is then not read and keeps whatever it
        // held before, which is null on a fresh instance.
        if (m_DesSize > 0)
        {
            ReadString(bytes, tmp, ref m_Des, out size, m_DesSize); tmp += size;
        }
        Debug.Log("XCMjlmGUildDesc message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {
            TextLabel.Active.getTextLabel("27730");
            if (SocialRoom.Active != null)
            {
                SocialRoom.Active.RefreshNotice(m_Des);
                // This assignment is inside the SocialRoom check, so the stored notice is not
                // updated when that panel is inactive.
                ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_Notice = m_Des;
            if(SocialManger.Active!=null)
                SocialManger.Active.m_ChangeNoticeObj.SetActive(false);
            }
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("27731");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27732");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27733");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27734");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("27735");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27736");
        }
        else if (Result == 9)
        {
            TextLabel.Active.getTextLabel("2000040");
        }
        else if (Result == 11)
        {
            TextLabel.Active.getTextLabel("277311");
        }
    }
    public static MessageStruct Clone()
    {
        return new XCMjlmGUildDesc();
    }
}

/*
 * Handles the server's reply to a mail deletion. Recv parses a result code and the mail ID. On
 * success, Execute removes the mail from the mail panel and from the player's cached mail list,
 * but only while the panel is open. Results 2 and 3 show notices.
 */
using UnityEngine;
using UnityNetwork;

public class XCDeleteMail : MessageStruct
{
    private int result;
    private ulong mailID;

    /// <summary>
    /// The list reference is taken when this message object is constructed, so removals go to
    /// whichever list the player data held at that moment.
    /// </summary>
    private System.Collections.Generic.List<ClientDefine.S_MailData> allMails = ClientDataManager.CurrNewPlayerData.allMails;

    public XCDeleteMail()
    { }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint tUIOffset = offset, tUISize = 0;
        ReadInt(bytes, tUIOffset, ref this.result, out tUISize);
        tUIOffset += tUISize;
        ReadUlong(bytes, tUIOffset, ref this.mailID, out tUISize);
        tUIOffset += tUISize;
        Debug.Log(string.Format("rcvd delete mails msg, result: {0}, mail id: {1}", this.result, this.mailID));
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        this.Recv(bytes, offset);
        if(this.result == 0 && MailPanel.instance != null)
        {
            // A mail ID of 0 returns before either removal, so nothing is deleted.
            if(mailID == 0)
            {
                return;
            }
            MailPanel.instance.deleteMailBehaviour(mailID);
            this.allMails.RemoveAll(md => md.m_nMailID == mailID);
        }
        else if (this.result == 2) {
            TextLabel.Active.getTextLabel("27328");
        }
        else if (this.result == 3) {
            TextLabel.Active.getTextLabel("28246");
        }
    }

    public static MessageStruct Clone()
    {
        return new XCDeleteMail();
    }
}

/*
 * Handles the server's reply to a mail attachment claim. It decodes a result code and a full mail
 * record, and on result 0 replaces the stored copy of that mail with the decoded one and tells the
 * mail panel the mail ID and its new status. Both decoding and the state change run inside Recv;
 * Execute only forwards to it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static ClientDefine;

public class XCGetMailAward : UnityNetwork.MessageStruct
{
    private int result;
    private S_MailData md;
    /// <summary>
    /// Holds the mail list reference taken when this message object is built, so the replacement in
    /// Recv edits that same list.
    /// </summary>
    private List<S_MailData> allMails = ClientDataManager.CurrNewPlayerData.allMails;

    public XCGetMailAward()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint byteOffset = offset;
        uint count = 0;

        // Fields are read in fixed wire order. Each reader returns the bytes it consumed in count,
        // which is added to byteOffset before the next read; missing one advance shifts every
        // later field.
        ReadInt(bytes, byteOffset, ref result, out count);
        byteOffset += count;

        md = new S_MailData();

        ReadUlong(bytes, byteOffset, ref md.m_nMailID, out count);
        byteOffset += count;

        ReadShort(bytes, byteOffset, ref md.m_nStatus, out count);
        byteOffset += count;

        ReadByte(bytes, byteOffset, ref md.m_nTitleSize, out count);
        byteOffset += count;
        ReadString(bytes, byteOffset, ref md.m_szTitle, out count, md.m_nTitleSize);
        byteOffset += count;

        ReadUshort(bytes, byteOffset, ref md.m_nContexSize, out count);
        byteOffset += count;
        ReadString(bytes, byteOffset, ref md.m_szContext, out count, md.m_nContexSize);
        byteOffset += count;
        // The prefix is added after decoding, so the stored body no longer has the length given in
        // m_nContexSize.
        md.m_szContext = "[402D16]" + md.m_szContext;

		// The three text fields use different length prefix widths: one byte for the title, two
		// for the body and four for the sender.
		ReadInt(bytes, byteOffset, ref md.senderSize, out count);
		byteOffset += count;
		ReadString(bytes, byteOffset, ref md.senderContent, out count, md.senderSize);
		byteOffset += count;
		
        // Four award IDs and then four amounts are always read, zero slots included, so index i of
        // both lists describes the same award.
        md.m_nAwardData = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            int tmpID = 0;
            ReadInt(bytes, byteOffset, ref tmpID, out count);
            byteOffset += count;
            md.m_nAwardData.Add(tmpID);
        }

        md.m_nAwardDataNum = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            int tmpNum = 0;
            ReadInt(bytes, byteOffset, ref tmpNum, out count);
            byteOffset += count;
            md.m_nAwardDataNum.Add(tmpNum);
        }

        Global.GetMailItemName(md);

        ReadUint(bytes, byteOffset, ref md.m_nTime, out count);
        byteOffset += count;

        Debug.Log("rcvd mail award msg of id: " + md.m_nMailID + " result: " + result);

        if (result == 0)
        {
            // Mails are matched by ID. When no stored mail matches, the list is left unchanged,
            // but the panel is still notified.
            S_MailData mailToUpdate = allMails.Find((_md)=>_md.m_nMailID == md.m_nMailID);
            if (mailToUpdate != null)
            {
                allMails[allMails.IndexOf(mailToUpdate)] = md;
                mailToUpdate = md;
            }
            MailPanel.instance.attachmentsGot(md.m_nMailID, md.m_nStatus);
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCGetMailAward();
    }
}

/*
 * Handles the server's reply to reading a mail. Recv decodes the full mail record, and on a
 * success code swaps it into the player's mail list by ID and tells an open MailPanel to mark it
 * read and recount unread mail. Any non-zero result is only logged.
 */
using System;
using System.Collections.Generic;
using static ClientDefine;
using UnityEngine;
using UnityNetwork;

public class XCReadMail : MessageStruct
{
    /// <summary>
    /// Only success is compared, so every other result code skips the update.
    /// </summary>
    enum Results : int
    {
        success = 0,
        fail = 1,
    }

    int result;
    S_MailData md;
    /// <summary>
    /// Taken from the current player data when the message object is built, not looked up again in
    /// Recv.
    /// </summary>
    List<S_MailData> allMails = ClientDataManager.CurrNewPlayerData.allMails;

    public XCReadMail()
    {
        ;
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint outsize;

        // Wire order is result, mail ID, status, a byte title length and the title, a ushort
        // content length and the content, an int sender length and the sender, four award IDs,
        // four award counts, then time.
        ReadInt(bytes, pos, ref result, out outsize);
        pos += outsize;

        md = new S_MailData();
        ReadUlong(bytes, pos, ref md.m_nMailID, out outsize);
        pos += outsize;
        ReadShort(bytes, pos, ref md.m_nStatus, out outsize);
        pos += outsize;

        ReadByte(bytes, pos, ref md.m_nTitleSize, out outsize);
        pos += outsize;
        ReadString(bytes, pos, ref md.m_szTitle, out outsize, md.m_nTitleSize);
        pos += outsize;

        ReadUshort(bytes, pos, ref md.m_nContexSize, out outsize);
        pos += outsize;
        ReadString(bytes, pos, ref md.m_szContext, out outsize, md.m_nContexSize);
        pos += outsize;
        // The content is stored with "[402D16]" prepended to whatever the server sent.
        md.m_szContext = "[402D16]" + md.m_szContext;

        ReadInt(bytes, pos, ref md.senderSize, out outsize);
        pos += outsize;
        ReadString(bytes, pos, ref md.senderContent, out outsize, md.senderSize);
        pos += outsize;

        md.m_nAwardData = new List<int>();
        for (int i = 0; i < 4; ++i)
        {
            int _awardData = 0;
            ReadInt(bytes, pos, ref _awardData, out outsize);
            pos += outsize;
            md.m_nAwardData.Add(_awardData);
        }

        md.m_nAwardDataNum = new List<int>();
        for (int i = 0; i < 4; ++i)
        {
            int _awardData2 = 0;
            ReadInt(bytes, pos, ref _awardData2, out outsize);
            pos += outsize;
            md.m_nAwardDataNum.Add(_awardData2);
        }

        // Called on the decoded record once both award lists are filled. It does not move pos, so
        // the time read follows directly.
        Global.GetMailItemName(md);

        ReadUint(bytes, pos, ref md.m_nTime, out outsize);
        pos += outsize;

        Debug.Log("rcvd mail read msg of id: " + md.m_nMailID + " result: " + result);

        if (result == (int)Results.success)
        {
            // Matches on m_nMailID. When no cached mail has that ID, the list is left unchanged,
            // but the panel below is still notified.
            S_MailData curMail = allMails.Find(delegate(S_MailData _md)
            {
                return _md.m_nMailID == md.m_nMailID;
            });
            //update mail data
            if (curMail != null)
            {
                // Replaces the list slot with the new object rather than editing the old one, so
                // code still holding the old S_MailData keeps the old values.
                allMails[allMails.IndexOf(curMail)] = md;
                curMail = md;
            }
            //MailPanel update
            if (MailPanel.instance != null)
            {
                MailPanel.instance.mailRead(md.m_nMailID, md.m_nStatus);
                MailPanel.instance.checkUnreadMail();
            }
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    public static MessageStruct Clone()
    {
        return new XCReadMail();
    }
}

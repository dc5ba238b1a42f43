/*
 * Decodes the full mailbox sent by the server into the player's shared mail list, then refreshes
 * the mail panel and the main city's new-mail icon. Recv reads a count and then that many mail
 * records, field by field. Each string is read with the length read just before it. Execute runs
 * Recv first, and only then notifies the UI and sets BasePanel.msgReceived.
 */
using UnityEngine;
using UnityNetwork;
using System;
using System.Collections.Generic;

public class XCAllMail : MessageStruct
{
    int mailCount;
    /// <summary>
    /// Bound to the shared mail list at construction and mutated in place, so every holder of that
    /// list sees the replacement.
    /// </summary>
    List<ClientDefine.S_MailData> allMails = ClientDataManager.CurrNewPlayerData.allMails;
    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 curIndex = (UInt32)offset;
        UInt32 uProcSize = 0;
        ReadInt(bytes, curIndex, ref mailCount, out uProcSize);
        curIndex += uProcSize;

        Debug.Log("mail count: " + mailCount);

        // Clearing before the loop makes each message a full replacement of the mailbox, and a
        // count of zero leaves it empty.
        allMails.Clear();
        //邮件数量不限
        for (int n = 0; n < mailCount; n++)
        {
            ClientDefine.S_MailData mailData = new ClientDefine.S_MailData();
            mailData = new ClientDefine.S_MailData();
            ReadUlong(bytes, curIndex, ref mailData.m_nMailID, out uProcSize);
            curIndex += uProcSize;

            ReadShort(bytes, curIndex, ref mailData.m_nStatus, out uProcSize);
            curIndex += uProcSize;

            ReadByte(bytes, curIndex, ref mailData.m_nTitleSize, out uProcSize);
            curIndex += uProcSize;
            ReadString(bytes, curIndex, ref mailData.m_szTitle, out uProcSize, mailData.m_nTitleSize);
            curIndex += uProcSize;

            ReadUshort(bytes, curIndex, ref mailData.m_nContexSize, out uProcSize);
            curIndex += uProcSize;
            ReadString(bytes, curIndex, ref mailData.m_szContext, out uProcSize, mailData.m_nContexSize);
            curIndex += uProcSize;

            // The fixed tag is added after reading, so the stored text is longer than
            // m_nContexSize.
            mailData.m_szContext = "[402D16]" + mailData.m_szContext;

            ReadInt(bytes, curIndex, ref mailData.senderSize, out uProcSize);
            curIndex += uProcSize;
            ReadString(bytes, curIndex, ref mailData.senderContent, out uProcSize, mailData.senderSize);
            curIndex += uProcSize;

            mailData.m_nAwardData = new List<int>();
            // Exactly four award item IDs follow, then four matching counts; GetMailItemName runs
            // between the two loops, when only the IDs are filled in.
            for (int i = 0; i < 4; i++)
            {
                int temp = 0;
                ReadInt(bytes, curIndex, ref temp, out uProcSize);
                curIndex += uProcSize;
                mailData.m_nAwardData.Add(temp);
            }
            Global.GetMailItemName(mailData);

            mailData.m_nAwardDataNum = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                int temp = 0 ;
                ReadInt(bytes, curIndex, ref temp, out uProcSize);
                curIndex += uProcSize;
                mailData.m_nAwardDataNum.Add(temp);
            }

            ReadUint(bytes, curIndex, ref mailData.m_nTime, out uProcSize);
            curIndex += uProcSize;

            allMails.Add(mailData);
        }

        Debug.Log("rcvd all mails msg");
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);
        if (MailPanel.instance != null)
        {
            MailPanel.instance.refreshAllMails();
        }
        // Set after every mailbox message, whether or not the mail panel or main city exists.
        BasePanel.msgReceived = true;
        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.checkNewMailIcon();
        }
    }

    public static MessageStruct Clone()
    {
        return new XCAllMail();
    }
}

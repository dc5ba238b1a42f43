/*
 * Decodes a newly delivered mail, stores it at the front of the player's mail list and then
 * refreshes the UI. The record layout matches the mail part of the attachment-claim reply, without
 * its leading result code. Storage happens in Recv, so the mail is kept even when no mail panel or
 * main city is showing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using static ClientDefine;

public class XCMail : UnityNetwork.MessageStruct
{
    private S_MailData rcvdMail;
    /// <summary>
    /// The list reference is taken when this object is created, and Recv inserts into that list.
    /// </summary>
    private List<S_MailData> allMails = ClientDataManager.CurrNewPlayerData.allMails;

    public XCMail()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint byteOffset = offset;
        uint count = 0;

        rcvdMail = new S_MailData();
        
        ReadUlong(bytes, byteOffset, ref rcvdMail.m_nMailID, out count);
        byteOffset += count;

        ReadShort(bytes, byteOffset, ref rcvdMail.m_nStatus, out count);
        byteOffset += count;

        ReadByte(bytes, byteOffset, ref rcvdMail.m_nTitleSize, out count);
        byteOffset += count;
        ReadString(bytes, byteOffset, ref rcvdMail.m_szTitle, out count, rcvdMail.m_nTitleSize);
        byteOffset += count;

        ReadUshort(bytes, byteOffset, ref rcvdMail.m_nContexSize, out count);
        byteOffset += count;
        ReadString(bytes, byteOffset, ref rcvdMail.m_szContext, out count, rcvdMail.m_nContexSize);
        byteOffset += count;
        rcvdMail.m_szContext = "[402D16]" + rcvdMail.m_szContext;

		ReadInt(bytes, byteOffset, ref rcvdMail.senderSize, out count);
		byteOffset += count;
		ReadString(bytes, byteOffset, ref rcvdMail.senderContent, out count, rcvdMail.senderSize);
		byteOffset += count;

        rcvdMail.m_nAwardData = new List<int>();
        // Four award IDs and then four amounts are always read, zero slots included, which keeps
        // both lists aligned by index.
        for (int i = 0; i < 4; i++)
        {
            int tmpID = 0;
            ReadInt(bytes, byteOffset, ref tmpID, out count);
            byteOffset += count;
            rcvdMail.m_nAwardData.Add(tmpID);
        }

        rcvdMail.m_nAwardDataNum = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            int tmpNum = 0;
            ReadInt(bytes, byteOffset, ref tmpNum, out count);
            byteOffset += count;
            rcvdMail.m_nAwardDataNum.Add(tmpNum);
        }

        Global.GetMailItemName(rcvdMail);

        ReadUint(bytes, byteOffset, ref rcvdMail.m_nTime, out count);
        byteOffset += count;

        // Inserting at index 0 keeps the newest mail first.
        allMails.Insert(0, rcvdMail);

        Debug.Log("rcvd mail msg");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        // The mail panel is updated only when it exists and the loaded scene name contains
        // "MainCity". The new-mail icon check below runs separately whenever the main city UI is
        // active.
        if (MailPanel.instance != null && Application.loadedLevelName.Contains("MainCity"))
        {
            MailPanel.instance.addMail(rcvdMail);
            MailPanel.instance.checkUnreadMail();
        }

        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.checkNewMailIcon();
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMail();
    }
}

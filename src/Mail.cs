/*
 * Client-side mail model built from server mail data, plus static helpers that send delete,
 * claim-attachment and read requests. The constructor derives the read and claimed flags from the
 * server status, formats the send time, and keeps only award slots with a nonzero item and count.
 */
using System;
using System.Collections.Generic;
using static ClientDefine;

public class Mail
{
    /// <summary>
    /// Compared by integer value with the status from S_MailData, so member order fixes the codes.
    /// </summary>
    public enum Status
    {
        nil, // 未生成
        canopen, // 未读
        open, // 已读
        hasget, // 已读已领奖励
        delete,
        max
    }

    public enum GetAwardResult
    {
        success,
        failed,
        max
    }

    public enum DeleteResult
    {
        success,
        failed,
        max
    }

    /// <summary>
    /// Tag group used for filtering; neither constructor sets it, so it stays 0.
    /// </summary>
    public int tag;

    public bool isRead;

    public bool attachmentsTaken;
    public bool hasAttachment;

    public ulong mailID;
    public int tableID;
    public short status;
    public uint m_Time;

    /// <summary>
    /// Default texts, kept only by mails made with the parameterless constructor.
    /// </summary>
    public string title = "停机维护补偿奖励";
    public string sender = "系统邮件";
    public string timestamp = "2014-01-31 12:00:00"; //mail received timestamp: "2013-09-29 12:00:00; expire timestamp 2013-09-29 12:00:00
    public string content = "停机维护补偿奖励";
    public List<int[]> attachments = new List<int[]>();

    public Mail(S_MailData md)
    {
        mailID = md.m_nMailID;
        status = md.m_nStatus;
        m_Time = md.m_nTime;

        // Both opened and claimed statuses count as read; only the claimed status marks
        // attachments as taken.
        isRead = (md.m_nStatus == (int)Status.open) || (md.m_nStatus == (int)Status.hasget);
        attachmentsTaken = md.m_nStatus == (int)Status.hasget;

        title = md.m_szTitle;
        content = md.m_szContext;
        sender = md.senderContent;
		DateTime tmpTime = Utility.DateTimeFromUnixTime(md.m_nTime);
        // Month, day and hour are not padded and minutes are padded to two digits, so 9 hours 5
        // minutes prints as "9:05".
        timestamp = tmpTime.Year.ToString() + "/" + tmpTime.Month.ToString() + "/" + tmpTime.Day.ToString() + " "
			  + tmpTime.Hour.ToString() + ":" + tmpTime.Minute.ToString("00");
        // Reads exactly four award slots; a slot is skipped when its item ID or its count is 0.
        for (int i = 0; i < 4; i++)
        {
            if (md.m_nAwardData[i] == 0)
            {
                continue;
            }

            if (md.m_nAwardDataNum[i] == 0)
            {
                continue;
            }

            attachments.Add(new int[] { md.m_nAwardData[i], md.m_nAwardDataNum[i] });
        }
        // True when at least one award slot passed the filter.
        hasAttachment = attachments.Count > 0;
    }

    public Mail()
    {
        // Defaults to the opened status, so such mails are not counted as unread.
        status = (short)Status.open;
    }

    public static void deleteMailWithID(ulong id)
    {
        UnityEngine.Debug.Log("send: delete mail id: " + id);
        // Only sends the request; no local mail state changes here.
        CXDeleteMail packet = new CXDeleteMail();
        packet.m_mailID = id;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    public static void getAttachmentsWithID(ulong id)
    {
        UnityEngine.Debug.Log("send: get award of mail id: " + id);
        CXGetMailAward packet = new CXGetMailAward();
        packet.m_mailID = id;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    public static void readMailWithID(ulong id)
    {
        UnityEngine.Debug.Log("send: read mail of id: " + id);
        CXReadMail packet = new CXReadMail();
        packet.m_mailID = id;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }
}

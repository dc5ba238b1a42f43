/*
 * Replaces the player's list of new-activity notices with the entries in the message. It then
 * shows the main-city new-activity marker when the received count is positive and hides it
 * otherwise. Each entry's name and description arrive as numeric string IDs and are turned into
 * text through Global.GetString as they are read.
 */
using UnityEngine;
using static ClientDefine;

public class XCMjlmActivityNotice:UnityNetwork.MessageStruct
{

    public XCMjlmActivityNotice()
    {
    }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint byteOffset = offset;
        uint count = 0;

        // The count is read straight into stored player data, and the stored list is cleared
        // before the loop below refills it.
        ReadInt(bytes, byteOffset, ref ClientDataManager.CurrNewPlayerData.m_AllNewActivity.m_Num, out count);
        byteOffset += count;
        ClientDataManager.CurrNewPlayerData.m_AllNewActivity.m_SingleNewActivity.Clear();

        // Reading stops at the sent count or at the end of the buffer. The count itself stays as
        // received, so m_Num can exceed the number of stored entries.
        for (int i = 0;i < ClientDataManager.CurrNewPlayerData.m_AllNewActivity.m_Num && byteOffset < bytes.Length;i++ )
        {
            S_NewActivity SingleNewActivity = new S_NewActivity();

            ReadInt(bytes, byteOffset, ref SingleNewActivity.m_ID, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingleNewActivity.m_Name, out count);
            byteOffset += count;
            SingleNewActivity.m_NameStr = Global.GetString(SingleNewActivity.m_Name);

            ReadInt(bytes, byteOffset, ref SingleNewActivity.m_IsNotice, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingleNewActivity.m_DesCribe, out count);
            byteOffset += count;
            SingleNewActivity.m_DesCribeStr = Global.GetString(SingleNewActivity.m_DesCribe);

            ReadInt(bytes, byteOffset, ref SingleNewActivity.m_LvLimit, out count);
            byteOffset += count;

            int IconCount = 0;
            ReadInt(bytes, byteOffset, ref IconCount, out count);
            byteOffset += count;

            // The icon name is prefixed by the four-byte length read just before it.
            ReadString(bytes, byteOffset, ref SingleNewActivity.m_Icon,out count,IconCount);
            byteOffset += count;

            ClientDataManager.CurrNewPlayerData.m_AllNewActivity.m_SingleNewActivity.Add(SingleNewActivity);
        }

        

    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (UIMainCity.Active != null)
        {
            // The marker follows m_Num, not the list size; a count of 0 or below hides it.
            if (ClientDataManager.CurrNewPlayerData.m_AllNewActivity.m_Num > 0)
            {
                UIMainCity.Active.m_NewActivity.SetActive(true);
            }
            else
            {
                UIMainCity.Active.m_NewActivity.SetActive(false);
            }
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmActivityNotice();
    }
}

/*
 * Handles the server's reply to opening an activity. On success it marks the matching activity as
 * open, re-sorts the activity list and, if the activities panel is showing, selects the opened
 * activity there. Failure codes 1 to 3 each show a text label.
 */
using UnityEngine;
using CombatJson;

using UnityNetwork;
using static ClientDefine;
public class XCMjlmOpenActivity : UnityNetwork.MessageStruct
{
    public int Result;
    public int ActivityID;
    public XCMjlmOpenActivity() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint size = 0;
        ReadInt(bytes, pos, ref Result, out size);
        pos += size;

        ReadInt(bytes, pos, ref ActivityID, out size);
        pos += size;
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {
            int num = 0;
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Count; i++)
            {
                if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nTabID == ActivityID)
                {
                    ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nOpenStatus = 1;
                    // Only the first activity with this tab ID is updated, and the list is sorted
                    // only when a match is found.
                    XCMjlmAllActivity.SortActivities();
                    break;
                }
            }
            if (Activities.Active != null)
            {
                Activities.Active.RefreshLeftUI();
                // The index is searched again after the sort because the sort may move the
                // activity. If no tab matches, num stays 0 and the first activity is selected.
                for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Count; i++)
                {
                    if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nTabID == ActivityID)
                    {
                        num = i;
                        break;
                    }
                }
                Activities.Active.m_CurrentActivityIndex = num;
                Activities.Active.UpdateLeftStatus();
            }
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("28461");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27192");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("26993");
        }
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmOpenActivity();
    }

}

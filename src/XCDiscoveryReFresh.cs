/*
 * Applies the server's reply to a discovery refresh; all handling is inside Recv, and Execute only
 * calls it. On success it reads a map ID and finds the cached discovery with that ID. It
 * overwrites that discovery's position and rebuilds its box list from three parallel arrays of box
 * types, statuses and positions, then shows it in the discovery UI. Failure codes lead to user
 * prompts for stamina or diamond shortages. Running out of refreshes offers a VIP prompt or a
 * closing message box.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;
using static ClientDefine;

public class XCDiscoveryReFresh : MessageStruct
{
    public int m_Result;
    /// <summary>
    /// Captured at construction, so the refresh edits the discovery objects in the list the player
    /// data held at that time.
    /// </summary>
    public List<S_Discovery> discoveryList = ClientDataManager.CurrNewPlayerData.m_sDiscoveryList;

    public enum RefreshResult{
        SUCCESS = 0,
        FAILED,
        STARPASS,
        NOT_ENOUGH_STAMINA,
        DIAMOND,
        NOTIMES,
        MAX
    }
    public XCDiscoveryReFresh()
	{
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint uiOffset = offset, uiSize = 0;

        ReadInt(bytes, uiOffset, ref m_Result, out uiSize);
        uiOffset += uiSize;
        if (m_Result == (int)RefreshResult.SUCCESS)
        {
            int mapID = 0;
            ReadInt(bytes, uiOffset, ref mapID, out uiSize);
            uiOffset += uiSize;
            // If no cached discovery has the map ID, the rest of the payload is left unread and
            // nothing changes.
            foreach (var discovery in discoveryList)
            {
                if (discovery.m_ID == mapID)
                {
                    // Reading by ref into the loop variable's field compiles only because
                    // S_Discovery is a class, so the value lands directly in the cached object.
                    ReadShort(bytes, uiOffset, ref discovery.m_surPos, out uiSize);
                    uiOffset += uiSize;
                    discovery.m_boxList.Clear();
                    List<short> types = new List<short>();
                    List<short> statusList = new List<short>();
                    List<short> posList = new List<short>();

                    for (int i = 0; i < ClientDefine.MAX_DISCOVERY_BOX_NUM; ++i)
                    {
                        short temp = 0;
                        ReadShort(bytes, uiOffset, ref temp, out uiSize);
                        uiOffset += uiSize;
                        types.Add(temp);
                    }
                    for (int i = 0; i < ClientDefine.MAX_DISCOVERY_BOX_NUM; ++i)
                    {
                        short temp = 0;
                        ReadShort(bytes, uiOffset, ref temp, out uiSize);
                        uiOffset += uiSize;
                        statusList.Add(temp);
                    }
                    for (int i = 0; i < ClientDefine.MAX_DISCOVERY_BOX_NUM; ++i)
                    {
                        short temp = 0;
                        ReadShort(bytes, uiOffset, ref temp, out uiSize);
                        uiOffset += uiSize;
                        posList.Add(temp);
                    }
                    for (int i = 0; i < ClientDefine.MAX_DISCOVERY_BOX_NUM; ++i)
                    {
                        S_Box box = new S_Box();
                        box.m_type = types[i];
                        box.m_status = statusList[i];
                        box.m_pos = posList[i];

                        // Slots with type 0, position 0 or a negative status are dropped. For
                        // example, type 3, status 0, pos 7 is kept, but type 0 with pos 7 is not.
                        if (box.m_type > 0 && box.m_status >= 0 && box.m_pos > 0)
                        {
                            discovery.m_boxList.Add(box);
                        }
                    }
                    UIDiscovery.Active.ChooseDiscovery(discovery);
                    break;
                }
            }
        }
        else if (m_Result == (int)RefreshResult.NOT_ENOUGH_STAMINA)
        {
            if (TextLabel.Active)
            {
                TextLabel.Active.getTextLabel("NotEnoughStaminaRefresh");
            }
        }
        else if (m_Result == (int)RefreshResult.DIAMOND)
        {
            GoRecharge.Active.RefreshUI();
            if (MsgBox.Active != null)
                MsgBox.Active.CloseOKClick();
        }
        else if(m_Result == (int)RefreshResult.NOTIMES)
        {
            if (UIGlobal.VipRefreshCount(MsgBox.BuyType.DiscoveryRefreshLimit))
            {
                MsgBox.Active.VipShow("27263", MsgBox.MsgBoxType.Vip);
            }
            else
            {
                MsgBox.Active.getMsgBox("1000009", MsgBox.MsgBoxType.CloseUI);
            }

        }
        // Results FAILED and STARPASS reach only this log line.
        Debug.Log("XCDiscoveryRefresh message");
    }
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCDiscoveryReFresh();
	}
}

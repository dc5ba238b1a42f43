/*
 * Reads the one-int result of a material purchase and reacts inside Recv itself. Success refreshes
 * the open combine panel, and codes 1 to 5 show a text notice, with code 4 also opening the VIP
 * panel. Execute only forwards to Recv.
 */
using System;
using UnityEngine;
using UnityNetwork;

public class XCMjlmComposeStuffBuy : MessageStruct
{
    public int Result;

    public XCMjlmComposeStuffBuy() { }

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 curPos = offset;
        UInt32 dataSize = 0;
        ReadInt(bytes, curPos, ref Result, out dataSize);
        curPos += dataSize;
        // The combine panel updates only when it is open. Codes above 6 match no branch and do
        // nothing.
        if (Result == 0) {
            if (Combine.Active != null) {
                Combine.Active.UpdateMainUI();
            }
        } else if (Result == 1) {
            TextLabel.Active.getTextLabel("278630");
        } else if (Result == 2) {
            TextLabel.Active.getTextLabel("26662");
        } else if (Result == 3) {
            TextLabel.Active.getTextLabel("27415");
        } else if (Result == 4) {
            TextLabel.Active.getTextLabel("26993");
            VIPPanel.ShowPanel();
        } else if (Result == 5) {
            TextLabel.Active.getTextLabel("278631");
        } else if (Result == 6) {
            // Code 6 passes the player's stored purchase level and VIP thresholds to
            // Global.LevelAndVip.
            if (!Global.LevelAndVip(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmComposeStuffBuylevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmComposeStuffBuyVip))
                return;
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);
    }

    public static MessageStruct Clone ()
    {
        return new XCMjlmComposeStuffBuy ();
    }
}

/*
 * Handles the reply to changing the team's header role. Recv reads a result code and an object ID
 * and applies the change at once, and Execute only calls Recv. On success it maps the object ID to
 * one of the player's roles, stores that role's table ID as the header, and refreshes the team and
 * main-city views. Any non-zero result shows one failure text.
 */
using UnityEngine;

public class XCMjlmChangeTeamHeader : UnityNetwork.MessageStruct
{
    public int Result;
    public uint m_nObjID;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadInt(bytes, iRecv, ref Result, out addLen);
        iRecv += addLen;

        ReadUint(bytes, iRecv, ref m_nObjID, out addLen);
        iRecv += addLen;

        if (Result == 0)//成功
        {
            // If no role matches the object ID, the handler returns silently, with no header
            // change and no message.
            ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.GetRoleByObjID((int)m_nObjID);
            if (role == null)
            {
                return;
            }
            
            ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            // The value stored is the role's table ID, not the object ID that was received.
            player.m_HeaderTabID = (int)role.m_tableID;
            if (TeamInfo.Active)
            {
                TeamInfo.Active.RefreshUI();
            }
            UIMainCity.Active.UpdateTeamData();

            MainCityScene.Active.RefreshMainActor();

            TextLabel.Active.getTextLabel("27230");

        }
        else//发送命令失败
        {
            TextLabel.Active.getTextLabel("27231");
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }
    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmChangeTeamHeader();
    }
}

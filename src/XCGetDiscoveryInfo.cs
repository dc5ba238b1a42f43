/// <summary>
/// Decodes the discovery state reply and, on success, enters the discovery scene. Recv writes
/// stamina, the current discovery ID and the stamina seconds straight into player data, then
/// rebuilds the shared m_sDiscoveryList. Each discovery gets its ID, a short m_surPos, a box list
/// filtered from three fixed-length blocks of shorts, and cells looked up in DataTables. Execute
/// always decodes first, so player data changes even when the result signals failure. A result of 0
/// with at least one discovery loads DiscoveryScene, a result of 2 shows a limit message, and other
/// values do nothing.
/// </summary>
public class XCGetDiscoveryInfo : UnityNetwork.MessageStruct
{
    public int m_result;
    /// <summary>
    /// The list is bound once when the instance is built, so Clear and Add below act on the
    /// player's own discovery list, not on a copy.
    /// </summary>
    public System.Collections.Generic.List<ClientDefine.S_Discovery> discoveryList = ClientDataManager.CurrNewPlayerData.m_sDiscoveryList;

    public XCGetDiscoveryInfo()
    {
    }

	public override void Recv(byte[] bytes, uint offset)
	{
        uint pos = offset;
        uint readLength;
		int num1 = 0;
		int num2 = 0;

        this.ReadInt(bytes, pos, ref m_result, out readLength);
        pos += readLength;
        this.ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStamina, out readLength); 
        pos += readLength;
        // num1 is the discovery count that sizes the outer loop. It arrives before the current ID
        // and num2, so these three reads must stay in this order.
        this.ReadInt(bytes, pos, ref num1, out readLength);
        pos += readLength;
        this.ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_currDiscoveryID, out readLength);
        pos += readLength;
        this.ReadInt(bytes, pos, ref num2, out readLength);
        pos += readLength; 
		ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStaminaSecond = num2;
		
        this.discoveryList.Clear();
        for (int index = 0; index < num1; ++index)
        {
            ClientDefine.S_Discovery S_Discovery = new ClientDefine.S_Discovery();
            this.ReadInt(bytes, pos, ref S_Discovery.m_ID, out readLength);
            pos += readLength;
            this.ReadShort(bytes, pos, ref S_Discovery.m_surPos, out readLength);
            pos += readLength;
            System.Collections.Generic.List<short> shortList1 = new System.Collections.Generic.List<short>();
            System.Collections.Generic.List<short> shortList2 = new System.Collections.Generic.List<short>();
            System.Collections.Generic.List<short> shortList3 = new System.Collections.Generic.List<short>();
            // Box data arrives as three blocks of MAX_DISCOVERY_BOX_NUM shorts: all types, then
            // all statuses, then all positions. The loop below rejoins them by index.
            for (int counts = 0; counts < ClientDefine.MAX_DISCOVERY_BOX_NUM; counts++)
            {
                short count = 0;
                ReadShort(bytes, pos, ref count, out readLength);
                pos += readLength;
                shortList1.Add(count);
            }
            for (int counts = 0; counts < ClientDefine.MAX_DISCOVERY_BOX_NUM; counts++)
            {
                short count = 0;
                ReadShort(bytes, pos, ref count, out readLength);
                pos += readLength;
                shortList2.Add(count);
            }
            for (int counts = 0; counts < ClientDefine.MAX_DISCOVERY_BOX_NUM; counts++)
            {
                short count = 0;
                ReadShort(bytes, pos, ref count, out readLength);
                pos += readLength;
                shortList3.Add(count);
            }
            for (int index1 = 0; index1 < ClientDefine.MAX_DISCOVERY_BOX_NUM; ++index1)
            {
                ClientDefine.S_Box box = new ClientDefine.S_Box();
                box.m_type = shortList1[index1];
                box.m_status = shortList2[index1];
                box.m_pos = shortList3[index1];
                // A box is kept only if its type and position are positive and its status is not
                // negative. For example, type 2, status 0, pos 5 is kept, while any box with type
                // 0 is dropped.
                if (box.m_type > 0 && box.m_status >= 0 && box.m_pos > 0)
                {
                    S_Discovery.m_boxList.Add(box);
                }
            }
            for (int index1 = 0; index1 < ClientDefine.MAX_DISCOVERY_CELL_NUM; ++index1)
            {
                // Cells are not in the message. Each key is m_ID times 1000 plus index1 plus 1, so
                // discovery 7 looks up keys starting at 7001.
                DiscoveryCellData data = DataTables.GetDiscoveryCellData(S_Discovery.m_ID * 1000 + index1 + 1);
                S_Discovery.m_cellList.Add(data);
            }
            this.discoveryList.Add(S_Discovery);
        }
        UnityEngine.Debug.Log("XCGetDiscoveryInfo message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        this.Recv(bytes, offset);
		if(this.m_result == 0)
		{
			if(this.discoveryList.Count > 0)
			{
                MainCityScene.Active.MarkLastPosition();
				BookMenu.GetInDiscovery = true;
				LoadScene.GotoScene("DiscoveryScene", false);
				TutorialManager.finishStep(1103, false);
			}
		}
        else if (this.m_result == 2)
            TextLabel.Active.getTextLabel("EnterDiscoveryLimited");
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCGetDiscoveryInfo();
    }
}

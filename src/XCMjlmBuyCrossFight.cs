/// <summary>
/// Handles the server's reply to buying extra cross-fight attempts. Recv reads a short result and
/// then three ints straight into the shared m_CrossBaseWinData: fight times, max fight times and
/// buy times. Execute closes any open MsgBox. On result 0 it shows a text label, refreshes the
/// competition panel's available times and sets the main city cross-war red point on.
/// </summary>
public class XCMjlmBuyCrossFight : UnityNetwork.MessageStruct
{
    public short Result;

    public XCMjlmBuyCrossFight()
    {

    }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint ptr = offset;
        uint size = 0;
        ReadShort(bytes, ptr, ref Result, out size);
        ptr += size;
        // These counters are written into the shared data even when Result is nonzero, so a failed
        // reply still overwrites them.
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nFightTimes, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nMaxFightTimes, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nBuyTimes, out size);
        ptr += size;
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (MsgBox.Active != null)
            MsgBox.Active.CloseOKClick();

        if (Result == 0)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28440"));
            if (CrossCompetitionPanel.Instance != null)
            {
                CrossCompetitionPanel.Instance.RefreshAvaliableTimes();
            }
            if (UIMainCity.Active != null)
            {
                ClientDataManager.CurrNewPlayerData.PlayerInfo.m_CrossWarRedPoint = 1;
                UIMainCity.Active.CheckCrossWarRedPoint(true);
            }
        }
        else if(Result == 1)
        {
            // Result 1 shows label 27721; any other nonzero result shows nothing.
            TextLabel.Active.getTextLabel("27721");
        }
    }



    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmBuyCrossFight();
    }
}

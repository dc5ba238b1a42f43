/// <summary>
/// Handles the reply that ends a cross fight. Recv reads a short result and five ints into this
/// message's own fields. On result 0, Execute notifies Arena that the fight result arrived. Results
/// 1 to 6 each show a label, and result 3 also refreshes GoRecharge when it is open.
/// </summary>
public class XCMjlmCrossFightEnd : UnityNetwork.MessageStruct
{
    short m_Result;
    int SelfRanking;
    int FightTimes;
    int MaxFightTimes;
    int CompetMoney;
    int CoolingTime;

    public XCMjlmCrossFightEnd()
    {

    }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint ptr = offset;
        uint size = 0;
        // All six values must be read in this order because each read begins where the previous
        // one ended.
        ReadShort(bytes, ptr, ref m_Result, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref SelfRanking, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref FightTimes, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref MaxFightTimes, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref CompetMoney, out size);
        ptr += size;
        ReadInt(bytes, ptr, ref CoolingTime, out size);
        ptr += size;

    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (m_Result == 0)
        {
            // Recv keeps the ranking, counts, money and cooling time in this object only; this
            // branch copies none of them into CurrNewPlayerData.
            Arena.fightResultReceived();
        }
        else if (m_Result == 1)
        {
            TextLabel.Active.getTextLabel("28461");
            
        }
        else if (m_Result == 2)
        {
            TextLabel.Active.getTextLabel("28474");
        }
        else if (m_Result == 3)
        {
            TextLabel.Active.getTextLabel("270042");
            if (GoRecharge.Active != null)
                GoRecharge.Active.RefreshUI();
        }
        else if (m_Result == 4)
        {
            TextLabel.Active.getTextLabel("28495");
        }
        else if (m_Result == 5)
        {
            TextLabel.Active.getTextLabel("28746");
        }
        else if (m_Result == 6)
        {
            // Any result outside 0 to 6 produces no feedback.
            TextLabel.Active.getTextLabel("28739");
        }
    }



    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCrossFightEnd();
    }
}

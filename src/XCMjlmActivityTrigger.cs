/*
 * Reads the current value for every activity trigger kind into the player's trigger list,
 * replacing the previous values. Exactly E_MJLM_ACTIVITY_TRIGGER_MAX integers are read, one per
 * enum value starting at the NULL entry, so each value's list index equals its enum value.
 */
using UnityEngine;

public class XCMjlmActivityTrigger : UnityNetwork.MessageStruct
{
    /// <summary>
    /// The numeric values here matter beyond naming. The loop bound uses MAX, and list positions
    /// equal the enum values, so inserting or renumbering entries changes which slot each received
    /// value lands in.
    /// </summary>
    enum E_MJLM_ACTIVITY_TRIGGER
    {
        E_MJLM_ACTIVITY_TRIGGER_NULL            =0,          
        E_MJLM_ACTIVITY_TRIGGER_PASS            =1,              //通关           
        E_MJLM_ACTIVITY_TRIGGER_DISCOVERY       =2,              //探索次数     
        E_MJLM_ACTIVITY_TRIGGER_SHOP            =3,              //商店打折
        E_MJLM_ACTIVITY_TRIGGER_PASSTIMES       =4,              //通关次数     
        E_MJLM_ACTIVITY_TRIGGER_PASSTILI        =5,              //使用体力    
        E_MJLM_ACTIVITY_TRIGGER_GUARD           =6,              //守护兽数量  
        E_MJLM_ACTIVITY_TRIGGER_DESTROY         =7,              //活动副本破坏单位数   
        E_MJLM_ACTIVITY_TRIGGER_TREASURE        =8,              //占卜次数    
        E_MJLM_ACTIVITY_TRIGGER_PASSDOUBLE      =9,              //副本双倍   
        E_MJLM_ACTIVITY_TRIGGER_SHOPPRICE       =10,              //购买道具折扣   
        E_MJLM_ACTIVITY_TRIGGER_DISCOVERYBOX    =11,             //探索之后开启宝箱
        E_MJLM_ACTIVITY_TRIGGER_MAX             =12,   
    };
    public XCMjlmActivityTrigger()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        // Clearing first keeps the list at exactly twelve entries after each message instead of
        // growing.
        ClientDataManager.CurrNewPlayerData.m_activityTrigger.m_ActivityTrigger.Clear();
        uint byteOffset = offset;
        uint count = 0;
 
        for (int i=0;i < (int)E_MJLM_ACTIVITY_TRIGGER.E_MJLM_ACTIVITY_TRIGGER_MAX;i++)
        {   
            int iTriggerTime = 0;
            ReadInt(bytes, byteOffset, ref iTriggerTime, out count);
            byteOffset += count;

            ClientDataManager.CurrNewPlayerData.m_activityTrigger.m_ActivityTrigger.Add(iTriggerTime);
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmActivityTrigger();
    }
}

/*
 * Syncs the temple box counters and their countdown timers. Recv reads three pairs of used times
 * and countdown, in the order normal, Xingjiang, Midastouch, and replaces m_TempleBoxInfo with
 * them. Execute then rebuilds the timers in TempleBoxTimerHold, one per box, keyed 1 to 3.
 */
using UnityEngine;
using UnityNetwork;

public  class XCMjlmHeroBoxData : MessageStruct
{
    public XCMjlmHeroBoxData()
    {
    
    }
    
    public override void Recv(byte[] bytes, uint offset)
    {
        uint offset1 = offset;
        uint outsize = 0;
        ClientDefine.TempleBoxData normalTimes = new ClientDefine.TempleBoxData();
        ClientDefine.TempleBoxData XingjiangTimes = new ClientDefine.TempleBoxData();
        ClientDefine.TempleBoxData MidastouchTimes = new ClientDefine.TempleBoxData();

        ReadInt(bytes, offset1, ref normalTimes.usedTimes, out outsize);
        offset1 += outsize;
        ReadInt(bytes, offset1, ref normalTimes.DownTimes, out outsize);
        offset1 += outsize;

        ReadInt(bytes, offset1, ref XingjiangTimes.usedTimes, out outsize);
        offset1 += outsize;
        ReadInt(bytes, offset1, ref XingjiangTimes.DownTimes, out outsize);
        offset1 += outsize;

        ReadInt(bytes, offset1, ref MidastouchTimes.usedTimes, out outsize);
        offset1 += outsize;
        ReadInt(bytes, offset1, ref MidastouchTimes.DownTimes, out outsize);
        offset1 += outsize;

        // Clearing first keeps indices 0 to 2 holding this message's three boxes, which Execute
        // reads by index.
        ClientDataManager.CurrNewPlayerData.m_TempleBoxInfo.Clear();
        ClientDataManager.CurrNewPlayerData.m_TempleBoxInfo.Add(normalTimes);
        ClientDataManager.CurrNewPlayerData.m_TempleBoxInfo.Add(XingjiangTimes);
        ClientDataManager.CurrNewPlayerData.m_TempleBoxInfo.Add(MidastouchTimes);
    }
    
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        // All timers are cleared before any is set.
        TempleBoxTimerHold.Active.ClearAllTimer();
        
        for (int i = 0; i < 3; i++)
        {
            ClientDefine.TempleBoxData data = ClientDataManager.CurrNewPlayerData.m_TempleBoxInfo[i];
            if (data != null)
            {
                // A positive countdown starts a timer keyed by the box's 1-based number, which is
                // also passed to TimerOver; for example, index 1 with 30 gives SetTimer(2, 30, 2,
                // TimerOver).
                if (data.DownTimes > 0)
                    TempleBoxTimerHold.Active.SetTimer(i + 1, data.DownTimes, i+1, TimerOver);
                else
                {
                    // With no countdown left, an existing timer is set to zero and updated;
                    // without one, the box is treated as finished at once.
                    SelfTimer timer = TempleBoxTimerHold.Active.GetTimer(i + 1);
                    if (timer != null)
                    {
                        timer.m_CurTime = 0;
                        TempleBoxTimerHold.Active.UpdateTimer(i + 1, timer);
                    }
                    else
                        TimerOver(i+1);
                }
            }
        }
    }

    /// <summary>
    /// The argument is the box number boxed as object, so the cast to int must match what SetTimer
    /// was given.
    /// </summary>
    void TimerOver(object index)
    {
        if(TempleManager.Active != null)
            TempleManager.Active.RefreshInfo((int)index);

        if (UIMainCity.Active != null)
            UIMainCity.Active.CheckTempleRed();
    }

    public static MessageStruct Clone()
    {
        return new XCMjlmHeroBoxData();
    }
}

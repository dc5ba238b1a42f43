/*
 * Handles the reply to opening a temple box. Recv writes the box index, TodayTimes and
 * NextDiffTime into m_TempleOpenBoxInfo. It then fills two parallel lists of
 * MAX_MJLM_INSTANCE_DROP_NUM entries each, item table IDs first and counts second. On code 0
 * Execute looks up the box row, updates the stored used count and the box's countdown timer, and
 * passes both lists to TempleManager. On any other code it shows a label where one exists and
 * calls AbleClicking on the temple panel.
 */
using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

public class XCMjlmTempleOpenBox : UnityNetwork.MessageStruct
{
    public short Result;

    public XCMjlmTempleOpenBox()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        ReadShort(bytes, initOffset, ref Result, out readlen);
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.BoxIndex, out readlen);
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.TodayTimes, out readlen);
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.NextDiffTime, out readlen);
        initOffset += readlen;
        ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.m_nItemTableID.Clear();
        // Both loops read the full fixed count, so entry i of m_nItemTableID pairs with entry i of
        // m_itemCount.
        for (int i = 0; i < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM; ++i)
        {
            S_ItemTableID Data = new S_ItemTableID();
            ReadInt(bytes, initOffset, ref Data.ItemTableID, out readlen);
            initOffset += readlen;
            ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.m_nItemTableID.Add(Data);
        }
        ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.m_itemCount.Clear();
        for (int i = 0; i < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM; ++i)
        {
            int Data = 0;
            ReadInt(bytes, initOffset, ref Data, out readlen);
            initOffset += readlen;
            ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.m_itemCount.Add(Data);
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (Result == 0)
        {
            int boxIndex = ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.BoxIndex;
			HeroBoxData boxData = DataTables.GetHeroBoxData(boxIndex);
            if (boxData != null)
            {
                // Box indexes start at 1, but m_TempleBoxInfo is zero-based, so box 3 uses element
                // 2.
                int index = boxIndex - 1;
                int oldTimes = ClientDataManager.CurrNewPlayerData.m_TempleBoxInfo[index].DownTimes;
                int cdTimes = ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.NextDiffTime;
                // Only boxes with a free type of 1 take the server's TodayTimes as their used
                // count.
                if (boxData.m_FreeType == 1)
                {
                    ClientDataManager.CurrNewPlayerData.m_TempleBoxInfo[index].usedTimes = ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.TodayTimes;
                }
                // A box with a positive free cycle gets a countdown. An existing timer is reset to
                // the new time; otherwise a new timer starts only when the time is above 0.
                if (boxData.m_FreeCycle > 0)
                {
                    SelfTimer timer = TempleBoxTimerHold.Active.GetTimer(boxIndex);
                    if (timer != null)
                    {
                        timer.m_CurTime = cdTimes;
                        TempleBoxTimerHold.Active.UpdateTimer(boxIndex, timer);
                    }
                    else
                    {
                        if (cdTimes > 0)
                        {
                            // The box index is used both as the timer key and as the argument
                            // later passed to TimerOver.
                            TempleBoxTimerHold.Active.SetTimer(boxIndex, cdTimes, boxIndex, new EventCall(TimerOver));
                        }
                    }
                    if (UIMainCity.Active != null)
                    {
                        UIMainCity.Active.CheckTempleRed();
                    }
                }
                if (TempleManager.Active != null)
                {
                    TempleManager.Active.ReceiveBoxInfo(boxIndex);
                    TempleManager.Active.NextPage(ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.m_nItemTableID, ClientDataManager.CurrNewPlayerData.m_TempleOpenBoxInfo.m_itemCount);
                }
            }
        }
        else
        {
            if (Result == 1)
            {
                // 宝箱不存在
                TextLabel.Active.getTextLabel("28461");
            }
            else if (Result == 2)
            {
                // 不再开放时间，无法使用
                TextLabel.Active.getTextLabel("28529");
            }
            else if (Result == 3)
            {
                // 背包容量不足，无法领取物品
                TextLabel.Active.getTextLabel("28264");
            }
            else if (Result == 4)
            {
                // 宝箱开启失败
                TextLabel.Active.getTextLabel("27308");
            }
            else if (Result == 5)
            {
                // 你没有足够的道具可以开启该宝箱
                TextLabel.Active.getTextLabel("2000039");
            }

            // This runs after every failing code, including codes that have no label.
            if (TempleManager.Active != null)
            {
                TempleManager.Active.AbleClicking();
            }
        }
    }

    /// <summary>
    /// Timer callback: the object argument is the box index given to SetTimer, cast back to int to
    /// refresh that box, after which the main city red mark is checked again.
    /// </summary>
    void TimerOver(object index)
    {
        if (TempleManager.Active != null)
        {
            TempleManager.Active.RefreshInfo((int)index);
        }
        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.CheckTempleRed();
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmTempleOpenBox();
    }
}

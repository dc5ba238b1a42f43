/*
 * Game-server TCP client that turns outgoing MessageStruct objects into bytes through a shared
 * NetStructMsg parser, and turns incoming bytes back into MessageStruct objects chosen by message
 * ID. The constructor builds a fixed-length byte buffer from Launcher.test2 and installs it as the
 * parser's encode and decode data. sendmsg and handle then set that data again around the parser's
 * SerialNo as each message passes, and do_disonnect puts it back to the starting state. Incoming
 * IDs are mapped to factory delegates in m_MsgFac, which stays empty until RegisterMsg is called,
 * so that call must come before traffic is handled.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using UnityEngine;
using UnityNetwork;

public class NetGameTCPClient : NetTCPClient
{
    /// <summary>
    /// Maps a boxed UInt16 message ID to the cloneDelegate that produces the message object for it;
    /// filled only by RegisterMsg and read only by handle.
    /// </summary>
    private Hashtable m_MsgFac;
    /// <summary>
    /// Single parser shared by sending and receiving; its SerialNo is passed as the second argument
    /// whenever the decode data is set at reset, and is captured by sendmsg before each encode.
    /// </summary>
    private NetStructMsg m_parser;
    /// <summary>
    /// Holds NetStructMsg.ED_DATA_LENGTH bytes and is handed to the parser as both encode and
    /// decode data; it is built once here and reused after every disconnect.
    /// </summary>
    private byte[] m_pbuffer;
    public NetGameTCPClient()
        : base()
    {
        m_MsgFac = new Hashtable();
        m_parser = new NetStructMsg();
        m_pbuffer = new byte[NetStructMsg.ED_DATA_LENGTH];
        // The source array is repeated to fill the whole buffer: with a source length of 4 and
        // ED_DATA_LENGTH of 10, indices 0..9 read source elements 0,1,2,3,0,1,2,3,0,1. An empty
        // Launcher.test2 makes psize zero and the modulo throws DivideByZeroException, so it must
        // hold at least one element.
        int psize = Launcher.test2.Length;
        for (int i = 0; i < NetStructMsg.ED_DATA_LENGTH; i++)
        {
            m_pbuffer[i] = Launcher.test2[i % psize];
        }
        // Reset runs before the two setters, so the SerialNo passed to SetDecodePdata is the
        // post-reset value; encode data is set with 0 and decode data with that SerialNo.
        // do_disonnect repeats these same three calls in the same order.
        m_parser.Reset();
        m_parser.SetEncodePdata(m_pbuffer, 0);
        m_parser.SetDecodePdata(m_pbuffer, m_parser.SerialNo);
    }

    /// <summary>
    /// Exposes the parser's current SerialNo, the same value sendmsg captures before encoding each
    /// message.
    /// </summary>
    public byte getMsgindex()
    {
        return m_parser.SerialNo;
    }

    /// <summary>
    /// Returns the parser and its encode and decode data to the state the constructor left them in,
    /// so a later reconnect starts like a new client. The base call comes last, so whatever it
    /// does, including raising an event when triggerevent is true, happens with the parser already
    /// reset.
    /// </summary>
    protected override void do_disonnect(string err,bool triggerevent=true)
    {
        m_parser.Reset();
        m_parser.SetEncodePdata(m_pbuffer, 0);
        m_parser.SetDecodePdata(m_pbuffer, m_parser.SerialNo);
        base.do_disonnect(err, triggerevent);
    }

    /// <summary>
    /// Sends a CXConnectOK through ClientDataManager.SendGamePacket rather than calling sendmsg
    /// directly; SetHeaderData is called on the message before it is handed over.
    /// </summary>
    protected override void heartbeat()
    {
        CXConnectOK heartbeatMsg = new CXConnectOK();
        heartbeatMsg.SetHeaderData();
        ClientDataManager.SendGamePacket(heartbeatMsg);
    }

    /// <summary>
    /// Encodes msg with the shared parser and passes the resulting buffer and size to send. A msg
    /// that is not a MessageStruct reaches Encode as null because of the as-cast. Any exception
    /// from encoding or sending is logged and becomes a false return, so callers see failure only
    /// through the result.
    /// </summary>
    public override bool sendmsg(object msg)
    {
        try
        {
            // The SerialNo captured here, before Encode runs, is the value used to set the encode
            // data again once the message is built, not whatever SerialNo holds after Encode.
            int startindex = m_parser.SerialNo;
            int size;
            var buf = m_parser.Encode(msg as MessageStruct, out size);
            // Runs only after Encode returns; if Encode throws, control goes to the catch block
            // and the encode data is not set again for this message.
            m_parser.SetEncodePdata(m_pbuffer, startindex);
            return send(buf,size);
        }catch(Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }
    /// <summary>
    /// Processes the messages the parser finds in buf starting at offset with count bytes
    /// remaining, and returns the offset just past the last one handled. It returns -1 if the
    /// connection is found closed at the start of any iteration. Each message advances offset by
    /// HEADER_LENGTH plus its body size: starting at 0 with bodies of 20 and 8, the return is
    /// 2*HEADER_LENGTH+28.
    /// </summary>
    protected override int handle(byte[] buf, int offset, int count)
    {
        UInt16 msgId = 0;
        do
        {
            // Checked on every iteration, so a handler that disconnects stops processing of the
            // rest of this buffer, and -1 is returned even when earlier messages were already
            // handled.
            if(!connected)
            { 
                return -1;
            }
            UInt32 datasize;
            int innerOffset;
            // A zero ID from Decode ends the loop with offset left at the first undecoded byte;
            // datasize is the body length used for skipping, and innerOffset is used only to set
            // the decode data.
            msgId = m_parser.Decode(buf, offset, count, out datasize, out innerOffset);
            if (msgId > 0)
            {
                // The decode data is set to innerOffset + 1 before the message object is built or
                // executed. This happens even when the ID has no handler or the handler throws.
                m_parser.SetDecodePdata(m_pbuffer, innerOffset + 1);
                try
                {
                    MessageStruct msg = null;
                    // Keys are boxed UInt16 values, so this lookup matches only because
                    // RegisterMsg casts each ID to UInt16; an ID added as a plain int would box as
                    // a different type and never be found.
                    if(m_MsgFac.ContainsKey(msgId))
                    {
                        msg = (m_MsgFac[msgId] as cloneDelegate)();
                    }
                    // An unknown ID, or a factory that returns null, is logged, and its bytes are
                    // still skipped by the offset advance below, so one unrecognized message does
                    // not stall the rest of the stream.
                    if (null == msg)
                    {
                        // 消息ID不存在
                        Debug.LogError("no handler for msg,msg_id is :" + msgId);
                    }
                    else
                    {
                        // ID and body size are set on the instance before triggerMsg and Execute
                        // so both see them; triggerMsg runs before Execute reads the body.
                        msg.m_Msgid = msgId;
                        msg.m_BodySize = datasize;
                        triggerMsg(msg);
                        // Execute gets the offset of the body, just past the header: with offset
                        // 100 and a header of H bytes, the body starts at 100 + H.
                        msg.Execute(buf, (UInt32)(offset + NetStructMsg.HEADER_LENGTH));
                    }
                }
                catch (Exception e)
                {
                     // Handler exceptions are logged and swallowed, so the loop still advances
                     // past this message and keeps decoding the ones after it.
                     Debug.LogException(e);
                }
                // offset and count move together by the full message length, so offset + count
                // stays equal to the end of the received data for the next Decode call.
                offset += (int)(NetStructMsg.HEADER_LENGTH + datasize);
                count -= (int)(NetStructMsg.HEADER_LENGTH + datasize);
            }
        } while (msgId > 0);
        // Reached only after Decode reports no further message, so the caller gets the position of
        // the first byte not yet consumed.
        return offset;
    }
    /// <summary>
    /// Fills m_MsgFac with every incoming message ID this client can build. Hashtable.Add throws
    /// ArgumentException on a key already present, so calling this method twice throws on the first
    /// entry. Listing any ID twice would also throw, so each ID must appear only once. Entry order
    /// has no effect on lookup.
    /// </summary>
    public void RegisterMsg()
    {
            //登录服务器相关
            m_MsgFac.Add((UInt16)2904, new cloneDelegate(XCLoginServer.Clone));
            m_MsgFac.Add((UInt16)2441, new cloneDelegate(XCRetChar.Clone));
            m_MsgFac.Add((UInt16)2443, new cloneDelegate(XCLogin.Clone));
            m_MsgFac.Add((UInt16)2442, new cloneDelegate(XCCreateChar.Clone));
            m_MsgFac.Add((UInt16)2655, new cloneDelegate(XCCharBaseInfo.Clone));
            m_MsgFac.Add((UInt16)2905, new cloneDelegate(XCEnterGameOK.Clone));
            m_MsgFac.Add((UInt16)2098, new cloneDelegate(XCEnterScene.Clone));
            m_MsgFac.Add((UInt16)2357, new cloneDelegate(XCEnterStage.Clone));
            
            // IDs need not be contiguous or sorted; handle looks them up by exact value, so each
            // only has to equal the ID Decode returns for that message.
            m_MsgFac.Add((UInt16)2658, new cloneDelegate(XCRoleList.Clone));
            m_MsgFac.Add((UInt16)2656, new cloneDelegate(XCMoney.Clone));
            m_MsgFac.Add((UInt16)2657, new cloneDelegate(XCDungeonInfo.Clone));
            m_MsgFac.Add((UInt16)2659, new cloneDelegate(XCItemInfo.Clone));
            m_MsgFac.Add((UInt16)2660, new cloneDelegate(XCEquipInfo.Clone));
            m_MsgFac.Add((UInt16)2662, new cloneDelegate(XCChangeInstanceData.Clone));
            m_MsgFac.Add((UInt16)2663, new cloneDelegate(XCCanInstance.Clone));
            m_MsgFac.Add((UInt16)2669, new cloneDelegate(XCGetAchievementAward.Clone));
            m_MsgFac.Add((UInt16)2670, new cloneDelegate(XCAllAchievement.Clone));
            m_MsgFac.Add((UInt16)2671, new cloneDelegate(XCAchievement.Clone));
            m_MsgFac.Add((UInt16)2666, new cloneDelegate(XCMjlmCompose.Clone));
            m_MsgFac.Add((UInt16)2667, new cloneDelegate(XCMjlmItem.Clone));
            m_MsgFac.Add((UInt16)2668, new cloneDelegate(XCMjlmEquip.Clone));
            m_MsgFac.Add((UInt16)2672, new cloneDelegate(XCMjlmDeleteItem.Clone));
            m_MsgFac.Add((UInt16)2673, new cloneDelegate(XCChangeFormation.Clone));
            m_MsgFac.Add((UInt16)2674, new cloneDelegate(XCAllFormation.Clone));
            m_MsgFac.Add((UInt16)2675, new cloneDelegate(XCCurrIndexFormation.Clone));
            m_MsgFac.Add((UInt16)2613, new cloneDelegate(XCSendChatMsg.Clone));
            m_MsgFac.Add((UInt16)2679, new cloneDelegate(XCMail.Clone));
            m_MsgFac.Add((UInt16)2678, new cloneDelegate(XCAllMail.Clone));
            m_MsgFac.Add((UInt16)2680, new cloneDelegate(XCDeleteMail.Clone));
            m_MsgFac.Add((UInt16)2677, new cloneDelegate(XCGetMailAward.Clone));
            m_MsgFac.Add((UInt16)2681, new cloneDelegate(XCReadMail.Clone));
            m_MsgFac.Add((UInt16)2664, new cloneDelegate(XCRole.Clone));
            m_MsgFac.Add((UInt16)2665, new cloneDelegate(XCRecruitRole.Clone));
            m_MsgFac.Add((UInt16)2725, new cloneDelegate(XCTrainRole.Clone));
            m_MsgFac.Add((UInt16)2676, new cloneDelegate(XCSkillLevelUp.Clone));
            m_MsgFac.Add((UInt16)2687, new cloneDelegate(XCGetTreasure.Clone));
            m_MsgFac.Add((UInt16)2682, new cloneDelegate(XCMjlmAllQuest.Clone));
            m_MsgFac.Add((UInt16)2683, new cloneDelegate(XCMjlmGetQuest.Clone));
            m_MsgFac.Add((UInt16)2684, new cloneDelegate(XCMjlmGetQuestAward.Clone));
            m_MsgFac.Add((UInt16)2688, new cloneDelegate(XCMjlmQuest.Clone));
            m_MsgFac.Add((UInt16)2685, new cloneDelegate(XCStrengthenEquip.Clone));
            m_MsgFac.Add((UInt16)2686, new cloneDelegate(XCWearEquip.Clone));
            m_MsgFac.Add((UInt16)2691, new cloneDelegate(XCArenaRankInfo.Clone));
            m_MsgFac.Add((UInt16)2692, new cloneDelegate(XCArenaRefreshRank.Clone));
            m_MsgFac.Add((UInt16)2693, new cloneDelegate(XCArenaAddRankFightNum.Clone));
            m_MsgFac.Add((UInt16)2694, new cloneDelegate(XCArenaGetRankAward.Clone));
            m_MsgFac.Add((UInt16)2695, new cloneDelegate(XCArenaSetFormation.Clone));
            m_MsgFac.Add((UInt16)2696, new cloneDelegate(XCArenaStartRankFight.Clone));
            m_MsgFac.Add((UInt16)2697, new cloneDelegate(XCArenaRankFightResult.Clone));
            m_MsgFac.Add((UInt16)2705, new cloneDelegate(XCArenaGetRank.Clone));
            m_MsgFac.Add((UInt16)2732, new cloneDelegate(XCMineAllRegionInfo.Clone));
            m_MsgFac.Add((UInt16)2733, new cloneDelegate(XCMineRegionInfo.Clone));
            m_MsgFac.Add((UInt16)2734, new cloneDelegate(XCMineFight.Clone));
            m_MsgFac.Add((UInt16)2735, new cloneDelegate(XCMineFightResult.Clone));
            m_MsgFac.Add((UInt16)2736, new cloneDelegate(XCMineRefreshRegion.Clone));
            m_MsgFac.Add((UInt16)2698, new cloneDelegate(XCMjlmShopInfo.Clone));
            m_MsgFac.Add((UInt16)2699, new cloneDelegate(XCMjlmRefreshShopInfo.Clone));
            m_MsgFac.Add((UInt16)2700, new cloneDelegate(XCMjlmShopBuy.Clone));
            m_MsgFac.Add((UInt16)2701, new cloneDelegate(XCGetDiscoveryInfo.Clone));
            m_MsgFac.Add((UInt16)2702, new cloneDelegate(XCDiscoveryMove.Clone));
            m_MsgFac.Add((UInt16)2703, new cloneDelegate(XCDiscoveryFight.Clone));
            m_MsgFac.Add((UInt16)2704, new cloneDelegate(XCDiscoverySetCur.Clone));
            m_MsgFac.Add((UInt16)2710, new cloneDelegate(XCDiscoveryReFresh.Clone));
            m_MsgFac.Add((UInt16)2706, new cloneDelegate(XCMjlmSaleItem.Clone));
            m_MsgFac.Add((UInt16)2707, new cloneDelegate(XCMjlmResolveItem.Clone));
            m_MsgFac.Add((UInt16)2708, new cloneDelegate(XCMjlmUseItem.Clone));
            m_MsgFac.Add((UInt16)2514, new cloneDelegate(XCGameInfo.Clone));
            m_MsgFac.Add((UInt16)2718, new cloneDelegate(XCMjlmAllActivity.Clone));
            m_MsgFac.Add((UInt16)2719, new cloneDelegate(XCMjlmGetActivityReward.Clone));
            m_MsgFac.Add((UInt16)2720, new cloneDelegate(XCMjlmActivity.Clone));
            m_MsgFac.Add((UInt16)2723, new cloneDelegate(XCMjlmChangeTeamHeader.Clone));
            m_MsgFac.Add((UInt16)2724, new cloneDelegate(XCMjlmChangeTeamName.Clone));
            m_MsgFac.Add((UInt16)2726, new cloneDelegate(XCMjlmBuy.Clone));
            m_MsgFac.Add((UInt16)2727, new cloneDelegate(XCCleanInstance.Clone));
            m_MsgFac.Add((UInt16)2728, new cloneDelegate(XCNotice.Clone));
            m_MsgFac.Add((UInt16)2729, new cloneDelegate(XCMjlmStrengthenRoleAllEquip.Clone));
            m_MsgFac.Add((UInt16)2730, new cloneDelegate(XCMjlmEquipEnchant.Clone));
            m_MsgFac.Add((UInt16)2731, new cloneDelegate(XCMjlmEquipDecompose.Clone));
            m_MsgFac.Add((UInt16)2738, new cloneDelegate(XCMjlmDynamicTime.Clone));
            // 2739 maps to XCConnectOK, the incoming type, while heartbeat sends the separate
            // CXConnectOK type; the two are distinct classes.
            m_MsgFac.Add((UInt16)2739, new cloneDelegate(XCConnectOK.Clone));
            m_MsgFac.Add((UInt16)2740, new cloneDelegate(XCMjlmAllShopInfo.Clone));
            m_MsgFac.Add((UInt16)2737, new cloneDelegate(XCMjlmCodeGift.Clone));
            m_MsgFac.Add((UInt16)2741, new cloneDelegate(XCMjlmAdvanceRole.Clone));
            m_MsgFac.Add((UInt16)2744, new cloneDelegate(XCGetGoodsList.Clone));
            m_MsgFac.Add((UInt16)2745, new cloneDelegate(XCGetOrderID.Clone));
            m_MsgFac.Add((UInt16)2746, new cloneDelegate(XCFirstCharge.Clone));
            m_MsgFac.Add((UInt16)2742, new cloneDelegate(XCGetVipReward.Clone));
            m_MsgFac.Add((UInt16)2743, new cloneDelegate(XCChargeResult.Clone));
            m_MsgFac.Add((UInt16)2749, new cloneDelegate(XCOneTrialInfo.Clone));
            m_MsgFac.Add((UInt16)2748, new cloneDelegate(XCTypeTrialInfo.Clone));
            m_MsgFac.Add((UInt16)2747, new cloneDelegate(XCAllTrialInfo.Clone));
            m_MsgFac.Add((UInt16)2750, new cloneDelegate(XCTrialFight.Clone));
            m_MsgFac.Add((UInt16)2751, new cloneDelegate(XCTrialFightResult.Clone));
            m_MsgFac.Add((UInt16)2752, new cloneDelegate(XCMjlmActivityTrigger.Clone));
            m_MsgFac.Add((UInt16)2753, new cloneDelegate(XCMjlmGemInlay.Clone));
            m_MsgFac.Add((UInt16)2754, new cloneDelegate(XCMjlmGemDismantle.Clone));
            m_MsgFac.Add((UInt16)2755, new cloneDelegate(XCMjlmAllGemCompose.Clone));
            m_MsgFac.Add((UInt16)2756, new cloneDelegate(XCMjlmRankPlayerInfo.Clone));
            m_MsgFac.Add((UInt16)2757, new cloneDelegate(XCMjlmActivityNotice.Clone));
            m_MsgFac.Add((UInt16)2758, new cloneDelegate(XCMjlmAllEquipDecompose.Clone));
            m_MsgFac.Add((UInt16)2759, new cloneDelegate(XCMjlmGuildShopALLItem.Clone));
            m_MsgFac.Add((UInt16)2760, new cloneDelegate(XCMjlmBuyGuildShopItem.Clone));
            m_MsgFac.Add((UInt16)2761, new cloneDelegate(XCMjlmGuildDonateALLItem.Clone));
            m_MsgFac.Add((UInt16)2762, new cloneDelegate(XCMjlmBuyGuildDonateItem.Clone));
            m_MsgFac.Add((UInt16)2765, new cloneDelegate(XCMjlmGuildPlayerInfo.Clone));
            m_MsgFac.Add((UInt16)2766, new cloneDelegate(XCMjlmGuildFight.Clone));
            m_MsgFac.Add((UInt16)2767, new cloneDelegate(XCMjlmGuildFightResult.Clone));
            m_MsgFac.Add((UInt16)2768, new cloneDelegate(XCMjlmGuildFightRefresh.Clone));
            m_MsgFac.Add((UInt16)2769, new cloneDelegate(XCMjlmGuildFightStarRankList.Clone));
            m_MsgFac.Add((UInt16)2770, new cloneDelegate(XCMjlmCreateGuild.Clone));
            m_MsgFac.Add((UInt16)2771, new cloneDelegate(XCMjlmChangeGuildInfo.Clone));
            m_MsgFac.Add((UInt16)2772, new cloneDelegate(XCMjlmGuildBaseInfo.Clone));
            m_MsgFac.Add((UInt16)2773, new cloneDelegate(XCMjlmGUildDesc.Clone));
            m_MsgFac.Add((UInt16)2774, new cloneDelegate(XCMjlmFindGuild.Clone));
            m_MsgFac.Add((UInt16)2775, new cloneDelegate(XCMjlmGetJoinGuilds.Clone));
            m_MsgFac.Add((UInt16)2776, new cloneDelegate(XCMjlmApplyForJoin.Clone));
            m_MsgFac.Add((UInt16)2777, new cloneDelegate(XCMjlmJoinGuildHandle.Clone));
            m_MsgFac.Add((UInt16)2778, new cloneDelegate(XCMjlmExitGuild.Clone));
            m_MsgFac.Add((UInt16)2779, new cloneDelegate(XCMjlmDismissGuild.Clone));
            m_MsgFac.Add((UInt16)2780, new cloneDelegate(XCMJlmApplyJoinList.Clone));
            m_MsgFac.Add((UInt16)2763, new cloneDelegate(XCMjlmGuildSkillInfo.Clone));
            m_MsgFac.Add((UInt16)2764, new cloneDelegate(XCMjlmGuildSkillLevelUp.Clone));
            m_MsgFac.Add((UInt16)2781, new cloneDelegate(XCMjlmGivePresident.Clone));
            m_MsgFac.Add((UInt16)2782, new cloneDelegate(XCMjlmGuildAppointPos.Clone));
            m_MsgFac.Add((UInt16)2783, new cloneDelegate(XCMjlmExpelMember.Clone));
            m_MsgFac.Add((UInt16)2784, new cloneDelegate(XCMjlmGetBountyTask.Clone));
            m_MsgFac.Add((UInt16)2786, new cloneDelegate(XCMjlmOrdGuildFight.Clone));
            m_MsgFac.Add((UInt16)2787, new cloneDelegate(XCMjlmOrdGuildFightResult.Clone));
            m_MsgFac.Add((UInt16)2785, new cloneDelegate(XCMjlmFinishBountyTask.Clone));
            m_MsgFac.Add((UInt16)2791, new cloneDelegate(XCMjlmGuildMsgUpdata.Clone));
            m_MsgFac.Add((UInt16)2690, new cloneDelegate(XCMjlmInstance.Clone));
            m_MsgFac.Add((UInt16)2788, new cloneDelegate(XCMjlmClimbTowerInfo.Clone));
            m_MsgFac.Add((UInt16)2789, new cloneDelegate(XCMjlmClimbTowerFight.Clone));
            m_MsgFac.Add((UInt16)2790, new cloneDelegate(XCMjlmClimbTowerFightResult.Clone));
            m_MsgFac.Add((UInt16)2792, new cloneDelegate(XCMjlmCancelGuildApply.Clone));
            m_MsgFac.Add((UInt16)2793, new cloneDelegate(XCMjlmGuildTaskBegin.Clone));
            m_MsgFac.Add((UInt16)2795, new cloneDelegate(XCMjlmAllEquipEnchant.Clone));
            m_MsgFac.Add((UInt16)2794, new cloneDelegate(XCMjlmEquipRefine.Clone));
            m_MsgFac.Add((UInt16)2796, new cloneDelegate(XCMjlmComposeStuffBuy.Clone));
            m_MsgFac.Add((UInt16)2797, new cloneDelegate(XCMjlmEquipShow.Clone));
            m_MsgFac.Add((UInt16)2798, new cloneDelegate(XCMjlmCDPackageInfo.Clone));
            m_MsgFac.Add((UInt16)2799, new cloneDelegate(XCMjlmCDPackageGet.Clone));
            m_MsgFac.Add((UInt16)2800, new cloneDelegate(XCMjlmTaskNeedDiamond.Clone));
            m_MsgFac.Add((UInt16)2801, new cloneDelegate(XCMjlmGuildDonateList.Clone));
            m_MsgFac.Add((UInt16)2802, new cloneDelegate(XCMjlmGuildLaunchCollection.Clone));
            m_MsgFac.Add((UInt16)2803, new cloneDelegate(XCMjlmGuildDonatedGoods.Clone));
            m_MsgFac.Add((UInt16)2804, new cloneDelegate(XCMjlmGuildDonateInfo.Clone));
            m_MsgFac.Add((UInt16)2805, new cloneDelegate(XCGuildGetRank.Clone));
            m_MsgFac.Add((UInt16)2806, new cloneDelegate(XCRoleGetRank.Clone));
            m_MsgFac.Add((UInt16)2807, new cloneDelegate(XCPlayerGetRankInfo.Clone));
            m_MsgFac.Add((UInt16)2808, new cloneDelegate(XCMjlmTalentAttrLevelUp.Clone));
            m_MsgFac.Add((UInt16)2809, new cloneDelegate(XCMjlmGetExpedition.Clone));
            m_MsgFac.Add((UInt16)2810, new cloneDelegate(XCMjlmUseExpeditionBuff.Clone));
            m_MsgFac.Add((UInt16)2813, new cloneDelegate(XCMjlmExpeditOpenBox.Clone));
            m_MsgFac.Add((UInt16)2811, new cloneDelegate(XCMjlmExpeditionStart.Clone));
            m_MsgFac.Add((UInt16)2812, new cloneDelegate(XCMjlmExpeditionEnd.Clone));
            m_MsgFac.Add((UInt16)2817, new cloneDelegate(XCMjlmEndServerBoss.Clone));
            m_MsgFac.Add((UInt16)2816, new cloneDelegate(XCMjlmStartServerBoss.Clone));
            m_MsgFac.Add((UInt16)2815, new cloneDelegate(XCMjlmBuyServerBoss.Clone));
            m_MsgFac.Add((UInt16)2814, new cloneDelegate(XCMjlmGetServerBoss.Clone));
            m_MsgFac.Add((UInt16)2818, new cloneDelegate(XCMjlmServerBossNotice.Clone));
            m_MsgFac.Add((UInt16)2819, new cloneDelegate(XCMjlmOpenActivity.Clone));
            m_MsgFac.Add((UInt16)2820, new cloneDelegate(XCMjlmTempleOpenBox.Clone));
            m_MsgFac.Add((UInt16)2821, new cloneDelegate(XCMjlmItemDecompose.Clone));
            m_MsgFac.Add((UInt16)2822, new cloneDelegate(XCMjlmRoleDecompose.Clone));
            m_MsgFac.Add((UInt16)2823, new cloneDelegate(XCMjlmHeroBoxData.Clone));
            m_MsgFac.Add((UInt16)2824, new cloneDelegate(XCTrialAutoResult.Clone));
            m_MsgFac.Add((UInt16)2825, new cloneDelegate(XCGetAllCharts.Clone));
            // 2906 lies outside the 26xx–28xx run that most entries use, as do 2904 and 2905
            // above; range has no bearing on lookup, only an exact match does.
            m_MsgFac.Add((UInt16)2906, new cloneDelegate(XCMjlmXorKey.Clone));
            m_MsgFac.Add((UInt16)2826, new cloneDelegate(XCMjlmWebInteraction.Clone));
            m_MsgFac.Add((UInt16)2827, new cloneDelegate(XCMjlmWebInteractionReward.Clone));
            m_MsgFac.Add((UInt16)2828, new cloneDelegate(XCMjlmFindChatPlayer.Clone));
            m_MsgFac.Add((UInt16)2829, new cloneDelegate(XCMjlmAddAddressBook.Clone));
            m_MsgFac.Add((UInt16)2830, new cloneDelegate(XCMjlmGetAddressBook.Clone));
            m_MsgFac.Add((UInt16)2831, new cloneDelegate(XCMjlmRemoveAddressBook.Clone));
            m_MsgFac.Add((UInt16)2832, new cloneDelegate(XCMjlmChatToPlayer.Clone));
            m_MsgFac.Add((UInt16)2833, new cloneDelegate(XCMjlmPrivateChatRecord.Clone));
            m_MsgFac.Add((UInt16)2834, new cloneDelegate(XCBroadcastPrivateChat.Clone));
            m_MsgFac.Add((UInt16)2835, new cloneDelegate(XCMJLMREDPOINTHINT.Clone));
            m_MsgFac.Add((UInt16)2836, new cloneDelegate(XCMJLMGUILDCOMPETDATA.Clone));
            m_MsgFac.Add((UInt16)2837, new cloneDelegate(XCMJLMGUILDCOMPETENROL.Clone));
            m_MsgFac.Add((UInt16)2839, new cloneDelegate(XCMJLMCOMPETCHANGEOPPO.Clone));
            m_MsgFac.Add((UInt16)2838, new cloneDelegate(XCMJLMGUILDCOMPETINSPIRE.Clone));
            m_MsgFac.Add((UInt16)2840, new cloneDelegate(XCMJLMCOMPETFIGHTSTART.Clone));
            m_MsgFac.Add((UInt16)2841, new cloneDelegate(XCMJLMCOMPETFIGHTEND.Clone));
            m_MsgFac.Add((UInt16)2842, new cloneDelegate(XCMJLMCOMPETGUILDRANKING.Clone));
            m_MsgFac.Add((UInt16)2843, new cloneDelegate(XCMJLMCOMPETPLAYERRANKING.Clone));
            m_MsgFac.Add((UInt16)2844, new cloneDelegate(XCMJLMGUILDSCORERANKING.Clone));
            m_MsgFac.Add((UInt16)2845, new cloneDelegate(XCMJLMCOMPETFIGHTLOG.Clone));
            m_MsgFac.Add((UInt16)2846, new cloneDelegate(XCMJLMCOMPETSTATUSCHANGE.Clone));
            m_MsgFac.Add((UInt16)2847, new cloneDelegate(XCMjlmUseItemChoose.Clone));
            //法宝功能
            m_MsgFac.Add((UInt16)2848, new cloneDelegate(XCMjlmArtifactCasting.Clone));
            //转盘功能
            m_MsgFac.Add((UInt16)2858, new cloneDelegate(XCMjlmTurnTable.Clone));
            m_MsgFac.Add((UInt16)2859, new cloneDelegate(XCMjlmTurnTableRecord.Clone));
            m_MsgFac.Add((UInt16)2860, new cloneDelegate(XCMjlmTurnTableLuck.Clone));
            //跨服公会战
            m_MsgFac.Add((UInt16)2849, new cloneDelegate(XCMjlmCrossCompetBaseWin.Clone));
            m_MsgFac.Add((UInt16)2850, new cloneDelegate(XCMjlmCrossCompetMatch.Clone));
            m_MsgFac.Add((UInt16)2851, new cloneDelegate(XCMjlmBuyCrossFight.Clone));
            m_MsgFac.Add((UInt16)2852, new cloneDelegate(XCMjlmCrossFightStart.Clone));
            m_MsgFac.Add((UInt16)2853, new cloneDelegate(XCMjlmCrossFightEnd.Clone));
            m_MsgFac.Add((UInt16)2854, new cloneDelegate(XCMjlmCrossCompetShop.Clone));
            m_MsgFac.Add((UInt16)2855, new cloneDelegate(XCMjlmCrossCompetShopBuy.Clone));
            m_MsgFac.Add((UInt16)2856, new cloneDelegate(XCMjlmCrossCompetBattleRecord.Clone));
            m_MsgFac.Add((UInt16)2857, new cloneDelegate(XCMjlmCrossCompetLeaderboard.Clone));
            //红包模块
            m_MsgFac.Add((UInt16)2861, new cloneDelegate(XCMjlmRedPacket.Clone));
            // Last registration; an ID that Decode returns but that is not listed anywhere in this
            // method ends in the no-handler log inside handle.
            m_MsgFac.Add((UInt16)2862, new cloneDelegate(XCMjlmRedPacketReceive.Clone));
    }
    /// <summary>
    /// Factory signature stored in m_MsgFac. handle invokes it once per decoded message and uses
    /// the returned instance for that message alone, so each registered Clone must take no
    /// arguments and return a MessageStruct.
    /// </summary>
    public delegate MessageStruct cloneDelegate();
}

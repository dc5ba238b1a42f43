/*
 * Handles the reply to buying arena fights. Recv reads an int result code, a short num, and a
 * short that goes straight into the shared Arena.info. Execute calls Recv first and then acts on
 * the result code; values other than 0 to 3 do nothing.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class XCArenaAddRankFightNum : MessageStruct
{
	private int result;
	private short num;

	public XCArenaAddRankFightNum()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		var bodySize = offset;
        {//4
			uint pos = 0;
			ReadInt(bytes, bodySize, ref result, out pos);
			bodySize += pos;
		}
        {//2
			uint pos = 0;
			ReadShort(bytes, bodySize, ref num, out pos);
			bodySize += pos;
		}
        {//2
			uint pos = 0;
			// This is written into Arena.info even when the result is a failure. Arena.info has to
			// be set before this message arrives.
			ReadShort(bytes, bodySize, ref Arena.info.fightsBoughtToday, out pos);
			bodySize += pos;
		}

		Debug.Log(string.Format("rcvd add rank fight num msg, result:{0}, num:{1}", result, num));
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		// On success, num is passed to the arena, a text label is shown, and the OK button of any
		// open MsgBox is enabled again.
		if (result == 0)
		{
			Arena.Instance.challengeCountAdded(num);
			ArenaInfo.addChallengeCountRequest();
			TextLabel.Active.getTextLabel("arena_add_fight_num_success");

			if (MsgBox.Active != null)
			{
				MsgBox.Active.OK.GetComponent<UIButton>().isEnabled = true;
			}
		}
		else if (result == 1)
		{
			TextLabel.Active.getTextLabel("arena_add_fight_num_failed");
		}
		else if (result == 2)
		{
			// Result 2 refreshes the GoRecharge panel, so GoRecharge.Active must exist. It also
			// closes an open MsgBox.
			GoRecharge.Active.RefreshUI();
            if (MsgBox.Active != null)
            {
                MsgBox.Active.CloseOKClick();
            }
		}
		else if (result == 3)
		{
            // For result 3, UIGlobal.VipRefreshCount decides which dialog appears: the VIP dialog
            // or the plain message box. Nothing appears when no MsgBox is active.
            if (MsgBox.Active != null)
            {
                if(UIGlobal.VipRefreshCount(MsgBox.BuyType.BuyPVPLimit))
                {
                    MsgBox.Active.VipShow("27263", MsgBox.MsgBoxType.Vip); 
                }
                else
                {
                    MsgBox.Active.getMsgBox("1000009", MsgBox.MsgBoxType.CloseUI);
             
                }
            }
		}
	}

	/// <summary>
	/// Factory that returns a fresh instance with every field at its default value.
	/// </summary>
	public static MessageStruct Clone()
	{
		return new XCArenaAddRankFightNum();
	}
}

/*
 * Decodes a one-short result for using an expedition buff. Recv itself shows a text label for
 * codes 0 through 7, so decoding already has a visible effect. Execute then, only on code 0, hides
 * the bless panel and tells WarExpedition the buff was used.
 */
using UnityEngine;
using UnityNetwork;
using static ClientDefine;

public class XCMjlmUseExpeditionBuff : MessageStruct
{
public short Result;
public SocialDelegation.SocialDelegateResult m_resultData;

	public XCMjlmUseExpeditionBuff()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		uint currPos = offset;
		uint len = 0;
		
		ReadShort(bytes, currPos, ref Result, out len);
		currPos += len; //据描述偏移量
		
		// Codes outside 0 to 7 show no label here and trigger nothing in Execute.
		if(Result == 0)
		{
			TextLabel.Active.getTextLabel("28479");
		}
		else if(Result == 1)
		{
			TextLabel.Active.getTextLabel("28461");
		}
		else if(Result == 2)
		{
			TextLabel.Active.getTextLabel("28462");
		}
		else if(Result == 3)
		{
			TextLabel.Active.getTextLabel("28463");
		}
		else if(Result == 4)
		{
			TextLabel.Active.getTextLabel("28464");
		}
		else if(Result == 5)
		{
			TextLabel.Active.getTextLabel("28465");
		}
		else if(Result == 6)
		{
			TextLabel.Active.getTextLabel("28466");
		}
		else if(Result == 7)
		{
			TextLabel.Active.getTextLabel("28467");
		}
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if(Result == 0)
		{
			WarExpedition.Active.HideBlessPanel();
			WarExpedition.Active.UseBuffSuccess();
		}
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmUseExpeditionBuff();
	}
}

/*
 * Reply to a mine region refresh: Recv reads result and positionIndex as ints and reacts to
 * failure codes itself, so Execute has nothing left to do after calling it. A success result
 * triggers no action in this handler.
 */
using UnityEngine;
using UnityNetwork;


public class XCMineRefreshRegion : MessageStruct
{
	enum Result
	{
		success,
		fail,
        E_REFRESH_MINEHOLE_RESULT_DIAMOND = 2,
        E_REFRESH_MINEHOLE_RESULT_NOTOPEN = 3,
        E_REFRESH_MINEHOLE_RESULT_OVER = 4,
        E_REFRESH_MINEHOLE_RESULT_TIMES = 5,
        E_REFRESH_MINEHOLE_RESULT_MAX = 6,
	}
	int  				result;
	int					positionIndex;
	public XCMineRefreshRegion()
	{
	}

	public override void  Recv(byte[] bytes, uint offset)
	{
	    uint outsize = offset;
			
		uint readsize = 0;
		
		
		ReadInt(bytes, outsize, ref result, out readsize);
		outsize += readsize;
		
		
		ReadInt(bytes, outsize, ref positionIndex, out readsize);
		outsize += readsize;

        // Code 2 refreshes the GoRecharge UI and closes the active MsgBox when one is open.
        if (result == (int)Result.E_REFRESH_MINEHOLE_RESULT_DIAMOND)
        {
            GoRecharge.Active.RefreshUI();
            if (MsgBox.Active != null)
            {
                MsgBox.Active.CloseOKClick();
            }

        }
		else if (result == (int)Result.E_REFRESH_MINEHOLE_RESULT_NOTOPEN)
		{
		}
		else if (result == (int)Result.E_REFRESH_MINEHOLE_RESULT_OVER)
		{
		}
		else if (result == (int)Result.E_REFRESH_MINEHOLE_RESULT_TIMES)
        {
            // For code 5, a true VipRefreshCount for MineRefreshLimit shows a VIP prompt with text
            // key 27263, otherwise a close-type box with key 1000009; codes 3 and 4 are matched
            // but do nothing.
            if (UIGlobal.VipRefreshCount(MsgBox.BuyType.MineRefreshLimit))
            {
                MsgBox.Active.VipShow("27263", MsgBox.MsgBoxType.Vip);//27263 您当前每日宝藏洗矿次数已达上限，是否洗矿？
            }
            else
            {
                //1000009,没有足够的次数
                MsgBox.Active.getMsgBox("1000009", MsgBox.MsgBoxType.CloseUI);
            }
        }
	}

	public override void  Execute(byte[] bytes, uint offset)
	{
        Recv(bytes, offset);
    }

    public static MessageStruct Clone()
	{

        return new XCMineRefreshRegion();
	}

	
}

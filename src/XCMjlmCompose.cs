/*
 * Handles the server's reply to a compose request. It reads a result code and two 64-bit ids, then
 * uses that code to drive the forge animation, the combine panel and a text notice. Execute must
 * run Recv first so that Result is filled before it branches. Clone returns a fresh instance for
 * each message.
 */
using System;
using UnityEngine;
using UnityNetwork;

public class XCMjlmCompose : MessageStruct
{
    public int Result;
    public UInt64 ComposeID;
    public UInt64 ItemID;

    public XCMjlmCompose() { }

    /// <summary>
    /// Fields are read in wire order. Each read reports its byte width in dataSize, which advances
    /// curPos, so reordering these reads would shift every later field.
    /// </summary>
    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 curPos = offset;
        UInt32 dataSize = 0;
        ReadInt(bytes, curPos, ref Result, out dataSize);
        curPos += dataSize;
        ReadUlong(bytes, curPos, ref ComposeID, out dataSize);
        curPos += dataSize;
        ReadUlong(bytes, curPos, ref ItemID, out dataSize);
        curPos += dataSize;
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);
        // Codes outside 0 to 3 match no branch and give no feedback.
        if (Result == 0) {
            Debug.Log("E_CHANGEINSTANCE_RESULT_SUCCESS");
            StoveShift.instance.didForgeItem();
            // Combine.Active is null when the combine panel is not open. In that case only the
            // panel refresh is skipped; the forge and text calls still run.
            if (Combine.Active != null) {
                Combine.Active.Exchange.gameObject.SetActive(false);
                Combine.Active.IsCombine = true;
                Combine.Active.UpdateMainUI();
                Combine.Active.RefreshMaterialNum();
                Combine.Active.ShowRedPoint();
                // Enabling the TweenPosition and calling ResetToBeginning puts the Exchange
                // animation back at its start after it was hidden above.
                Combine.Active.Exchange.GetComponent<TweenPosition>().enabled = true;
                Combine.Active.Exchange.ResetToBeginning();
            }
            TextLabel.Active.getTextLabel("26660");
        } else if (Result == 1) {
            Debug.Log("E_CHANGEINSTANCE_RESULT_FAILED");
            StoveShift.instance.failedForgeItem();
            TextLabel.Active.getTextLabel("26661");
        } else if (Result == 2) {
            Debug.Log("E_MJLMCOMPOSE_RESULT_CAILIAO");
            StoveShift.instance.failedForgeItem();
            TextLabel.Active.getTextLabel("26662");
        } else if (Result == 3) {
            Debug.Log("E_MJLMCOMPOSE_RESULT_GOLD");
            StoveShift.instance.failedForgeItem();
            TextLabel.Active.getTextLabel("26663");
        }
    }

    public static MessageStruct Clone ()
    {
        return new XCMjlmCompose ();
    }
}

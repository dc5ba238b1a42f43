/*
 * Handles the reply to a bulk gem compose. Result 0 closes the message box and refreshes the bag
 * and gem views. Results 1 and 2 show error strings 28225 and 28226, and result 2 also closes an
 * open message box.
 */
using UnityEngine;
using static ClientDefine;

public class XCMjlmAllGemCompose : UnityNetwork.MessageStruct
{
    public int Result;
    public XCMjlmAllGemCompose() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint uiOffSet = offset;
        uint MoveStep = 0;
        ReadInt(bytes, uiOffSet, ref Result, out MoveStep);
        uiOffSet += MoveStep;
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        this.Recv(bytes, offset);

        if (Result == 0)
        {
            MsgBox.Active.CloseOKClick();

            if (Bag.Active != null)
            {
                // The bag is refreshed with its current filter so that the view keeps the same
                // category.
                Bag.Active.UpdateFilter(Bag.Active.m_currFilter);
            }

            if (EquipP.Active != null)
            {
                EquipP.Active.RefreshBaoShiUI();
            }
        }
        else if (Result == 1)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28225"));
        }
        else if (Result == 2)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28226"));

            if (MsgBox.Active != null) 
	        { 
                MsgBox.Active.CloseOKClick();
	        }
        }
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmAllGemCompose();
    }
}

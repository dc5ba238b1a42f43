/*
 * Handles the reply to a shop refresh request; all of the handling is done in Recv, and Execute
 * only forwards to it. On success it sets b_CanReduceTime and plays the secret shop's tween for
 * shop types 0 and 1. On failure it shows a message chosen by the result code.
 */
using UnityEngine;
using CombatJson;

using UnityNetwork;
using static ClientDefine;
public class XCMjlmRefreshShopInfo : UnityNetwork.MessageStruct
{
    public int Result;
    public int ShopType;
    public XCMjlmRefreshShopInfo() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint size = 0;
        ReadInt(bytes, pos, ref Result, out size);
        pos += size;

        ReadInt(bytes, pos, ref ShopType, out size);
        pos += size;
        if (Result == 0)
        {
            switch (ShopType)
            {
                case 0:
                    SecretShop.Active.b_CanReduceTime = true;
                    SecretShop.Active.PlayMiddleToBottomTweenPosition();
                    break;
                case 1:
                    SecretShop.Active.b_CanReduceTime = true;
                    SecretShop.Active.PlayMiddleToBottomTweenPosition();
                    break;
                default:
                    break;
            }

            // The success label is shown for every shop type, including types the switch ignores.
            TextLabel.Active.getTextLabel("26990");
        }
        else
        {
            if (Result == 1)
            {
                TextLabel.Active.getTextLabel("26991");
            }
            else if (Result == 2)
            {
                TextLabel.Active.getTextLabel("26992");
            }
            else if (Result == 3)
            {
                TextLabel.Active.getTextLabel("26993");
            }
            else if (Result == 4)
            {
                // Result 4 shows the VIP prompt when UIGlobal.VipRefreshCount allows it and a
                // close-type message box otherwise. Result 5 always shows the VIP prompt.
                if (UIGlobal.VipRefreshCount(MsgBox.BuyType.ShopRefreshLimit))
                {
                    MsgBox.Active.VipShow("27263", MsgBox.MsgBoxType.Vip);
                }
                else
                {
                    MsgBox.Active.getMsgBox("1000009", MsgBox.MsgBoxType.CloseUI);
                }
            }
            else if (Result == 5)
            {
                MsgBox.Active.VipShow("27263", MsgBox.MsgBoxType.Vip);
            }
            // Every non-zero result re-enables the refresh collider if the shop panel is open,
            // including codes that show no message.
            if (SecretShop.Active != null)
            {
                SecretShop.Active.EnableRefreshCollider();
            }
        }
    }
    public override void Execute(byte[] bytes, uint offset)
    {

        Recv(bytes, offset);

    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmRefreshShopInfo();
    }

}

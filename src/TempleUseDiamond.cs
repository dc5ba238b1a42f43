/*
 * Diamond cost path for a box. It takes a price multiplier from the player's activity triggers,
 * applies it to the handle's diamond cost, and shows the price on the box UI in white when the
 * player's diamonds cover it or in red when they do not; a handle with no diamond cost shows
 * nothing.
 */
using UnityEngine;

// 宝箱使用钻石打开方法
public class TempleUseDiamond : TempleOpenBoxMethod
{
	public override void OpenBox(TempleHandle th)
	{
        float CutPriceDisc = 0;
        bool bCut = false;
        float price = 0;

        // Scans activities up to m_nActivityNum, capped at MJLM_PLAYER_ACTIVITY_MAXNUM, and keeps
        // the first trigger of type 13; the inner break leaves the trigger loop and the bCut check
        // leaves the activity loop.
        for (int n = 0; n < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum && n < ClientDefine.MJLM_PLAYER_ACTIVITY_MAXNUM; n++)
        {
            var activity = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[n];
            if (activity.m_aTriggerData != null)
            {
                if (activity.m_aTriggerData.Count > 0)
                {
                    for (int i = 0; i < activity.m_aTriggerData.Count; i++ )
                    {
                        if (activity.m_aTriggerData[i].m_nTriggerType == 13)
                        {
                            CutPriceDisc = activity.m_aTriggerData[i].m_fTriggerValue1;
                            bCut = true;
                            break;
                        }
                    }

                    if (bCut)
                    {
                        break;
                    }
                }
            }
        }

        // 需要消耗钻石
        if (th.NeedDiamond > 0)
        {
            price = th.NeedDiamond;
            if (bCut)
            {
                // The trigger's first value multiplies the cost: NeedDiamond 100 with value 0.8
                // gives a price of 80, which is then compared with the player's diamonds.
                price *= CutPriceDisc;
            }

            // 如果钻石足够
            if (ClientDataManager.CurrNewPlayerData.m_sPlayer.m_Diamond >= price)
            {
                if (m_UIComponent != null)
                {
                    m_UIComponent.BoxType = 1;
                    // The diamond display uses BoxType 1 and item id 0, with the multiplied price
                    // as the amount.
                    m_UIComponent.ShowItemNum(0, price, Color.white, false, m_UIComponent.BoxID);
                }
            }
            else
            {
                if (m_UIComponent != null)
                {
                    m_UIComponent.BoxType = 1;
                    m_UIComponent.ShowItemNum(0, price, Color.red, false, m_UIComponent.BoxID);
                }
            }
        }
	}
}

/*
 * Item cost path for a box. When the handle names an item with a positive count, the box UI shows
 * that requirement in white if the player holds enough. Otherwise the handle is switched to the
 * Diamond state and opened again when it has a diamond cost, or the requirement is shown in red
 * when it has none.
 */
using UnityEngine;

// 宝箱使用道具打开方法
public class TempleUseItem : TempleOpenBoxMethod
{
	public override void OpenBox(TempleHandle th)
	{
        // 需要道具
        if (isNeedItem(th))
        {
            // 道具数量足够
            if (isEnough(th))
            {
                if (m_UIComponent != null)
                {
                    m_UIComponent.BoxType = 2;
                    m_UIComponent.ShowItemNum(th.NeedItemID, th.NeedItemNum, Color.white, false, m_UIComponent.BoxID);
                }

            }
            // 道具数量不足
            else
            {
                if (th.NeedDiamond > 0)
                {
                    th.SetState(OpenBoxState.Diamond);
                    th.OpenBox();
                }
                else
                {
                    if (m_UIComponent != null)
                    {
                        m_UIComponent.BoxType = 2;
                        m_UIComponent.ShowItemNum(th.NeedItemID, th.NeedItemNum, Color.red, false, m_UIComponent.BoxID);
                    }
                }
            }
        }
        // 不需要道具 直接消耗钻石
        else
        {
            // With no item requirement and no diamond cost, nothing is shown.
            if (th.NeedDiamond > 0)
            {
                th.SetState(OpenBoxState.Diamond);
                th.OpenBox();
            }
        }
	}

    // 宝箱是否需要道具
    private bool isNeedItem(TempleHandle th)
    {
        // Both the id and the count must be positive; id 5 with count 0 counts as no item
        // requirement.
        if (th.NeedItemID > 0 && th.NeedItemNum > 0)
        {
            return true;
        }

        return false;
    }

    // 道具是否足够
    private bool isEnough(TempleHandle th)
    {
        int itemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(th.NeedItemID);

        // Holding exactly the required count is enough: 3 held against 3 needed returns true.
        if (itemNum >= th.NeedItemNum)
        {
            return true;
        }

        return false;
    }
 }

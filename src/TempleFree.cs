/*
 * Decides whether a box opens for free. With a positive free cycle and an expired time, free type
 * 1 under its maximum uses, or free type 2, sets BoxType to 0 and shows the free state. Every
 * other case, except a missing UI component, switches the handle to Item and runs OpenBox again.
 */
using UnityEngine;

public class TempleFree : TempleOpenBoxMethod
{
	public override void OpenBox (TempleHandle th)
	{
		//免费处理
		if( th.FreeCycle > 0 )
		{
			if(th.Time <= 0f)
			{
				if(m_UIComponent != null)
				{
					// BoxID is 1-based, so box 1 reads its used count from m_TempleBoxInfo[0].
					int index = m_UIComponent.BoxID - 1;
					if(th.FreeType == 1 && th.MaxCount > ClientDataManager.CurrNewPlayerData.m_TempleBoxInfo[index].usedTimes)
					{
						m_UIComponent.BoxType = 0;
						m_UIComponent.ShowItemNum(0 , 0 , Color.white , true,m_UIComponent.BoxID);
					}
					else if(th.FreeType == 2)
					{
						m_UIComponent.BoxType = 0;
						m_UIComponent.ShowItemNum(0 , 0 , Color.white , true,m_UIComponent.BoxID);
					}
					else
					{
						th.SetState(OpenBoxState.Item);
						th.OpenBox();
					}
				}
			}
			else
			{
				th.SetState(OpenBoxState.Item);
				th.OpenBox();
			}
		}
		else
		{
			th.SetState(OpenBoxState.Item);
			th.OpenBox();
		}
	}
}

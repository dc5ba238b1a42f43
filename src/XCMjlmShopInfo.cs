/*
 * Stores a freshly received shop listing and drives the shop UI from it. Recv reads the shop type,
 * the refresh count and the free-refresh flag, then a fixed number of item records of nine ints
 * each into a new S_ShopInfo. That record replaces the cached entry for the shop type. Recv then
 * saves the free-refresh flag in PlayerPrefs for the top icon, plays the secret shop animation
 * that matches the pending navigation flags, and opens a shop panel when no free refresh is
 * offered. Execute parses first and then reloads the hero table data.
 */
using UnityEngine;

using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// XCMjlmShopInfo. 对话包
/// </summary>
public class XCMjlmShopInfo : UnityNetwork.MessageStruct
{	
	public int m_RefreshNum;
	public int m_ShopType;
	
	/// <summary>
	/// 构造函数
	/// </summary>
	public XCMjlmShopInfo()
	{
	}	

	/// <summary>
	/// 接收并解析消息
	/// </summary>
	public override void Recv(byte[] bytes, uint offset)
	{
		uint currentOffset = offset;
		uint size = 0;
		
		ReadInt(bytes, currentOffset, ref m_ShopType, out size);
		currentOffset += size;			
			
		ClientDefine.S_ShopInfo sShopInfo = new ClientDefine.S_ShopInfo();
		
		sShopInfo.m_ShopType = m_ShopType;
		
		//刷新次数
		ReadInt(bytes, currentOffset, ref sShopInfo.m_RefreshNum, out size);
		currentOffset += size;
		//是否免费
		ReadInt (bytes, currentOffset, ref sShopInfo.m_RefreshFree, out size);
		currentOffset += size;		
			
		for(int i = 0; i < ClientDefine.MAX_MJLM_SHOP_ITEM_NUM; i ++)
		{			
			// If the new S_ShopInfo's list already holds the maximum number of items, its entries
			// are filled in place; otherwise a new item is appended on each pass. Either way the
			// same nine ints are read, so the offset advances identically.
			if(sShopInfo.m_ShopItem.Count >= ClientDefine.MAX_MJLM_SHOP_ITEM_NUM)
			{
				//商品ID
				ReadInt(bytes, currentOffset, ref sShopInfo.m_ShopItem[i].m_nItemTableID, out size);
				currentOffset += size;
				//购买类型
				ReadInt(bytes, currentOffset, ref sShopInfo.m_ShopItem[i].m_nBuyType, out size);
				currentOffset += size;
				//物品ID
				ReadInt(bytes, currentOffset, ref sShopInfo.m_ShopItem[i].m_nItemID, out size);
				currentOffset += size;
				//个数
				ReadInt(bytes, currentOffset, ref sShopInfo.m_ShopItem[i].m_nNum, out size);
				currentOffset += size;		
				//商业类型
				ReadInt (bytes, currentOffset, ref sShopInfo.m_ShopItem[i].m_nShopType, out size);
				currentOffset += size;
				//消耗类型
				ReadInt (bytes, currentOffset, ref sShopInfo.m_ShopItem[i].m_nMoneyType, out size);
				currentOffset += size;				
				//折扣
				ReadInt (bytes, currentOffset, ref sShopInfo.m_ShopItem[i].m_nPriceCut, out size);
				currentOffset += size;
				//价格
				ReadInt (bytes, currentOffset, ref sShopInfo.m_ShopItem[i].m_nPrice, out size);
				currentOffset += size;	
				//VIP限制
                ReadInt(bytes, currentOffset, ref sShopInfo.m_ShopItem[i].m_nVipLimit, out size);
				currentOffset += size;
			}
			else
			{
                ClientDefine.S_MjlmShopItem sMjlmShopItem = new ClientDefine.S_MjlmShopItem();
				ReadInt(bytes, currentOffset, ref sMjlmShopItem.m_nItemTableID, out size);
				currentOffset += size;
				ReadInt(bytes, currentOffset, ref sMjlmShopItem.m_nBuyType, out size);
				currentOffset += size;
				ReadInt(bytes, currentOffset, ref sMjlmShopItem.m_nItemID, out size);
				currentOffset += size;
				ReadInt(bytes, currentOffset, ref sMjlmShopItem.m_nNum, out size);
				currentOffset += size;
				ReadInt (bytes, currentOffset, ref sMjlmShopItem.m_nShopType, out size);
				currentOffset += size;
				ReadInt (bytes, currentOffset, ref sMjlmShopItem.m_nMoneyType, out size);
				currentOffset += size;
				ReadInt (bytes, currentOffset, ref sMjlmShopItem.m_nPriceCut, out size);
				currentOffset += size;
				ReadInt (bytes, currentOffset, ref sMjlmShopItem.m_nPrice, out size);
				currentOffset += size;
                ReadInt(bytes, currentOffset, ref sMjlmShopItem.m_nVipLimit, out size);
				currentOffset += size;
				sShopInfo.m_ShopItem.Add (sMjlmShopItem);
			}
		}
		
		// This replaces the cached record instead of merging into it, so the previous record for
		// this shop type, including any purchase marks on its items, is discarded.
		ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType] = sShopInfo;
		
		//判断免费刷新状态是否显示图标
		//PlayerPrefs用于保存是否查看过该界面免费刷新信息
		if(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_RefreshFree == 1) 
		{
			//保存数据，刷新后播放动画前保存为1、其他判断只能是1状态再保存为其他
			PlayerPrefs.SetInt("ShopTopIcon" , ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_RefreshFree);
			//开启切换Shop提示功能
			TopIconScaleGoods.IsShowingAnimate = true;
			//刷新重计算
			TopIconScaleGoods.recalculateTopIcon();
		}
		else if(PlayerPrefs.HasKey("ShopTopIcon"))
		{
			//如果ShopTopIcon存在，则判断是否查看过该界面提示状态，不是才保存
			if(PlayerPrefs.GetInt("ShopTopIcon") != 1)
			{
				// A stored 1 is kept until the next free-refresh reply. For example, a stored 1
				// with an incoming 0 stays 1, while a stored 0 with an incoming 0 is rewritten as
				// 0.
				PlayerPrefs.SetInt("ShopTopIcon" , ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_RefreshFree);
			}
		}
		else
		{
			// When no key exists yet, the flag is saved as received so that later replies have a
			// stored value to compare against.
			PlayerPrefs.SetInt("ShopTopIcon" , ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_RefreshFree);
		}
		
		//刷新界面
		if (SecretShop.Active != null)
		{
			//隐藏主界面
			if(UIMainCity.Active != null)
			{
				UIMainCity.Active.HideButtonList();
			}
			//判断是首次打开还是刷新数据
			//首次打开
			if(SecretShop.Active.b_firstEnterUI == true)
			{
				//播放从上到中移动
				SecretShop.Active.PlayTopToMiddleTweenPosition();		
				//刷新数据
				SecretShop.Active.RefreshUI();
			}
			//判断是向上刷新还是向下
			else if(SecretShop.Active.b_AddShowItemsPre == true)
			{
				// Each navigation flag is cleared as its animation starts, and the matching
				// countdown permission is switched on.
				SecretShop.Active.b_AddShowItemsPre = false;
				SecretShop.Active.m_bCanReduceTimeLeft = true;
				//播放从中到左滑出缩小消失
				SecretShop.Active.PlayLeftToHide();
			}
			//向下刷新
			else if(SecretShop.Active.b_AddShowItemsNext == true)
			{
				SecretShop.Active.b_AddShowItemsNext = false;
				SecretShop.Active.m_bCanReduceTimeRight = true;
				//播放从中到右滑出缩小消失
				SecretShop.Active.PlayRightToHide();
			}
			else
			{
				// When neither the first-entry flag nor a navigation flag is set, the shop slides
				// down out of view.
				SecretShop.Active.b_CanReduceTime = true;
				//播放从中到下向下移动隐藏
				SecretShop.Active.PlayMiddleToBottomTweenPosition();
			}
		}
		
		//取消引导
		if(sShopInfo.m_RefreshFree == 0)
		{
			// This runs whether or not the secret shop panel is open.
			UIPanelManager.Active.OpenPanel((int)InterfaceMgr.DOWN_GOLDSEC_SHOP, true, false);
		}
		
		Debug.Log("ShopInfo Successful"); 
	}	
	/// <summary>
	/// 执行
	/// </summary>
	public override void Execute (byte[] bytes, uint offset)
	{
		// Parsing, caching and all the UI updates happen inside Recv, before the hero table
		// reload.
		this.Recv (bytes, offset);
		
		//武将表格后台数据
		DataTables.BagHeroData();
	}

	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMjlmShopInfo();
	}
}

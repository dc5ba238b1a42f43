/*
 * Handles the reply to a shop purchase. Recv reads five ints (result, shop type, item table id,
 * slot index and item id) and acts on them directly; Execute only delegates to it. On success it
 * looks up the bought slot in the cached shop data by shop type and index, grants the item with
 * that slot's amount, and refreshes the recruit and gem prompts. On failure it maps the result
 * code to a prompt, and result 5 picks its message by the slot's currency type.
 */
using UnityEngine;

using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
///  商店购买
/// </summary>
public class XCMjlmShopBuy : UnityNetwork.MessageStruct
{	
	// result of message processing
	public int Result;
	
	public int ShopType;
	
	public int ItemTableID;
	
	/// <summary>
	/// Used as an index into the shop's item list rather than as a quantity; the granted amount
	/// comes from the slot's m_nNum.
	/// </summary>
	public int Num;
	
	public int ItemID;
	/// <summary>
	/// 构造函数
	/// </summary>
	public XCMjlmShopBuy()
	{
	}	
	/// <summary>
	/// 接收并解析消息
	/// </summary>
	public override void Recv(byte[] bytes, uint offset)
	{
		uint currentOffset = offset;
		uint loginSize = 0;
		
		ReadInt(bytes, currentOffset, ref Result, out loginSize);
		currentOffset += loginSize;
		ReadInt(bytes, currentOffset, ref ShopType, out loginSize);
		currentOffset += loginSize;	
		ReadInt(bytes, currentOffset, ref ItemTableID, out loginSize);
		currentOffset += loginSize;
		ReadInt(bytes, currentOffset, ref Num, out loginSize);
		currentOffset += loginSize;	
		ReadInt(bytes, currentOffset, ref ItemID, out loginSize);
		currentOffset += loginSize;			
		if(Result == 0)
		{
			//秘密商店购买成功
			if(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[ShopType].m_ShopItem[Num].m_nItemTableID == ItemTableID)
			{
				//将可使用次数设置为0
				ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[ShopType].m_ShopItem[Num].m_nBuyType = 1;		
				// Reached only when the cached slot still holds the reported table id, so a slot
				// that no longer matches is neither marked nor refreshed.
				if(SecretShop.Active != null)
				{
					//购买完成后，将购买正在播放中变为假
					SecretShop.Active.m_IsCanShowBuy = false;
					//刷新当前界面数据
					SecretShop.Active.RefreshUI();
					//关闭购买确认界面
					SecretShop.Active.Close();
				}
			}
			
			// The grant below uses the amount stored on the cached slot, so the cached data for
			// ShopType must already hold index Num.
			Debug.Log("XCSHOPBUY SUCCESSFULL!");
			
			//购买成功
			GetItem.instance.get (ItemID, ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[ShopType].m_ShopItem[Num].m_nNum);
			
			//刷新解锁武将数量提示
			HeroUnlockPrompt.CheckCanRecruitNewRole();
			
			//刷新主场景UI红点
			if(UIMainCity.Active != null)
			{
				UIMainCity.Active.CheckGemRed();
			}
		}
		else if(Result == 2)
		{
			// Results 2 to 4 and 6 each map to a fixed prompt, while result 1, or a code outside 0
			// to 7, produces no visible response.
			TextLabel.Active.getTextLabel("27001");
		}
		else if(Result == 3)
		{
			TextLabel.Active.getTextLabel("27002");
		}
		else if(Result == 4)
		{
			TextLabel.Active.getTextLabel("27003");
		}
		else if(Result == 5)
		{
			//购买资源不足
			if(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[ShopType].m_ShopItem[Num].m_nMoneyType == 0)
			{
				//货币不够提示金币不足
				TextLabel.Active.getTextLabel("270041");						
			}
			else if(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[ShopType].m_ShopItem[Num].m_nMoneyType == 1)
			{
				//货币不够提示元宝不足
				TextLabel.Active.getTextLabel("270042");					
			}
			//荣誉
			else if(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[ShopType].m_ShopItem[Num].m_nMoneyType == 3)
			{
				TextLabel.Active.getTextLabel("270043");					
			}
			//抗魔值
			else if(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[ShopType].m_ShopItem[Num].m_nMoneyType == 4)
			{
				TextLabel.Active.getTextLabel("270044");					
			}
			//竞技币
			else if(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[ShopType].m_ShopItem[Num].m_nMoneyType == 5)
			{
				TextLabel.Active.getTextLabel("28527");
			}
			//下帖币
			else if (ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[ShopType].m_ShopItem[Num].m_nMoneyType == 6)
			{
				TextLabel.Active.getTextLabel("28553");
			}
			//精魄
			else if (ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[ShopType].m_ShopItem[Num].m_nMoneyType == 7)
			{
				// Any currency type not listed in these branches, such as 2, matches none of them
				// and shows nothing.
				TextLabel.Active.getTextLabel("28554");
			}
		}
		else if(Result == 6)
		{
			//可购买次数已用光
			TextLabel.Active.getTextLabel("27005");
		}
		else if(Result == 7)
		{
			//添加VIP判断，提示玩家开通新的VIP功能
			MsgBox.Active.VipShow("27263" ,MsgBox.MsgBoxType.Vip);
		}
	}
	
	public override void Execute (byte[] bytes, uint offset)
	{
		this.Recv (bytes, offset);
	}

	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMjlmShopBuy();
	}
}

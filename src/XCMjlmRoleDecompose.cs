/*
 * Handles the reply to decomposing a hero card. Recv reads the result, the hero's table id and a
 * count n, then n item ids followed by n item amounts, so the two lists line up index by index.
 * Execute parses first. On result 0 it grants each item, removes every hero with that table id
 * from the shared role list, and refreshes whichever panels are open. Result codes 1 to 7 each
 * show a text prompt instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// XCMjlmRoleDecompose. 对话包
/// </summary>
public class XCMjlmRoleDecompose : UnityNetwork.MessageStruct
{	
	//返回结果
	public int m_Result;
	
	//目标武将ID：武将表格ID
	public int m_RoleTabID;
	
	//返回物品ID个数
	public int m_ItemIDNum;
	
	//返回的物品ID列表
	public List<int> m_ItemIDList = new List<int>();
	
	//返回的物品ID个数列表
	public List<int> m_ItemNumList = new List<int>();
	
	/// <summary>
	/// 构造函数
	/// </summary>
	public XCMjlmRoleDecompose()
	{
	}	
	
	/// <summary>
	/// 接收并解析消息
	/// </summary>
	public override void Recv(byte[] bytes, uint offset)
	{
		uint currentOffset = offset;
		uint size = 0;
		
		ReadInt(bytes, currentOffset, ref m_Result, out size);
		currentOffset += size;
		
		ReadInt(bytes, currentOffset, ref m_RoleTabID, out size);
		currentOffset += size;
		
		// This count drives both of the loops below; for example, a count of 2 means the payload
		// continues with two ids and then two amounts.
		ReadInt(bytes, currentOffset, ref m_ItemIDNum, out size);
		currentOffset += size;
		
		//清空列表
		m_ItemIDList.Clear();
		
		//开始读取物品ID
		for (int i = 0;i < m_ItemIDNum;i ++)
		{
			int nItemID = 0;
			ReadInt(bytes, currentOffset, ref nItemID, out size);
			currentOffset += size;
			
			//把读取到的物品ID添加到列表中
			m_ItemIDList.Add(nItemID);
		}
		
		//清空列表
		m_ItemNumList.Clear();
		
		//开始读取物品ID个数
		for (int i = 0;i < m_ItemIDNum;i ++)
		{
			int nItemNum = 0;
			ReadInt(bytes, currentOffset, ref nItemNum, out size);
			currentOffset += size;
			
			//把读取到的物品个数添加到列表中
			m_ItemNumList.Add(nItemNum);
		}
		
		Debug.Log("XCMjlmRoleDecompose message");
	}
	
	public override void Execute (byte[] bytes, uint offset)
	{
		this.Recv (bytes, offset);
		
		//分解武将卡成功
		if (m_Result == 0)
		{
			//根据返回值，添加物品接口
			for (int i = 0;i < m_ItemIDNum;i ++)
			{
				// Pairs id i with amount i, which relies on Recv having filled both lists with
				// m_ItemIDNum entries.
				GetItem.instance.get(m_ItemIDList[i], m_ItemNumList[i]);
			}
			
			//分解武将：更新武将列表数据
			List<ClientDefine.S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
			// Walks backwards so that a removal does not make the loop skip the next entry.
			for (int i = roleList.Count - 1;i >= 0;i --)
			{
				if (roleList[i].m_data.m_ID == m_RoleTabID)
				{
					roleList.Remove(roleList[i]);
				}
			}
			
			//关闭界面
			if (RoleAtlasDecompose.Active != null)
			{
				RoleAtlasDecompose.Active.Close(null);
			}
			
			//更新阵型
			Preloader.preloadCurrentFormation(false);
			
			//更新阵型界面头像
			if (Formation.Active)
			{
				// Re-applies the player's current formation before the head icons are redrawn.
				Formation.Active.ChooseFormation(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_currFormation);
				Formation.Active.UpdateHeadIcon();
			}
			
			//武将信息界面刷新
			if (RoleInfo.Active != null)
			{
				//判断当前选中的索引是否大于武将列表
				if (RoleInfo.Active.m_currRoleIndex >= roleList.Count)
				{
					// After the removal the role list is shorter, so a selected index at or past
					// its Count is reset to the first hero before the panel reloads its data.
					ClientDataManager.CurrNewPlayerData.m_markRoleIndex = 0;
					RoleInfo.Active.m_currRoleIndex = 0;
				}
				RoleInfo.Active.UpdateRoleData(true, true);
				RoleInfo.Active.UpdateRoleList();
			}
			
			//武将升级队伍界面刷新
			if (RoleLevelUp.Active)
			{
				// Resets the level-up panel's selection to the first entry, because the previous
				// index may point past the shortened list.
				RoleLevelUp.Active.m_CurrentIndex = 0;
			}
						
			//主角天赋界面刷新
			if (RoleSkills.instance)
			{
				RoleSkills.instance.spawnPortraits();
			}			
			
			//刷新主城队伍按钮
			if (UIMainCity.Active)
			{
				//刷新主城队伍按钮
				UIMainCity.Active.UpdateTeamData();
				
				//刷新装备和装备强化红点
				UIMainCity.Active.CheckEquipRed();
				UIMainCity.Active.CheckEquipStrengthenRed();
				
				//刷新天赋红点
				UIMainCity.Active.CheckTalentRed();
			}
		}
		else if (m_Result == 1)
		{
			TextLabel.Active.getTextLabel("27661");
		}
		else if (m_Result == 2)
		{
			TextLabel.Active.getTextLabel("28520");
		}
		else if (m_Result == 3)
		{
			TextLabel.Active.getTextLabel("28521");
		}
		else if (m_Result == 4)
		{
			TextLabel.Active.getTextLabel("28522");
		}
		else if (m_Result == 5)
		{
			TextLabel.Active.getTextLabel("28523");
		}
		else if (m_Result == 6)
		{
			TextLabel.Active.getTextLabel("28524");
		}
		else if(m_Result == 7)
		{
			TextLabel.Active.getTextLabel("26842");
		}
	}	
	
	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMjlmRoleDecompose();
	}
}

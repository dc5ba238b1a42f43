/*
 * Rebuilds the reward panel's grid: red packet entries first, with unclaimed ones ahead of claimed
 * ones, then up to 20 countdown package cells starting at the player's current package.
 * ShowOnlineRewardInfo destroys the previous cells, selects table rows, and calls
 * SortRedPacketList to refill m_tempRedPacketList. It then instantiates prefabs loaded from
 * Resources on first use and asks the UIGrid to reposition at the end of the frame. A separate
 * info popup is hidden by its close button, and Active points at the first instance that awakes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using static ClientDefine;
public class OnlinerewardsManager : BasePanel
{
	public GameObject m_Grid;
	public GameObject m_CloseButton;
	private GameObject CellPrefab;
	private GameObject RedPacketPrefab;
	private readonly List<OnlinerewardsCell> cells = new List<OnlinerewardsCell>();
	private readonly List<RedPacketCell> RedPacketCells = new List<RedPacketCell>();
	private List<CountdownpackageData> downPackageData = new List<CountdownpackageData>();

	public UILabel m_Title;

	public GameObject m_RedPacketInfoObj;			//红包信息
	public GameObject m_RedPacketInfoCloseBtn;			//关闭红包信息

	public UILabel m_RedPacketInfoTitle;			//标题

	public UILabel m_Receive;					//已领取	
	public UILabel m_Residual;					//剩余
	public UILabel m_ReceiveLabel;				//获得者
	public UILabel m_ResidualLabel;				//名

	public GameObject m_PlayerInfoGrid;			//红包玩家列表

	private List<ClientDefine.SMjlmRedPacketList> m_RedPacketListData = new List<ClientDefine.SMjlmRedPacketList>();
	private ClientDefine.SMjlmRedPacketList m_tempRedPacketList = new ClientDefine.SMjlmRedPacketList();
	public UIScrollView m_ScrollView;

	public static OnlinerewardsManager Active = null;
	private void Awake()
	{
		if (Active == null)
		{
			Active = this;
		}
	}

	void Start()
	{
		if (m_Title != null)
		{
			m_Title.text = Global.GetErrorString("3000040");
		}
		UIEventListener.Get(m_RedPacketInfoCloseBtn).onClick = CloseRedPacketInfo ;
	}
	public void ShowOnlineRewardInfo()
	{
		foreach (OnlinerewardsCell cell in cells)
		{
			GameObject.Destroy(cell.gameObject);
		}
		foreach (RedPacketCell cell in RedPacketCells)
		{
			GameObject.Destroy(cell.gameObject);
		}
		cells.Clear();
		RedPacketCells.Clear();
		downPackageData.Clear();

		List<CountdownpackageData> cellDataCache = new List<CountdownpackageData>(DataTables.CountdownpackageTable.Values);
		// An empty table returns right after the clear, leaving no cells and no reposition.
		if (cellDataCache.Count == 0)
		{
			return;
		}
		int mMjlmCDPackageInfoID = ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Packageid;

		// Package ids are used as 1-based positions into the table's value list, kept within
		// 1..Count; for current id 5 and 12 rows, i runs 5 to 12 and adds the rows at positions 4
		// to 11.
		for (var i = mMjlmCDPackageInfoID; i < mMjlmCDPackageInfoID + 20; i++)
		{
			if (i < 1 || i > cellDataCache.Count)
			{
				continue;
			}
			CountdownpackageData tempcellData = DataTables.GetCountdownpackageData(cellDataCache[i - 1].m_ID);

			if (tempcellData != null)
			{
				downPackageData.Add(tempcellData);
			}
		}
		SortRedPacketList();
		if (m_tempRedPacketList != null)
		{
			for (int i = 0; i < m_tempRedPacketList.m_sMjlmRedPacketInfo.Count; i++)
			{
				if (m_tempRedPacketList.m_sMjlmRedPacketInfo[i] != null)
				{
					if (RedPacketPrefab == null)
					{
						RedPacketPrefab = Resources.Load("UI/UIRoot/RedPacketItem") as GameObject;
					}
					GameObject cell = NGUITools.AddChild(m_Grid, RedPacketPrefab);
					RedPacketCell redPacketCell = cell.GetComponent<RedPacketCell>();
					cell.name = m_tempRedPacketList.m_sMjlmRedPacketInfo[i].m_nPacketID.ToString();
					redPacketCell.RefreshData(m_tempRedPacketList.m_sMjlmRedPacketInfo[i]);
					RedPacketCells.Add(redPacketCell);
				}
			}

		}

		for (int i = 0; i < downPackageData.Count; i++)
		{
			CountdownpackageData tempPackageData = DataTables.GetCountdownpackageData(downPackageData[i].m_ID);
			if (tempPackageData != null)
			{
				if (CellPrefab == null)
				{
					CellPrefab = Resources.Load("UI/UIRoot/OnlinerewardsItem") as GameObject;
				}
				// The test does not depend on i, so when the current package is the last one
				// collected it decides on the first pass: one cell is built for that package alone
				// and the method returns, leaving the red packet cells already in the grid.
				if (mMjlmCDPackageInfoID == downPackageData[downPackageData.Count - 1].m_ID)//如果当前包id最后一个id则生成一个倒计时包
				{
					GameObject cell = NGUITools.AddChild(m_Grid, CellPrefab);
					OnlinerewardsCell onlinerewardsCell = cell.GetComponent<OnlinerewardsCell>();
					cell.name = ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Packageid.ToString();
					onlinerewardsCell.RefreshData(ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Packageid);
					cells.Add(onlinerewardsCell);
					reposition();
					return;
				}
				GameObject cell1 = NGUITools.AddChild(m_Grid, CellPrefab);
				OnlinerewardsCell onlinerewardsCell1 = cell1.GetComponent<OnlinerewardsCell>();
				cell1.name = tempPackageData.m_ID.ToString();
				onlinerewardsCell1.RefreshData(tempPackageData.m_ID);
				cells.Add(onlinerewardsCell1);
			}
		}

		reposition();

	}
	/// <summary>
	/// Destroyed cells are only removed at the end of the frame, so waiting lets the grid lay out
	/// just the new children.
	/// </summary>
	IEnumerator delayedReposition()
	{
		yield return new WaitForEndOfFrame();
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
	}
	private void reposition()
	{
		// Coroutines cannot start on an inactive object, so a hidden panel skips repositioning.
		if (gameObject.activeInHierarchy)
			StartCoroutine(delayedReposition());
	}
	//关闭红包信息
	private void CloseRedPacketInfo(GameObject obj)
	{
		m_RedPacketInfoObj.SetActive(false);

	}
	/// <summary>
	/// Stable split of the player's red packet list: entries with m_nSelfReceive 0 come first and
	/// the others after, each group keeping its order, so A(1), B(0), C(0) becomes B, C, A.
	/// </summary>
	private void SortRedPacketList()
	{
		ClientDefine.SMjlmRedPacketList mysortlist = new ClientDefine.SMjlmRedPacketList();
		ClientDefine.SMjlmRedPacketList mytempsortlist = new ClientDefine.SMjlmRedPacketList();
		ClientDefine.SMjlmRedPacketList mytemplist = ClientDataManager.CurrNewPlayerData.m_RedPacketListData;
		mysortlist.m_sMjlmRedPacketInfo.Clear();
		mytempsortlist.m_sMjlmRedPacketInfo.Clear();
		m_tempRedPacketList.m_sMjlmRedPacketInfo.Clear();
		for (int j = 0; j < mytemplist.m_sMjlmRedPacketInfo.Count; j++)
		{
			if (mytemplist.m_sMjlmRedPacketInfo[j].m_nSelfReceive == 0)
			{
				mysortlist.m_sMjlmRedPacketInfo.Add(mytemplist.m_sMjlmRedPacketInfo[j]);
			}
			else
			{
				mytempsortlist.m_sMjlmRedPacketInfo.Add(mytemplist.m_sMjlmRedPacketInfo[j]);
			}
		}
		m_tempRedPacketList.m_sMjlmRedPacketInfo.AddRange(mysortlist.m_sMjlmRedPacketInfo);
		m_tempRedPacketList.m_sMjlmRedPacketInfo.AddRange(mytempsortlist.m_sMjlmRedPacketInfo);
	}
}

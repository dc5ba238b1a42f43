/*
 * Rebuilds the player's cached chapter and instance progress from the server. The payload is a
 * chapter count, then for each chapter an instance count. For each instance it holds the ID,
 * stars, today's runs, total runs and today's bought runs. Each chapter is filed under a numbered
 * key, and each chapter's last instance updates the current main or elite instance.
 */
using static ClientDefine;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCDungeonInfo : MessageStruct
{
    /// <summary>
    /// The reference is taken at construction, and Recv clears and refills this dictionary in
    /// place.
    /// </summary>
    private Dictionary<int, S_Chapter> chapterMap = ClientDataManager.CurrNewPlayerData.DungeonInfo;
	public XCDungeonInfo()
	{
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint uiOffset = offset, uiSize = 0;
		int chapterCount = 0;
        ReadInt(bytes, uiOffset, ref chapterCount, out uiSize);
		uiOffset += uiSize;

        int count = 0;
        int firstInstanceID = 0;  //领一个ID用于设置CurrInstanceID
		this.chapterMap.Clear();
		int mainChapID = 0;
		// Main chapters get keys from 1 upward and elite ones from 51, since each counter is
		// incremented before use. For example, chapters main, main, elite get keys 1, 2 and 51.
		int eliteChapID = 50;
        for (int i = 0; i < chapterCount; i++)
        {
            S_Chapter SChapter = new S_Chapter();
            count = 0;
            ReadInt(bytes, uiOffset, ref count, out uiSize);
            uiOffset += uiSize;

            bool mainChapter = false;
            for (int j = 0; j < count; j++)
            {
                S_Instance SInstance = new S_Instance();
                ReadInt(bytes, uiOffset, ref SInstance.m_instanceID, out uiSize);
                uiOffset += uiSize;
                ReadShort(bytes, uiOffset, ref SInstance.m_stars, out uiSize);
                uiOffset += uiSize;
                ReadInt(bytes, uiOffset, ref SInstance.m_todayTimes, out uiSize);
                uiOffset += uiSize;
                ReadInt(bytes, uiOffset, ref SInstance.m_totalTimes, out uiSize);
                uiOffset += uiSize;
                ReadInt(bytes, uiOffset, ref SInstance.m_todayBuyTimes, out uiSize);
                uiOffset += uiSize;

                SInstance.m_plotData = DataTables.GetMainPlotData(SInstance.m_instanceID);
                SChapter.m_instanceMap[SInstance.m_instanceID] = SInstance;

                if(firstInstanceID == 0)
                        firstInstanceID = SInstance.m_instanceID;
                
                // IDs above 5000 are treated as elite. The flag is overwritten on each pass, so
                // only the chapter's last instance decides where it is filed. A chapter with no
                // instances counts as main.
                if(SInstance.m_instanceID > 5000)
                {
                    if(j == (count-1))
                        ClientDataManager.CurrNewPlayerData.SetCurrEliteInstanceID(SInstance.m_instanceID);
                    mainChapter = true;
                }
                else
                {
                    if(j == (count-1))
                        ClientDataManager.CurrNewPlayerData.SetCurrInstanceID(SInstance.m_instanceID);
                    mainChapter = false;
                }
            }
            if (mainChapter)
            {
				eliteChapID++;
				chapterMap[eliteChapID] = SChapter;
            }
            else
            {
                mainChapID++;
                chapterMap[mainChapID] = SChapter;
            }
        }

		// Here count holds the last chapter's instance count, so this fires only for one chapter
		// with one instance; a single instance 1001 sets InstanceID to 1001.
		if(chapterCount == 1 && count == 1)
			ClientDataManager.CurrNewPlayerData.InstanceID = firstInstanceID;

        Debug.Log("XCDungeonInfo message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
	    Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCDungeonInfo();
	}
}

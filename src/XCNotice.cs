/*
 * Parses a server notice, stores it in the player's notice history, then fills its placeholders
 * from data tables and queues it on the active Notice panel. Recv reads a play count, a text
 * length and the text, a notice parameter, and a fixed number of int slots. The parameter selects
 * an AnnouncementData row whose m_Limit caps how many notices with that parameter are shown. Each
 * pass picks one substitution branch by the first tag found in the text, and that branch takes
 * item, hero, chapter, attribute or trial IDs from the slots. Execute only forwards to Recv, and
 * Clone supplies a fresh instance.
 */
using System.Collections.Generic;
using static ClientDefine;
using UnityEngine;
using UnityNetwork;

public class XCNotice : MessageStruct
{
	/// <summary>
	/// Recv fills this object in place, then rewrites its text as placeholders are substituted.
	/// </summary>
	public S_SingleNotice m_SingleNotice = new S_SingleNotice();

	private int totalByte = 0;
	
	List<AnnouncementData> myAnnouncementdata = new List<AnnouncementData>();

	public XCNotice()
	{
		;
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint outsize = 0u;
		// PlayerPrefs.GetFloat returns 0 for a missing key. Unless IsShowNotice holds a positive
		// value, the message is dropped before any bytes are read and nothing is stored.
		if(PlayerPrefs.GetFloat("IsShowNotice") <= 0)
		{
			return;
		}
		// Wire order is play count, text length, text of that length, notice parameter, then the
		// item slots; each read advances pos by the size it reports.
		ReadInt(bytes, pos, ref m_SingleNotice.PlaysTime, out outsize);
		pos += outsize;
		ReadUshort(bytes, pos, ref m_SingleNotice.m_nNoticeSize, out outsize);
		pos += outsize;
		ReadString(bytes, pos, ref m_SingleNotice.m_sNotice, out outsize, m_SingleNotice.m_nNoticeSize);
		pos += outsize;
		ReadInt(bytes, pos, ref m_SingleNotice.m_NoticeParam, out outsize);
		pos += outsize;
		// Cleared first, so the slot list ends with exactly MJLM_NOTICE_PARAMNUM_MAX entries, one
		// per int read below.
		m_SingleNotice.m_ItemTabID.Clear();
		for(int i = 0; i < ClientDefine.MJLM_NOTICE_PARAMNUM_MAX; i++)
		{
			int m_ItemID = 0;
			ReadInt(bytes, pos, ref m_ItemID, out outsize);
			pos += outsize;
			m_SingleNotice.m_ItemTabID.Add(m_ItemID);
		}
		// Stored before the table lookup, so a notice with no AnnouncementData row is still kept
		// in the history though never shown. The stored entry also counts toward the limit check
		// further down.
		ClientDataManager.CurrNewPlayerData.m_AllNotice.m_SingleNotice.Add(m_SingleNotice);
		AnnouncementData m_AnnouncementData = DataTables.GetAnnouncementData(m_SingleNotice.m_NoticeParam);
		if(m_AnnouncementData == null)
		{
			return;
		}
		
		// Without an active Notice panel, nothing is substituted or queued.
		if(Notice.Active != null)
		{
			// Repeats the whole substitute, count and enqueue cycle PlaysTime times, so a count of
			// 0 or less queues nothing. Once a pass has replaced a tag, later passes find it gone
			// and only re-run the limit check and enqueue.
			for(int j = 0; j < m_SingleNotice.PlaysTime; j++)
			{
				// In the numbered form, slot N replaces "[itemidN]" with the item's quality
				// prefix, localized name and "[-]", and slots holding 0 are skipped. Example:
				// slots {1001, 0, 2002} with both items found fill [itemid0] and [itemid2] and
				// leave [itemid1] as it is.
				if(m_SingleNotice.m_sNotice.Contains("[itemid0]"))
				{
					string m_TempNotice = m_SingleNotice.m_sNotice;
					for(int m_NumLoop = 0; m_NumLoop < m_SingleNotice.m_ItemTabID.Count; m_NumLoop++)
					{
						if(m_SingleNotice.m_ItemTabID[m_NumLoop] != 0)
						{
							ItemData m_ItemData = DataTables.GetItemData(m_SingleNotice.m_ItemTabID[m_NumLoop]);
							if(m_ItemData != null)
							{
								m_TempNotice = m_SingleNotice.m_sNotice.Replace("[itemid" + m_NumLoop + "]", Global.colorQuality(m_ItemData.m_Quality) + Global.GetString(m_ItemData.m_Name) + "[-]");
								m_SingleNotice.m_sNotice = m_TempNotice;
							}
						}
					}
					// A slot whose item is unknown keeps its placeholder.
					m_SingleNotice.m_sNotice = m_TempNotice;
				}
				else if(m_SingleNotice.m_sNotice.Contains("[heroid]"))
				{
					// Slot 0 holds the hero's table ID.
					BaseAttributeData m_BaseAttributeData = DataTables.GetBaseAttributeData(m_SingleNotice.m_ItemTabID[0]);
					if(m_BaseAttributeData != null)
					{
						m_SingleNotice.m_sNotice = m_SingleNotice.m_sNotice.Replace("[heroid]", Global.GetString(m_BaseAttributeData.m_Name));
					}
				}
				else if(m_SingleNotice.m_sNotice.Contains("[chapterid]"))
                {
                    // Slot 0 is the chapter type, and its name comes from plot row
                    // chapterType*100+1, so type 3 reads row 301. Types above 50 take text 28137
                    // for [instancetype] and others take 28136. A missing row leaves the chapter
                    // name empty.
                    int chapterType = m_SingleNotice.m_ItemTabID[0];
                    MainPlotData m_MainPlotData = DataTables.GetMainPlotData(chapterType * 100 + 1);
                    string chapterTypeStr = string.Empty;
                    string chapterName = string.Empty;
                    if (m_MainPlotData != null)
                    {
                        chapterName = Global.GetString(m_MainPlotData.m_ChapterName);
                    }
                    if (chapterType > 50)
                        chapterTypeStr = Global.GetErrorString("28137");
                    else
                        chapterTypeStr = Global.GetErrorString("28136");

                    string m_TempNotice = m_SingleNotice.m_sNotice.Replace("[instancetype]", chapterTypeStr);
                    m_SingleNotice.m_sNotice = m_TempNotice.Replace("[chapterid]", chapterName);
                }
                else if(m_SingleNotice.m_sNotice.Contains("[typeid]"))
                {
                    // A value of 1 in slot 1 selects text 3000079 for [typeid], and any other
                    // value selects 3000080. Slot 0 is the item for [itemid].
                    string strHeroOrFeixing = string.Empty;
                    string strItemName = m_SingleNotice.m_sNotice;

                    if (m_SingleNotice.m_ItemTabID[1] == 1)
                        strHeroOrFeixing = Global.GetErrorString("3000079");
                    else
                        strHeroOrFeixing = Global.GetErrorString("3000080");
                    ItemData m_ItemData = DataTables.GetItemData(m_SingleNotice.m_ItemTabID[0]);

                    if (m_ItemData != null)
                     strItemName = m_SingleNotice.m_sNotice.Replace("[itemid]", Global.colorQuality(m_ItemData.m_Quality) + Global.GetString(m_ItemData.m_Name) + "[-]");

                    // When the item is unknown, its placeholder stays.
                    m_SingleNotice.m_sNotice = strItemName.Replace("[typeid]", strHeroOrFeixing);
                }
                else if (m_SingleNotice.m_sNotice.Contains("[attrid]"))
                {
                    // Slot 0 is the item and slot 1 the attribute enum ID. If the attribute is
                    // unknown, the text stays unchanged even when the item was found, because only
                    // the [attrid] replacement writes back.
                    string strItemName = m_SingleNotice.m_sNotice;
                    ItemData m_ItemData = DataTables.GetItemData(m_SingleNotice.m_ItemTabID[0]);
                    AttrEnumData m_AttrEnumData = DataTables.GetAttrEnumData(m_SingleNotice.m_ItemTabID[1]);

                    if (m_ItemData != null)
                        strItemName = m_SingleNotice.m_sNotice.Replace("[itemid]", Global.colorQuality(m_ItemData.m_Quality) + Global.GetString(m_ItemData.m_Name) + "[-]");
                    if (m_AttrEnumData != null)
                        m_SingleNotice.m_sNotice = strItemName.Replace("[attrid]", Global.GetString(m_AttrEnumData.m_EnumExplain));
                }
                else if (m_SingleNotice.m_sNotice.Contains("[trialid]"))
                {
                    // Slot 0 selects the player's trial, and slot 1 is a tier that RefreshLabel
                    // turns into a Roman numeral appended to the trial name.
                    S_Trial trial = ClientDataManager.CurrNewPlayerData.GetTrialData(m_SingleNotice.m_ItemTabID[0]);
                    if(trial !=null)
                    {
                        m_SingleNotice.m_sNotice = m_SingleNotice.m_sNotice.Replace("[trialid]", Global.GetString(trial.tableData.m_Name) + RefreshLabel(m_SingleNotice.m_ItemTabID[1]) );
                    }
                }
                else if(m_SingleNotice.m_sNotice.Contains("[itemid]"))
				{
					// String.Replace swaps every "[itemid]" at once, so the first nonzero slot
					// with a known item fills all of them and later slots find no tag left.
					for(int m_NumLoop = 0; m_NumLoop < m_SingleNotice.m_ItemTabID.Count; m_NumLoop++)
					{
						if(m_SingleNotice.m_ItemTabID[m_NumLoop] != 0)
						{
							ItemData m_ItemData = DataTables.GetItemData(m_SingleNotice.m_ItemTabID[m_NumLoop]);
							if(m_ItemData != null)
							{
								m_SingleNotice.m_sNotice = m_SingleNotice.m_sNotice.Replace("[itemid]", Global.colorQuality(m_ItemData.m_Quality) + Global.GetString(m_ItemData.m_Name) + "[-]");
							}
						}
					}
				}
				// Counts stored notices sharing this parameter, including the one just added, then
				// subtracts the panel's arrived count for it. Example: 3 stored, 1 arrived and
				// m_Limit 3 gives 2 < 3, so the text is queued; with 0 arrived it gives 3 and is
				// skipped.
				int m_NoticeParamIndex = 0;
				for(int m_NumLoop = 0; m_NumLoop < ClientDataManager.CurrNewPlayerData.m_AllNotice.m_SingleNotice.Count; m_NumLoop++)
				{
					if(ClientDataManager.CurrNewPlayerData.m_AllNotice.m_SingleNotice[m_NumLoop].m_NoticeParam == m_SingleNotice.m_NoticeParam)
					{
						m_NoticeParamIndex++;
					}
				}
				if(Notice.Active.m_ArrivedIdArray.ContainsKey(m_SingleNotice.m_NoticeParam))
				{
					m_NoticeParamIndex = m_NoticeParamIndex - Notice.Active.m_ArrivedIdArray[m_SingleNotice.m_NoticeParam];
				}
				if(m_NoticeParamIndex < m_AnnouncementData.m_Limit)
				{
					NoticeIdInfo m_NoticeIdInfo = new NoticeIdInfo(m_SingleNotice.m_sNotice, m_SingleNotice.m_NoticeParam);
					Notice.Active.my_SingleNotice.Enqueue(m_NoticeIdInfo);
					// Called after every enqueue, so the panel is prompted once per queued entry.
					Notice.Active.ShowNotice();
				}
			}
		}
	}

    /// <summary>
    /// Maps 1 through 9 to a single Roman-numeral character, so 4 gives "Ⅳ". Any other value,
    /// including 0 and 10, gives an empty string.
    /// </summary>
    public string RefreshLabel(int diff)
    {
        string label = string.Empty;
        switch (diff)
        {
            case 1:
                label = "Ⅰ";
                break;
            case 2:
                label = "Ⅱ";
                break;
            case 3:
                label = "Ⅲ";
                break;
            case 4:
                label = "Ⅳ";
                break;
            case 5:
                label = "Ⅴ";
                break;
            case 6:
                label = "Ⅵ";
                break;
            case 7:
                label = "Ⅶ";
                break;
            case 8:
                label = "Ⅷ";
                break;
            case 9:
                label = "Ⅸ";
                break;
        }

        return label;
    }
    
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
	}
	
	/// <summary>
	/// Returns a new instance, so each one starts with its own S_SingleNotice.
	/// </summary>
	public static MessageStruct Clone()
	{
		return new XCNotice();
	}
	
}

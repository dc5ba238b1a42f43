using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Equipment refine panel: one piece is refined by using up two other pieces. The MsgBox's
/// confirmation sends the request, and the reply clears the used pieces and redraws the panel.
/// </summary>
public class Refine : BasePanel
{
    public static Refine Instance = null;

    /// <summary>
    /// The piece to refine, and the object id of the role wearing it (0 when it is in the bag).
    /// </summary>
    public ClientDefine.S_Item m_RefineEquip;
    public int m_RefineObjID;

    /// <summary>
    /// The two pieces used up; an empty slot is null.
    /// </summary>
    public ClientDefine.S_Item[] m_StuffEquip = new ClientDefine.S_Item[2];

    /// <summary>
    /// The refined piece's cell, then one cell for each used piece.
    /// </summary>
    public List<RefineCell> m_Cells = new List<RefineCell>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void EquipRefine()
    {
        if (m_RefineEquip == null || m_StuffEquip[0] == null || m_StuffEquip[1] == null)
        {
            return;
        }
        CXMjlmEquipRefine packet = new CXMjlmEquipRefine();
        packet.m_RefineEquipID = m_RefineEquip.m_itemGuid;
        packet.m_RefineObjID = m_RefineObjID;
        packet.m_StuffEquipID1 = m_StuffEquip[0].m_itemGuid;
        packet.m_StuffEquipID2 = m_StuffEquip[1].m_itemGuid;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    /// <summary>
    /// Drops the used pieces; the refined piece stays chosen.
    /// </summary>
    public void InitData()
    {
        m_StuffEquip[0] = null;
        m_StuffEquip[1] = null;
    }

    public void ShowRefine()
    {
        for (int i = 0; i < m_Cells.Count; i++)
        {
            ClientDefine.S_Item item = i == 0 ? m_RefineEquip : (i - 1 < m_StuffEquip.Length ? m_StuffEquip[i - 1] : null);
            RefineCell cell = m_Cells[i];
            cell.m_MainObj.SetActive(item != null);
            if (item == null)
            {
                continue;
            }
            ABLoader.setItemIcon(cell.m_Icon, item.m_data.m_Icon);
            cell.m_BackColor.spriteName = UIGlobal.BGNameFromQuality(item.m_data.m_Quality);
            cell.m_Frame.spriteName = UIGlobal.FrameNameFromQuality(item.m_data.m_Quality, item.m_data.m_ClassValue1, item.m_data.m_Type);
        }
    }
}

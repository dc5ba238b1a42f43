using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Equipment refine panel: one piece is refined by using up two other pieces. The bag's pieces are
/// listed; the first one tapped is the piece to refine and the next two are used up (tapping a
/// chosen one puts it back). The refine button asks through the MsgBox, whose confirmation sends
/// the request, and the reply clears the used pieces and redraws the panel.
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

    /// <summary>
    /// The bag's pieces, a cell each (m_CellPrefab) in m_Grid, ticked while chosen; and the refine button.
    /// </summary>
    public UIGrid m_Grid;
    public GameObject m_CellPrefab;
    public GameObject m_RefineBtn;
    private List<ClientDefine.S_Item> m_Equips = new List<ClientDefine.S_Item>();
    private List<RefineCell> m_EquipCells = new List<RefineCell>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UIEventListener.Get(m_RefineBtn).onClick = RefineClick;
        ShowRefine();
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

    /// <summary>
    /// Taps a listed piece: a chosen one goes back (the refined piece takes the used ones with it),
    /// another fills the first empty place.
    /// </summary>
    void EquipClick(GameObject cell)
    {
        ClientDefine.S_Item item = m_Equips[m_EquipCells.IndexOf(cell.GetComponent<RefineCell>())];
        if (item == m_RefineEquip)
        {
            m_RefineEquip = null;
            InitData();
        }
        else if (item == m_StuffEquip[0] || item == m_StuffEquip[1])
        {
            m_StuffEquip[item == m_StuffEquip[0] ? 0 : 1] = null;
        }
        else if (m_RefineEquip == null)
        {
            m_RefineEquip = item;
        }
        else if (m_StuffEquip[0] == null || m_StuffEquip[1] == null)
        {
            m_StuffEquip[m_StuffEquip[0] == null ? 0 : 1] = item;
        }
        ShowRefine();
    }

    void RefineClick(GameObject button)
    {
        if (m_RefineEquip == null || m_StuffEquip[0] == null || m_StuffEquip[1] == null)
        {
            TextLabel.Active.getTextLabel("RefineNeedEquip");
            return;
        }
        MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("RefineConfirm"), Global.GetString(m_RefineEquip.m_data.m_Name)), MsgBox.MsgBoxType.Refine);
    }

    /// <summary>
    /// Lists the bag's pieces, ticking the chosen ones.
    /// </summary>
    void ShowEquipList()
    {
        m_Equips.Clear();
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(ClientDefine.ITEM_TYPE_EQUIP))
        {
            foreach (ClientDefine.S_Item item in ClientDataManager.CurrNewPlayerData.m_sItemMap[ClientDefine.ITEM_TYPE_EQUIP].m_itemMapType.Values)
            {
                if (item.m_equip != null)
                {
                    m_Equips.Add(item);
                }
            }
        }
        for (int i = 0; i < m_EquipCells.Count; i++)
        {
            // Hidden at once, so the layout below leaves out the cells that go at the end of the frame.
            m_EquipCells[i].gameObject.SetActive(false);
            Destroy(m_EquipCells[i].gameObject);
        }
        m_EquipCells.Clear();
        for (int i = 0; i < m_Equips.Count; i++)
        {
            RefineCell cell = NGUITools.AddChild(m_Grid.gameObject, m_CellPrefab).GetComponent<RefineCell>();
            cell.name = m_Equips[i].m_itemGuid.ToString();
            ShowCell(cell, m_Equips[i]);
            cell.m_DuiGou.SetActive(m_Equips[i] == m_RefineEquip || m_Equips[i] == m_StuffEquip[0] || m_Equips[i] == m_StuffEquip[1]);
            UIEventListener.Get(cell.gameObject).onClick = EquipClick;
            m_EquipCells.Add(cell);
        }
        m_Grid.Reposition();
    }

    void ShowCell(RefineCell cell, ClientDefine.S_Item item)
    {
        ABLoader.setItemIcon(cell.m_Icon, item.m_data.m_Icon);
        cell.m_BackColor.spriteName = UIGlobal.BGNameFromQuality(item.m_data.m_Quality);
        cell.m_Frame.spriteName = UIGlobal.FrameNameFromQuality(item.m_data.m_Quality, item.m_data.m_ClassValue1, item.m_data.m_Type);
    }

    public void ShowRefine()
    {
        ShowEquipList();
        for (int i = 0; i < m_Cells.Count; i++)
        {
            ClientDefine.S_Item item = i == 0 ? m_RefineEquip : (i - 1 < m_StuffEquip.Length ? m_StuffEquip[i - 1] : null);
            RefineCell cell = m_Cells[i];
            cell.m_MainObj.SetActive(item != null);
            if (item == null)
            {
                continue;
            }
            ShowCell(cell, item);
        }
    }
}

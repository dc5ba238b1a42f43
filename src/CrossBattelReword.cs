/*
 * Shows the cross-server battle record window, one row per stored record. Active loads the window
 * prefab under the competition panel once and caches it. InitWin shows it, loads the row prefab on
 * first call only, and has the grid build rows through CreateItem. Each row mixes fields from the
 * stored record with the current player's own team level and header ID. The close button only
 * hides the window.
 */
using UnityEngine;
using ClientApp;

//战报窗口
public class CrossBattelReword : MonoBehaviour
{
    private static string m_path = "UI/CrossCompetition/CrossBattleRecrodWin";
    private static string m_pathItem = "UI/CrossCompetition/CrossBattleRecordItem";    
    //instance
    public static CrossBattelReword m_Active;
    public static CrossBattelReword Active
    {
        get
        {
            if (m_Active == null)
            {
                GameObject instObj = Resources.Load<GameObject>(CrossBattelReword.m_path);
                GameObject inst = GameObject.Instantiate(instObj) as GameObject;
                inst.transform.parent = CrossCompetitionPanel.Instance.transform;
                inst.transform.localPosition = Vector3.zero;
                inst.transform.localRotation = Quaternion.identity;
                inst.transform.localScale = Vector3.one;
                m_Active = inst.GetComponent<CrossBattelReword>();
            }
            return m_Active;
        }
    }

    public UILabel m_Title;
    public TGGrid m_Grid;
    private UnityEngine.GameObject m_LeaderItemPrefab;
    public UnityEngine.GameObject m_CloseBtn;     //关闭按钮

    // Use this for initialization
    public void InitWin()
    {
        this.gameObject.SetActive(true);
        // The ?? keeps the already loaded row prefab, so Resources.Load runs once per window
        // instance.
        m_LeaderItemPrefab = m_LeaderItemPrefab ?? Resources.Load(m_pathItem) as GameObject;
        int nCount = ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_nCount;
        // With no records the grid is not asked to build anything.
        if (nCount > 0)
        {
            m_Grid.InitGrid(nCount, CreateItem);
        }
    }

    /// <summary>
    /// Grid callback: builds the row for a display index and returns its transform for the grid to
    /// place.
    /// </summary>
    Transform CreateItem(int index)
    {
        GameObject cell = null;
        cell = GameObject.Instantiate(m_LeaderItemPrefab) as GameObject;
        CrossBattleItem item = cell.GetComponent<CrossBattleItem>();
        int num = ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_nCount;
        // Rows are reversed so the last stored record shows first; with 5 records, index 0 reads
        // record 4 and index 4 reads record 0.
        int i = num - index - 1;
        ClientDefine.S_CrossBattleRecordItem tmpItem = ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_records[i];
        
        int nFightResult =  tmpItem.m_nFightResult;    //战斗结果
        int nDiffTime = tmpItem.m_nDiffTime;      //相差时间
        int nRankingInc = tmpItem.m_nRankingInc;    //排名增长
        // Team level and header ID come from the local player, not from the record.
        int nTeamLv = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel;       //玩家级别
        int nTabId = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_HeaderTabID;          //野蛮头id
        int nIsAttacker = tmpItem.m_isAttacker;     //是否进攻方
        //部分信息跨服战要用自己的
        int nPlayerLv = tmpItem.m_nPlayerLv;      //玩家级别
        int nPlayerTabId = tmpItem.m_nTabId;     //玩家野蛮人ID
        string strPlayerName = tmpItem.m_PlayerName;    //玩家名字
        int nPower = tmpItem.m_nPower;   //联盟对玩家贡献
        item.SetInfo(nFightResult, nDiffTime, nRankingInc,nTeamLv,nTabId, nIsAttacker, nPlayerLv, nPlayerTabId, strPlayerName, nPower);
        return cell.transform;
    }



    // Use this for initialization
    void Start()
    {
        if (m_CloseBtn != null)
        {
            UIEventListener.Get(m_CloseBtn).onClick = CloseButton;
        }
        if (m_Title != null)
        {
            m_Title.text = Global.GetErrorString("28615");
        }
    }

    void CloseButton(UnityEngine.GameObject Btn)
    {
        this.gameObject.SetActive(false);
    }

}

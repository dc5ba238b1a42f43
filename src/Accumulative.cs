/*
 * Builds a list of achievement cells under an NGUI grid from the player's achievement map, keeps
 * the cells in step with status updates, and routes cell button clicks. showAlltimeAchievements
 * rebuilds every cell from scratch, while updateAlltimeAchievementCell patches or removes one cell
 * by id, or triggers a full rebuild. Each cell's GameObject name carries the achievement id, with
 * a leading underscore when the status is 2, and the click handler parses that name back into the
 * id. Every change to the set of cells ends in reposition, which defers the grid layout to the end
 * of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Accumulative : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static Accumulative Instance;

    public GameObject gridGameObject;

    /// <summary>
    /// Loaded from Resources on the first cell that passes the filter, then reused for every later
    /// rebuild.
    /// </summary>
    private GameObject longCellPrefab;

    public GameObject scrollViewGameObject;

    /// <summary>
    /// Cells currently shown; each entry's GameObject is a child of gridGameObject and is destroyed
    /// when the entry is removed.
    /// </summary>
    private readonly List<AchievementCellLong> cells = new List<AchievementCellLong>();

    public List<GameObject> m_achieveObjList = new List<GameObject>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        showAlltimeAchievements();
    }

    void OnEnable()
    {
        reposition();
    }

    public void showAlltimeAchievements()
    {
        // Old cells are destroyed before the rebuild so repeated calls never duplicate entries.
        foreach (AchievementCellLong cell in cells)
        {     
            Destroy(cell.gameObject);
        }
        cells.Clear();
        Dictionary<int, ClientDefine.S_AchievementData> AchievementMap = ClientDataManager.CurrNewPlayerData.AllAchievemen;
        foreach (KeyValuePair<int, ClientDefine.S_AchievementData> kvp in AchievementMap)
        {
            ClientDefine.S_AchievementData achieveData = kvp.Value;

            // A cell is made only for rows with a table entry of type 1 and status 1 or 2;
            // statuses 0 and 3 are dropped.
            AchievementData achievement = DataTables.GetAchievementData(achieveData.m_nTableID);
            // 不显示不是永久成就的其他成就
            if (achievement == null || achievement.m_Type != 1 || achieveData.m_nStatus == 3 || achieveData.m_nStatus == 0)
            {
                continue;
            }

            if (longCellPrefab == null)
            {
                longCellPrefab = Resources.Load("UI/Achiev/Baseboard") as GameObject;
            }

            GameObject achievementCell = NGUITools.AddChild(this.gridGameObject, longCellPrefab);
            
            AchievementCellLong cellLong = achievementCell.GetComponent<AchievementCellLong>();

            // For example, id 42 names the cell "42", or "_42" when its status is 2;
            // OnButtonClicked strips the underscore to recover 42.
            achievementCell.name = achievement.m_ID.ToString();
            if (achieveData.m_nStatus == 2)
            {
                achievementCell.name = "_" + achievement.m_ID;
            }
            cellLong.showAchievement(achievement, achieveData);
            UIButton damagableButtonItem = cellLong.m_button.GetComponent<UIButton>();
            if (damagableButtonItem != null)
            {
                // Each freshly created cell gets exactly one click handler.
                UIEventListener.Get(damagableButtonItem.gameObject).onClick += OnButtonClicked;
            }
            cells.Add(cellLong);

        }
        reposition();
    }

    IEnumerator delayedReposition()
    {
        // Waiting for the end of the frame lets newly added or destroyed children settle before
        // UIGrid lays them out.
        yield return new WaitForEndOfFrame();
        gridGameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    private void reposition()
    {
        // A coroutine can't start on an inactive object, so OnEnable repeats the reposition once
        // the panel is shown again.
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(delayedReposition());
        }
    }
    
    // 按下完成或者进行中的成就
    private void OnButtonClicked(GameObject go)
    {
        // The button's parent is the cell itself, whose name is the id with an optional leading
        // underscore.
        int achieveID = int.Parse(go.transform.parent.name.Replace("_", string.Empty));

        // Status 2 claims the award and status 1 opens the UI for that achievement; any other
        // status does nothing.
        if (ClientDataManager.CurrNewPlayerData.AllAchievemen[achieveID].m_nStatus == 2)
        {
            Achievement.getAchievementAward(achieveID);
        }
        else if (ClientDataManager.CurrNewPlayerData.AllAchievemen[achieveID].m_nStatus == 1)
        {
            Achievement.Active.GoToUI(achieveID);
        }
    }

    // 有新的永久成就的信息到达
    public void updateAlltimeAchievementCell(int id)
    {
        // Cells are matched by achievementID; when no cell exists, a rebuild happens only if the
        // new status is 1 or 2.
        AchievementCellLong cell = cells.Find(obj => obj.achievementID == id);
        if (cell != null)
        {
            ClientDefine.S_AchievementData data = ClientDataManager.CurrNewPlayerData.AllAchievemen[id];
            AchievementData achieveData = DataTables.GetAchievementData(id);
            cell.showAchievement(achieveData, data);
            // Taken, Undone and Close remove the cell; Finished keeps it but prefixes its name
            // with an underscore so a click claims the award.
            if (cell.currentStatus == Achievement.Status.Taken)
            { 
                AchievementData _achieveData = DataTables.GetAchievementData(id);
                if (_achieveData != null)
                {
                }
           
                // Deactivating first hides the cell at once, since Destroy only takes effect at
                // the end of the frame.
                cell.gameObject.SetActive(false);
                GameObject.Destroy(cell.gameObject);
                cells.Remove(cell);
                reposition();
            }
            else if (cell.currentStatus == Achievement.Status.Finished)
            {
                cell.gameObject.name = "_" + cell.gameObject.name;
               
                reposition();
            }
            else if (cell.currentStatus == Achievement.Status.Undone || cell.currentStatus == Achievement.Status.Close)
            {
                cell.gameObject.SetActive(false);
                GameObject.Destroy(cell.gameObject);
                cells.Remove(cell);
                reposition();
            }
        }
        else
        {
            if (ClientDataManager.CurrNewPlayerData.AllAchievemen[id].m_nStatus == 1 || ClientDataManager.CurrNewPlayerData.AllAchievemen[id].m_nStatus == 2)
            { 
                showAlltimeAchievements();
            }
        }
    }
}

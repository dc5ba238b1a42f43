/*
 * Shows one dungeon instance entry in a list, identified by the integer in its GameObject name,
 * with three star slots, a name and icon, and two localized labels. Awake builds the stars, Start
 * lights them from the player's saved record, and SetData supplies the plot and dungeon data that
 * a click later passes to the item-drop panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstanceData : MonoBehaviour 
{
    public UILabel InstanceName;
    public UISprite InstanceIcon;
    public UILabel DayLimited;
    public UILabel ConsumeStrength;
    public UITexture BackGround;
    public GameObject m_StarContainer;

    private MainPlotData m_plotData;
    private DungeonsData m_dungenData;
    public UILabel m_Label1;
    public UILabel m_Label2;
    /// <summary>
    /// Index i of each list is the star at slot i, filled in Awake.
    /// </summary>
    public List<GameObject> m_starBrightList = new List<GameObject>();
    public List<GameObject> m_starDarkList = new List<GameObject>();
    
    void Awake()
    {
        UIEventListener.Get(this.gameObject).onClick = OnClickInstance;
        // Slots sit at x = 220, 245 and 270, with each dark star placed exactly under its bright
        // one.
        for (int i = 0; i < 3; i++ )
        {
            GameObject go = (GameObject)NGUITools.AddChild(m_StarContainer, (GameObject)Resources.Load("UI/UIControl/StarBright"));
            go.name = "StarBright "+ i;
            go.transform.localPosition = new Vector3(220 + 25 * i,16,0);
            m_starBrightList.Add(go);

            GameObject go1 = (GameObject)NGUITools.AddChild(m_StarContainer, (GameObject)Resources.Load("UI/UIControl/StarDark"));
            go1.name = "StarDark" + i;
            go1.transform.localPosition = new Vector3(220 + 25 * i,16,0);
            m_starDarkList.Add(go1);
        }
    }

    void Start()
    {
        // int.Parse throws if the object name is not an integer instance id.
        int inid = int.Parse(this.gameObject.name);
        int starNum = 0;
        ClientDefine.S_Instance ind = ClientDataManager.CurrNewPlayerData.GetInstance(inid);
        if( ind != null)
        {
            starNum = ind.m_stars;
        }
        
        for (int i = 0; i < starNum; i++ )
        {
            m_starBrightList[i].SetActive(true);
        }
        // Dark stars are not toggled here, so a slot with no bright star still shows its dark one.
        for (int j = starNum; j < 3; j++)
        {
            m_starBrightList[j].SetActive(false);
        }

        m_Label1.text = Global.GetErrorString("278622");
        m_Label2.text = Global.GetErrorString("28438");
    }

    public void SetData(MainPlotData pd,DungeonsData dd)
    {
        m_plotData = pd;
        m_dungenData = dd;
    }

    void OnClickInstance(GameObject clickObj)
    {
        int insId = int.Parse(clickObj.name);
        // An open item-drop panel takes the click; otherwise the click selects the instance.
        if(UIInstanceItemDrop.Active && UIInstanceItemDrop.Active.IsInstanceItemDropOpen())
        {
            UIInstanceItemDrop.Active.Refresh(insId,m_plotData,m_dungenData);
        }
        else
        {
            ClientDataManager.CurrNewPlayerData.InstanceID = insId; 
            if (Book_Dungeon.Active)
            {
                // Clears the box id before the dungeon book redraws for the new instance.
                Book_Dungeon.BoxInstanceID = 0;
                Book_Dungeon.Active.Refresh();
            } 
        }
    }
}
